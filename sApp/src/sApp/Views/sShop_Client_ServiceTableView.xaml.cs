/*
 * Code-behind for a page with no navigation bar, whose XAML bindings resolve against a table view
 * model taken from Xamarin.Forms' DependencyService.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_ServiceTableView : ContentPage
    {
        public sShop_Shop_TableViewModel VmsShop_TableViewModel { get; set; }
        public sShop_Client_ServiceTableView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // By default DependencyService.Get returns one globally shared instance, so every
            // other caller fetching this type sees the same view model.
            VmsShop_TableViewModel = DependencyService.Get<sShop_Shop_TableViewModel>();
            BindingContext = VmsShop_TableViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
