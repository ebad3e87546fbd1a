/*
 * Shows a Xamarin.Forms page without a navigation bar that gets its view model from
 * DependencyService, sets its title from the constructor argument and binds to it.
 */
using Rg.Plugins.Popup.Extensions;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_RegisterUserView : ContentPage
    {
        public JalmeBex_UserViewModel VmJalmeBex_UserViewModel { get; set; }
        public JalmeBex_RegisterUserView(string title)
        {
            // By default DependencyService.Get returns a global instance, so the title set next is
            // seen by every other holder of that view model.
            VmJalmeBex_UserViewModel = DependencyService.Get<JalmeBex_UserViewModel>();
            VmJalmeBex_UserViewModel.PageTitle = title;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmJalmeBex_UserViewModel;
        }

        void ErroFixDetail_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
