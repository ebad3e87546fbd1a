/*
 * Loads one sale order into the sale order view model and binds this page to it, so the order can
 * be shown for printing. The view model comes from DependencyService, which by default hands out
 * one shared instance, so the values set here are seen by other code that uses that instance. Each
 * constructor fills the view model before calling InitializeComponent and setting BindingContext,
 * so the bindings read values that are already in place. A long press or the print button asks
 * CaptureView to render itself to bytes through its OnDrawing hook.
 */
using System;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using XLabs.Forms.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.DependencyServices;
using sApp.ViewModels;
using sApp.Models;
using static sApp.CustomRenderer.MyStackLayout;
using sApp.Favorite;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;
using Xamarin.Essentials;
using FFImageLoading.Forms;
using sApp.CustomRenderer;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Shop_SaleOrderPrintView : ContentPage
    {
        public sShop_Shop_SaleOrderViewModel VmsShop_Shop_SaleOrderViewModel { get; set; }
        /// <summary>
        /// Binds the page without loading an order, so the view model shows whatever an earlier use
        /// of the shared instance left in it.
        /// </summary>
        public sShop_Shop_SaleOrderPrintView()
        {
            VmsShop_Shop_SaleOrderViewModel = DependencyService.Get<sShop_Shop_SaleOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_Shop_SaleOrderViewModel;
        }
        /// <summary>
        /// Holds the order passed to the second constructor; the default instance stays only when
        /// the parameterless constructor is used.
        /// </summary>
        sShop_V_SaleOrder saleOrder = new sShop_V_SaleOrder();
        public sShop_Shop_SaleOrderPrintView(sShop_V_SaleOrder _item)
        {
            VmsShop_Shop_SaleOrderViewModel = DependencyService.Get<sShop_Shop_SaleOrderViewModel>();

            saleOrder = _item;

            VmsShop_Shop_SaleOrderViewModel = DependencyService.Get<sShop_Shop_SaleOrderViewModel>();

            VmsShop_Shop_SaleOrderViewModel.Command = "ViewSaleOrder";
            VmsShop_Shop_SaleOrderViewModel.PageTitle = "IN ĐƠN HÀNG";

            VmsShop_Shop_SaleOrderViewModel.Id = saleOrder.Id;
            // IdCustomer and IdTable are nullable; an order with no customer or table gets the
            // default id.
            VmsShop_Shop_SaleOrderViewModel.Customer.Id = saleOrder.IdCustomer.GetValueOrDefault();
            VmsShop_Shop_SaleOrderViewModel.OrderDateTimeEx = saleOrder.OrderDateEx;
            // Both a null and an empty customer name fall back to the default label.
            VmsShop_Shop_SaleOrderViewModel.Customer.Name = String.IsNullOrEmpty(saleOrder.Customer) ? "Khách hàng" : saleOrder.Customer;
            VmsShop_Shop_SaleOrderViewModel.Table.Id = saleOrder.IdTable.GetValueOrDefault();
            VmsShop_Shop_SaleOrderViewModel.Table.Name = saleOrder.Table;
            VmsShop_Shop_SaleOrderViewModel.TotalAmount = saleOrder.TotalAmount.ToString().ConvertToVNNumber(0);

            NavigationPage.SetHasNavigationBar(this, false);
            // Runs after the view model is filled so the first binding pass sees the order's
            // values.
            InitializeComponent();
            BindingContext = VmsShop_Shop_SaleOrderViewModel;
        }

        /// <summary>
        /// Of the recognized gestures, only a long press does anything.
        /// </summary>
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // If no handler is attached to OnDrawing, the null-conditional call skips the
                    // capture silently.
                    CaptureView.OnDrawing?.Invoke((bytes) =>
                    {
                        // The save is not awaited, so the gesture handler returns before the photo
                        // is written.
                        DependencyService.Get<IPhotoLibrary>().SavePhotoAsync(bytes, "Bradaria", "abc.png");
                    });
                    break;

                case GestureType.SingleTap:
                    break;

                case GestureType.DoubleTap:
                    break;
            }
        }

        /// <summary>
        /// Starts the same CaptureView rendering as the long press.
        /// </summary>
        private void OnClicked_PrintAndSave(object sender, EventArgs e)
        {
            CaptureView.OnDrawing?.Invoke((bytes) =>
            {
                
            });
        }
    }
}
