using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using sApp.Models;
using Xamarin.Essentials;
using XLabs.Forms.Behaviors;
using sApp.ViewModels;

namespace sApp.Views
{
    public partial class JalmeBex_ErrorFixStatusView : PopupPage
    {
        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }
        public JalmeBex_ErrorFixStatusView()
        {
            // Hides the navigation bar if this page is ever pushed inside a NavigationPage.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The view model comes from DependencyService, so this popup and other views may share
            // one JalmeBex_ErrorFixViewModel instance and its status list.
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            base.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
        }
    }
}
