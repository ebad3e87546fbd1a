/*
 * Login page that fetches its view model from the Xamarin.Forms dependency service, hides the
 * navigation bar, builds its XAML and binds the view model as its context.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Corcav.Behaviors;
using Syncfusion.Licensing;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_LoginView : ContentPage
    {
        public sShop_All_LoginViewModel VmsShop_LoginViewModel { get; set; }

        public sShop_Client_LoginView()
        {
            // With the default fetch target, each page gets the same registered global instance,
            // so login state is shared.
            VmsShop_LoginViewModel = DependencyService.Get<sShop_All_LoginViewModel>();

            //request full screen no navigation bar
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            this.BindingContext = VmsShop_LoginViewModel;
        }
        
    }
}
