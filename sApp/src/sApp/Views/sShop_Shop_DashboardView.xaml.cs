/*
 * Dashboard page that takes its two view models from DependencyService, hides the navigation bar
 * and binds the page to the dashboard view model. A double-tap on a product's gesture view clears
 * the highlight from every product, then records the tapped one as selected and shows its extra
 * content in LightSalmon.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Models;
using sApp.ViewModels;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Shop_DashboardView : ContentPage
    {
        public sShop_Shop_DashboardViewModel VmsShop_Shop_DashboardViewModel { get; set; }

        public sShop_Client_SaleOrderViewModel VmsShop_Client_SaleOrderViewModel { get; set; }

        public sShop_Shop_DashboardView()
        {
            VmsShop_Shop_DashboardViewModel = DependencyService.Get<sShop_Shop_DashboardViewModel>();
            VmsShop_Client_SaleOrderViewModel = DependencyService.Get<sShop_Client_SaleOrderViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            VmsShop_Shop_DashboardViewModel.PageTitle = "Dashboard";

            // Bindings resolve against the dashboard view model; the sale-order view model is only
            // kept as a property.
            BindingContext = VmsShop_Shop_DashboardViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            GesturesContentView z = (GesturesContentView)sender;
            // Each gesture view's binding context is the product it displays.
            sShop_T_Product zSelectedItem = (sShop_T_Product)z.BindingContext;
            switch (e.GestureType)
            {
                case GestureType.DoubleTap:
                    // The lambda always returns true, so All visits every product and resets its
                    // flag.
                    VmsShop_Shop_DashboardViewModel.ItemProducts.All(c => { c.IsDisplayExtra = false; return true; });
                    VmsShop_Shop_DashboardViewModel.ItemProducts.All(c => { c.ChosenColor = "White"; return true; });
                    VmsShop_Shop_DashboardViewModel.SelectedProduct = zSelectedItem;
                    // The tapped product is found in ItemProducts by matching Id.
                    VmsShop_Shop_DashboardViewModel.ItemProducts.Where(s => s.Id == zSelectedItem.Id).FirstOrDefault().IsDisplayExtra = true;
                    VmsShop_Shop_DashboardViewModel.ItemProducts.Where(x => x.Id == zSelectedItem.Id).FirstOrDefault().ChosenColor = "LightSalmon";
                    break;
            }
        }
    }
}
