/*
 * Displays a sale-order page bound to the view model returned by DependencyService. The
 * parameterless constructor binds that view model as it is. The other constructor first loads an
 * existing order's id, customer and table into it, then builds the page. Tapping a product row
 * toggles that product's extra panel and its chosen icon and colour, and makes it the selected
 * item.
 */
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_SaleOrderEditView : ContentPage
    {
        public sApp.ViewModels.sShop_Client_SaleOrderViewModel VmsShop_Client_SaleOrderViewModel { get; set; }
        sApp.Models.sShop_V_SaleOrder saleOrder = new Models.sShop_V_SaleOrder();

        public sShop_Client_SaleOrderEditView()
        {
            VmsShop_Client_SaleOrderViewModel = DependencyService.Get<sShop_Client_SaleOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_Client_SaleOrderViewModel;
        }

        /// <summary>
        /// Fills the view model before InitializeComponent and binding, so the page first renders
        /// with the order's values.
        /// </summary>
        public sShop_Client_SaleOrderEditView(sApp.Models.sShop_V_SaleOrder _item)
        {
            saleOrder = _item;
            VmsShop_Client_SaleOrderViewModel = DependencyService.Get<sShop_Client_SaleOrderViewModel>();
            //Chỉnh sửa đơn hàng
            VmsShop_Client_SaleOrderViewModel.CommandFrom = "Client_EditSaleOrder";
            VmsShop_Client_SaleOrderViewModel.PageTitle = "CHỈNH SỬA ĐƠN HÀNG";
            VmsShop_Client_SaleOrderViewModel.Id = saleOrder.Id;
            // The cast requires the order to have a customer id, and throws when it has none; the
            // same holds for the table id below.
            VmsShop_Client_SaleOrderViewModel.Customer.Id = (System.Guid)saleOrder.IdCustomer;
            VmsShop_Client_SaleOrderViewModel.Customer.Name = string.IsNullOrEmpty(saleOrder.Customer) ? "Khách hàng" : saleOrder.Customer;
            VmsShop_Client_SaleOrderViewModel.Table.Id = (System.Guid)saleOrder.IdTable;
            VmsShop_Client_SaleOrderViewModel.Table.Name = saleOrder.Table;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_Client_SaleOrderViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // Requires the tapped view's BindingContext to be a product.
            sApp.Models.sShop_T_Product item = (sApp.Models.sShop_T_Product)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
           
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    // The predicate changes the product and returns true, so only the first
                    // product with a matching Id is toggled. If none matches, SelectedItem becomes
                    // null and nothing else changes.
                    VmsShop_Client_SaleOrderViewModel.SelectedItem =
                     VmsShop_Client_SaleOrderViewModel.Products.Where(x => x.Id == item.Id)
                     .FirstOrDefault(c =>
                     {
                         c.IsDisplayExtra = !c.IsDisplayExtra;
                         if (c.IsDisplayExtra == true)
                         {
                             // Selecting a product with quantity 0 raises it to 1. Deselecting
                             // leaves the quantity as it is.
                             if (c.Quantity == 0) { c.Quantity = 1; }
                             c.ChosenCaption = sApp.Favorite.IconFont.CheckboxMarkedOutline;
                             c.ChosenColor = "LightSalmon";
                         }
                         else
                         {
                             c.ChosenCaption = sApp.Favorite.IconFont.CheckboxBlankOutline;
                             c.ChosenColor = "White";
                         }
                         return true;
                     });
                    break;

            }
        }
    }
}
