/*
 * Shows one sale order for review. Both constructors get the sale-order view model from
 * DependencyService, set its Command and PageTitle, and make it the binding context. The
 * constructor that takes an order first copies the order's id, customer and table into the view
 * model. A long press on a product toggles whether it is chosen and stores it as SelectedItem.
 */
using System.Linq;
using Microsoft.WindowsAzure.Storage.Blob;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.SfComboBox.XForms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XlsIO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Microsoft.WindowsAzure.Storage;
using Application = Xamarin.Forms.Application;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Shop_SaleOrderViewView : ContentPage
    {
        /// <summary>
        /// DependencyService.Get returns one global instance by default, so values set on this view
        /// model stay visible to other pages that fetch it.
        /// </summary>
        public sShop_Shop_SaleOrderViewModel VmsShop_Shop_SaleOrderViewModel { get; set; }
        /// <summary>
        /// Holds an empty order unless the constructor that takes an order replaces it.
        /// </summary>
        sShop_V_SaleOrder saleOrder = new sShop_V_SaleOrder();
        public sShop_Shop_SaleOrderViewView()
        {
            VmsShop_Shop_SaleOrderViewModel = DependencyService.Get<sShop_Shop_SaleOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            VmsShop_Shop_SaleOrderViewModel.Command = "ViewSaleOrder";
            VmsShop_Shop_SaleOrderViewModel.PageTitle = "XEM LẠI ĐƠN HÀNG";
            BindingContext = VmsShop_Shop_SaleOrderViewModel;
        }
        public sShop_Shop_SaleOrderViewView(sShop_V_SaleOrder _item)
        {
            saleOrder = _item;
            VmsShop_Shop_SaleOrderViewModel = DependencyService.Get<sShop_Shop_SaleOrderViewModel>();
            VmsShop_Shop_SaleOrderViewModel.Command = "ViewSaleOrder";
            VmsShop_Shop_SaleOrderViewModel.PageTitle = "XEM LẠI ĐƠN HÀNG";
            VmsShop_Shop_SaleOrderViewModel.Id = saleOrder.Id;
            // IdCustomer and IdTable fall back to their default value when an order has no
            // customer or no table.
            VmsShop_Shop_SaleOrderViewModel.Customer.Id = saleOrder.IdCustomer.GetValueOrDefault();
            // A null or empty customer name shows a fixed placeholder label instead.
            VmsShop_Shop_SaleOrderViewModel.Customer.Name = string.IsNullOrEmpty(saleOrder.Customer) ? "Khách hàng" : saleOrder.Customer;
            VmsShop_Shop_SaleOrderViewModel.Table.Id = saleOrder.IdTable.GetValueOrDefault();
            // Copied as-is, so the table name can be null when the order has no table.
            VmsShop_Shop_SaleOrderViewModel.Table.Name = saleOrder.Table;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_Shop_SaleOrderViewModel;
        }
        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            var item = (sShop_T_Product)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            // Only LongPress is handled; every other gesture type is ignored.
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    // Select is lazy, so FirstOrDefault runs the lambda only on the first product
                    // with a matching Id. Only one product toggles even if Ids repeat, and
                    // SelectedItem becomes null when none matches.
                    VmsShop_Shop_SaleOrderViewModel.SelectedItem = VmsShop_Shop_SaleOrderViewModel.Products.Where(x => x.Id == item.Id).Select(c => { c.IsDisplayExtra = !c.IsDisplayExtra;
                        if (c.IsDisplayExtra == true)
                        {
                            // Choosing a product with quantity 0 raises it to 1; unchoosing leaves
                            // the quantity unchanged.
                            if (c.Quantity == 0)
                            {
                                c.Quantity = 1;
                            }
                            c.ChosenCaption = Favorite.IconFont.CheckboxMarkedOutline;
                            c.ChosenColor = "LightSalmon";
                        }
                        else
                        {
                            c.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                            c.ChosenColor = "White";
                        }
                    return c; }).FirstOrDefault();
                    break;
            }
        }
    }
}
