/*
 * Xamarin.Forms page with build-time compiled XAML, loaded when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductOwnerView : ContentPage
    {
        public JalmeBex_ProductOwnerView ()
        {
            // Builds the XAML content; named elements are null before this call.
            InitializeComponent ();
        }
    }
}
