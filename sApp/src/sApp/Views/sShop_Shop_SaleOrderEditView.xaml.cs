/*
 * Edit page for an existing sale order. The item constructor copies the order's id, customer and
 * table into the shared sale-order view model, then builds the page and binds to that view model.
 * A tap on a product row toggles whether the product is chosen.
 */
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Shop_SaleOrderEditView : ContentPage
    {
        /// <summary>
        /// Taken from DependencyService, which by default hands every caller the same instance, so
        /// values set by one constructor remain for later pages.
        /// </summary>
        public sShop_Shop_SaleOrderViewModel VmsShop_Shop_SaleOrderViewModel { get; set; }

        /// <summary>
        /// The parameterless constructor leaves this as a new, empty order.
        /// </summary>
        private sShop_V_SaleOrder saleOrder = new sShop_V_SaleOrder();

        public sShop_Shop_SaleOrderEditView()
        {
            VmsShop_Shop_SaleOrderViewModel = DependencyService.Get<sShop_Shop_SaleOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_Shop_SaleOrderViewModel;
        }

        public sShop_Shop_SaleOrderEditView(sShop_V_SaleOrder _item)
        {
            saleOrder = _item;

            VmsShop_Shop_SaleOrderViewModel = DependencyService.Get<sShop_Shop_SaleOrderViewModel>();

            // Edit-mode values are set before InitializeComponent and BindingContext, so the
            // bindings read them when they first attach.
            VmsShop_Shop_SaleOrderViewModel.CommandFrom = "Shop_EditSaleOrder";
            VmsShop_Shop_SaleOrderViewModel.PageTitle = "CHỈNH SỬA ĐƠN HÀNG";

            VmsShop_Shop_SaleOrderViewModel.Id = saleOrder.Id;

            // IdCustomer and IdTable are nullable; the default value is used if the order has no
            // customer or table set.
            VmsShop_Shop_SaleOrderViewModel.Customer.Id = saleOrder.IdCustomer.GetValueOrDefault();
            // An empty or null customer name is shown as a fixed fallback label.
            VmsShop_Shop_SaleOrderViewModel.Customer.Name = string.IsNullOrEmpty(saleOrder.Customer) ? "Khách hàng" : saleOrder.Customer;

            VmsShop_Shop_SaleOrderViewModel.Table.Id = saleOrder.IdTable.GetValueOrDefault();
            VmsShop_Shop_SaleOrderViewModel.Table.Name = saleOrder.Table;

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmsShop_Shop_SaleOrderViewModel;
        }
        

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // A BindingContext that is not a product makes this cast throw InvalidCastException.
            sShop_T_Product item = (sApp.Models.sShop_T_Product)((GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case GestureType.SingleTap:
                    {
                        // The FirstOrDefault predicate always returns true, so it toggles only the
                        // first product with this Id and returns it. SelectedItem becomes null if
                        // no product matches. For example, a product at quantity 0 becomes checked
                        // with quantity 1, and a second tap unchecks it but keeps quantity 1.
                        VmsShop_Shop_SaleOrderViewModel.SelectedItem = VmsShop_Shop_SaleOrderViewModel.Products.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                        {
                            c.IsDisplayExtra = !c.IsDisplayExtra;
                            if (c.IsDisplayExtra == true)
                            {
                                if (c.Quantity == 0)
                                {
                                    c.Quantity = 1;
                                }
                                c.ChosenCaption = IconFont.CheckboxMarkedOutline;
                                c.ChosenColor = "LightSalmon";
                            }
                            else
                            {
                                c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                            }
                            return true;
                        });
                        break;
                    }
                // Double taps and long presses are ignored.
                case GestureType.DoubleTap:
                    break;
                case GestureType.LongPress:
                    break;
                default:
                    return;
            }
        }
    }
}
