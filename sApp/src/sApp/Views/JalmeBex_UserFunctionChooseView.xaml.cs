/*
 * Shows a popup page that hides the navigation bar, builds its XAML layout, and then binds that
 * layout to a view model obtained from Xamarin's DependencyService.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_UserFunctionChooseView : PopupPage
    {
        public JalmeBex_UserFunctionViewModel VmJalmeBex_UserFunctionViewModel { get; set; }
        public JalmeBex_UserFunctionChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // DependencyService.Get returns a global shared instance by default, so this popup and
            // any other page fetching the same view model share its state.
            VmJalmeBex_UserFunctionViewModel = DependencyService.Get<JalmeBex_UserFunctionViewModel>();
            BindingContext = VmJalmeBex_UserFunctionViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }
    }
}
