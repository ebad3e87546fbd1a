/*
 * Shows a popup page with no navigation bar, whose XAML bindings resolve against a view model
 * taken from the Xamarin.Forms DependencyService when the page is constructed.
 */
using Rg.Plugins.Popup.Pages;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MaterialKindChooseView : PopupPage
    {
        public JalmeBex_MaterialKindViewModel VmJalmeBex_MaterialKindViewModel { get; set; }
        public JalmeBex_MaterialKindChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.VmJalmeBex_MaterialKindViewModel = DependencyService.Get<JalmeBex_MaterialKindViewModel>();

            // Set after InitializeComponent, so the elements the XAML created already exist and
            // inherit this context.
            this.BindingContext = VmJalmeBex_MaterialKindViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
