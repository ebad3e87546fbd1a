/*
 * Builds a Xamarin.Forms page that fetches its view model from DependencyService, hides the
 * navigation bar, loads the compiled XAML, then binds that view model as the page's data source.
 */
using sApp.Favorite;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_AccountView : ContentPage
    {
        public sShop_Client_AccountViewModel VmssShop_Client_AccountViewModel { get; set; }

        public sShop_Client_AccountView()
        {
            VmssShop_Client_AccountViewModel = DependencyService.Get<sShop_Client_AccountViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // Set after InitializeComponent so the bindings declared in the XAML resolve against
            // this view model once the page's elements exist.
            this.BindingContext = VmssShop_Client_AccountViewModel;
        }
    }
}
