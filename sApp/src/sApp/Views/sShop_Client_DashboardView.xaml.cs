/*
 * Client dashboard page that gets its dashboard and sale order view models from DependencyService,
 * hides the navigation bar and binds to the dashboard model. A long press on a product tile makes
 * that product the only highlighted, selected one. It first resets the extra display and color on
 * every product in ItemProducts, then sets them on the pressed product.
 */
using Xamarin.Forms;
using System.Linq;
using sApp.ViewModels;
using sApp.Models;
using Syncfusion.SfDataGrid.XForms;
using static Syncfusion.SfDataGrid.XForms.SfDataGrid;
using Syncfusion.SfGridConverter.XForms;
using System.Timers;
using Xamarin.Essentials;
using Syncfusion.SfComboBox.XForms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_DashboardView : ContentPage
    {
        public sShop_Client_DashboardViewModel VmsShop_Client_DashboardViewModel { get; set; }
        public sShop_Client_SaleOrderViewModel VmsShop_Client_SaleOrderViewModel { get; set; }

        public sShop_Client_DashboardView()
        {
            // Both view models come from DependencyService, so this page uses whatever instance
            // that service hands out.
            VmsShop_Client_DashboardViewModel= DependencyService.Get<sShop_Client_DashboardViewModel>();
            VmsShop_Client_SaleOrderViewModel = DependencyService.Get<sShop_Client_SaleOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmsShop_Client_DashboardViewModel.PageTitle = "Dashboard";
            BindingContext = VmsShop_Client_DashboardViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The tile's BindingContext is cast straight to sShop_T_Product, so any other context
            // type throws InvalidCastException.
            var item = (sShop_T_Product)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:

                    {
                        // All is used as a loop here: the lambda always returns true, so every
                        // product is visited.
                        VmsShop_Client_DashboardViewModel.ItemProducts.All(c =>
                        {
                            c.IsDisplayExtra = false;
                            return true;
                        });

                        VmsShop_Client_DashboardViewModel.ItemProducts.All(c =>
                        {
                            c.ChosenColor = "White";
                            return true;
                        });


                        VmsShop_Client_DashboardViewModel.SelectedProduct = item;
                        // The product is found again by Id in ItemProducts; if no Id matches,
                        // FirstOrDefault yields null and this assignment throws.
                        VmsShop_Client_DashboardViewModel.ItemProducts.Where(s => s.Id == item.Id).FirstOrDefault().IsDisplayExtra = true;
                        VmsShop_Client_DashboardViewModel.ItemProducts.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";

                    }


                    break;

            }
        }
    }
}
