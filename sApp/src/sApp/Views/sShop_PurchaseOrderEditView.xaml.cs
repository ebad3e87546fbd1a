/*
 * Shows a purchase order for editing through the view model that DependencyService supplies, which
 * by default is one global instance shared across pages. The parameterless constructor binds it as
 * it is, while the second also fills in the order's id and vendor. Tapping a product row toggles
 * whether that product is chosen.
 */
using sApp.Models;
using sApp.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_PurchaseOrderEditView : ContentPage
    {
        public sShop_Shop_PurchaseOrderViewModel VmsShop_PurchaseOrderViewModel { get; set; }
        /// <summary>
        /// Only the second constructor replaces this empty default.
        /// </summary>
        sShop_V_PurchaseOrder saleOrder = new sShop_V_PurchaseOrder();
        public sShop_PurchaseOrderEditView()
        {
            VmsShop_PurchaseOrderViewModel = DependencyService.Get<sShop_Shop_PurchaseOrderViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmsShop_PurchaseOrderViewModel;
        }

        public sShop_PurchaseOrderEditView(sShop_V_PurchaseOrder _item)
        {

            saleOrder = _item;

            VmsShop_PurchaseOrderViewModel = DependencyService.Get<sShop_Shop_PurchaseOrderViewModel>();
            VmsShop_PurchaseOrderViewModel.PageTitle = "EditOrder";
            VmsShop_PurchaseOrderViewModel.Id = saleOrder.Id;


            // The order must carry a vendor id, because reading Value throws when IdVendor is
            // null.
            VmsShop_PurchaseOrderViewModel.Vendor.Id = saleOrder.IdVendor.Value;
            // An empty or null vendor name is shown as this placeholder text instead.
            VmsShop_PurchaseOrderViewModel.Vendor.Name = String.IsNullOrEmpty(saleOrder.Vendor) ? "Nhà cung cấp" : saleOrder.Vendor;

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmsShop_PurchaseOrderViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            sShop_T_ProductOrder item = (sShop_T_ProductOrder)((GesturesContentView)sender).BindingContext;

            if (e.GestureType is GestureType.Tap)
            {
                // The predicate toggles the product and returns true, so FirstOrDefault stops at
                // the first product with the tapped Id and toggles only that one. SelectedItem
                // becomes that product, or null if none matches.
                VmsShop_PurchaseOrderViewModel.SelectedItem = VmsShop_PurchaseOrderViewModel.Products.Where(x => x.Id == item.Id).FirstOrDefault(c =>
                {
                    c.IsDisplayExtra = !(c.IsDisplayExtra);
                    if (c.IsDisplayExtra == true)
                    {
                        // A newly chosen product with quantity 0 starts at 1. Unchoosing it keeps
                        // its quantity.
                        if (c.Quantity == 0)
                        {
                            c.Quantity = 1;
                        }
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
            }
        }
    }
}
