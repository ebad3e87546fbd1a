/*
 * Creates a Xamarin.Forms page whose content comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TagAsignEditView : ContentPage
    {
        public JalmeBex_TagAsignEditView()
        {
            // Loads the XAML-defined controls; until this runs, the page's named elements are
            // null.
            InitializeComponent();
        }
    }
}
