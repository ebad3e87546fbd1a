/*
 * A sign-in page with no navigation bar. The binding context is set after InitializeComponent, so
 * the XAML bindings resolve against the sShop_All_LoginViewModel that DependencyService supplies.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_LoginView : ContentPage
    {
        public sShop_All_LoginViewModel VmsShop_LoginViewModel { get; set; }

        public sShop_LoginView()
        {
            VmsShop_LoginViewModel = DependencyService.Get<sShop_All_LoginViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            this.BindingContext = VmsShop_LoginViewModel;
        }
    }
}
