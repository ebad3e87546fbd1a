/*
 * Gives the page a parameterless constructor that only loads its compiled XAML layout.
 */
using FFImageLoading.Forms;
using Syncfusion.DataSource.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_PurchaseOrderEditView : ContentPage
    {
        public JalmeBex_PurchaseOrderEditView()
        {
            // Creates the XAML-declared elements and assigns their named fields, so it must run
            // before code that uses them.
            InitializeComponent();
        }
    }
}
