/*
 * Password-recovery page that shows a navigation bar and binds its XAML to the login view model
 * fetched from DependencyService.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_GetPasswordView : ContentPage
    {
        public sShop_All_LoginViewModel VmsShop_LoginViewModel { get; set; }
        public sShop_GetPasswordView()
        {
            // Get defaults to the global instance, so this page shares login state with anything
            // else fetching it.
            VmsShop_LoginViewModel = DependencyService.Get<sShop_All_LoginViewModel>();
            NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();
            // Assigned after InitializeComponent, once the XAML elements exist.
            this.BindingContext = VmsShop_LoginViewModel;
        }
    }
}
