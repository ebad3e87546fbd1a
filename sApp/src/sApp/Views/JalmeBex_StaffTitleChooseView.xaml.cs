/*
 * Shows a popup page built from compiled XAML, hides the navigation bar, and binds the page to a
 * staff-title view model fetched from DependencyService.
 */
using XLabs.Forms.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using Rg.Plugins.Popup.Services;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_StaffTitleChooseView :Rg.Plugins.Popup.Pages.PopupPage
    {
        public sApp.ViewModels.JalmeBex_StaffTitleViewModel VmJalmeBex_StaffTitleViewModel { get; set; }

        public JalmeBex_StaffTitleChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get defaults to a global instance, so every open copy of this
            // popup shares one view model and its state.
            VmJalmeBex_StaffTitleViewModel = DependencyService.Get<sApp.ViewModels.JalmeBex_StaffTitleViewModel>();
            BindingContext = VmJalmeBex_StaffTitleViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }

    }
}
