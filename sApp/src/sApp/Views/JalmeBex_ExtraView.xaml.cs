/*
 * Code-behind for a compiled XAML content page that only builds its components.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ExtraView : ContentPage
    {
        public JalmeBex_ExtraView()
        {
            InitializeComponent();
             
        }

    }
}
