/*
 * Login page that hides the navigation bar and binds its XAML to a user view model taken from the
 * Xamarin.Forms DependencyService.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_LoginView : ContentPage
    {

        public JalmeBex_UserViewModel VmJalmeBex_UserViewModel { get; set; }

        public JalmeBex_LoginView()
        {
            // By default DependencyService.Get returns one shared global instance, so any other
            // page resolving this view model sees the same state.
            VmJalmeBex_UserViewModel = DependencyService.Get<JalmeBex_UserViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_UserViewModel;
        }
    }
}
