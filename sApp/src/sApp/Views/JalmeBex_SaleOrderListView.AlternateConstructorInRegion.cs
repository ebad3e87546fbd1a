/*
 * Gives this compiled XAML page a parameterless constructor that builds its markup-defined
 * controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.Models;


namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_SaleOrderListView : ContentPage
    {
        #region Contructor
        public JalmeBex_SaleOrderListView()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
        #endregion
    }
}
