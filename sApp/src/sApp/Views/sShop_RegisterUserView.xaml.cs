/*
 * Builds a XAML-compiled page with no navigation bar, then binds it to a view model fetched
 * through DependencyService.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_RegisterUserView : ContentPage
    {
        public sShop_Client_AccountViewModel VmsShop_Client_AccountViewModel { get; set; }
        public sShop_RegisterUserView()
        {
            VmsShop_Client_AccountViewModel = DependencyService.Get<sShop_Client_AccountViewModel>();

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Bindings declared in the XAML read their values from this view model.
            this.BindingContext = VmsShop_Client_AccountViewModel;
        }
    }
}
