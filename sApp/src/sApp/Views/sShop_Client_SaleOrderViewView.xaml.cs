/*
 * Shows a saved sale order for review. The view model comes from DependencyService, whose default
 * fetch returns one shared instance, so each constructor overwrites that instance's state. The
 * parameterless constructor sets only the command and title. The other constructor also copies the
 * order's id, customer and table into the view model before binding. A single tap on a product
 * toggles whether it is chosen, updates its checkbox icon and color, and makes it the selected
 * item.
 */
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_SaleOrderViewView : ContentPage
    {
        public sApp.ViewModels.sShop_Client_SaleOrderViewModel VmsShop_Client_SaleOrderViewModel { get; set; }

        /// <summary>
        /// Holds the order passed to the second constructor; otherwise it is a new empty order.
        /// </summary>
        private sShop_V_SaleOrder saleOrder = new sShop_V_SaleOrder();

        public sShop_Client_SaleOrderViewView()
        {
            VmsShop_Client_SaleOrderViewModel = DependencyService.Get<ViewModels.sShop_Client_SaleOrderViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Command tells the shared view model which mode it serves. It is set on every
            // construction because another page may have changed it on the same instance.
            VmsShop_Client_SaleOrderViewModel.Command = "ViewSaleOrder";
            VmsShop_Client_SaleOrderViewModel.PageTitle = "XEM LẠI ĐƠN HÀNG";
            BindingContext = VmsShop_Client_SaleOrderViewModel;
        }

        public sShop_Client_SaleOrderViewView(sShop_V_SaleOrder _item)
        {
            saleOrder = _item;
            VmsShop_Client_SaleOrderViewModel = DependencyService.Get<ViewModels.sShop_Client_SaleOrderViewModel>();

            VmsShop_Client_SaleOrderViewModel.Command = "ViewSaleOrder";
            VmsShop_Client_SaleOrderViewModel.PageTitle = "XEM LẠI ĐƠN HÀNG";

            VmsShop_Client_SaleOrderViewModel.Id = saleOrder.Id;
            // Casting the nullable id throws InvalidOperationException when the order has no
            // customer id; the same holds for the table id below.
            VmsShop_Client_SaleOrderViewModel.Customer.Id = (System.Guid)saleOrder.IdCustomer;
            // A null or empty customer name falls back to a fixed default label.
            VmsShop_Client_SaleOrderViewModel.Customer.Name = string.IsNullOrEmpty(saleOrder.Customer) ? "Khách hàng" : saleOrder.Customer;
            VmsShop_Client_SaleOrderViewModel.Table.Id = (System.Guid)saleOrder.IdTable;
            VmsShop_Client_SaleOrderViewModel.Table.Name = saleOrder.Table;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_Client_SaleOrderViewModel;
        }

        /// <summary>
        /// Reads the tapped product from the gesture view's binding context, then looks it up by id
        /// in the view model's product list.
        /// </summary>
        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var sender2 = (XLabs.Forms.Controls.GesturesContentView)sender;
            var item = (sShop_T_Product)sender2.BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    {
                        // The FirstOrDefault predicate performs the toggle and always returns
                        // true. So only the first product with the tapped id changes and becomes
                        // SelectedItem. With no match, SelectedItem becomes null.
                        VmsShop_Client_SaleOrderViewModel.SelectedItem = VmsShop_Client_SaleOrderViewModel.
                                                                            Products.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                                                                            {
                                                                                c.IsDisplayExtra = !c.IsDisplayExtra;
                                                                                if (c.IsDisplayExtra == true)
                                                                                {
                                                                                    // Choosing a product with quantity 0 gives it
                                                                                    // quantity 1, so 0 becomes 1 but 3 stays 3.
                                                                                    // Unchoosing leaves the quantity as it is.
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
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                case XLabs.Forms.Controls.GestureType.LongPress:
                    break;
            }
        }
    }
}
