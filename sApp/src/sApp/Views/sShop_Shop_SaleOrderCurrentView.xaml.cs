/*
 * Shows the sale orders held by a globally shared list view model and reacts to gestures on each
 * order row. A single tap selects a row and toggles its extra panel, while a long press highlights
 * the row and opens an action sheet. The sheet's options depend on the current user's group, and
 * the delivery options either open the map at the order's coordinates or send a push message
 * through sShop_PushMessageDataStore. The row's state is written onto the items in the view
 * model's Items.
 */
using System;
using System.Linq;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using XLabs.Forms.Behaviors;

using sApp.Models;
using sApp.Views;
using sApp.ViewModels;
using sApp.Favorite;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using sApp.Azures;
using Plugin.Media;
using Xamarin.Essentials;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Shop_SaleOrderCurrentView : ContentPage
    {
        public sShop_Shop_SaleOrderListViewModel VmsShop_Shop_SaleOrderListViewModel { get; set; }

        public sShop_Shop_SaleOrderCurrentView()
        {
            // GlobalInstance hands back the same view model on every fetch, so Items, SelectedItem
            // and PageTitle are shared with any other code that fetches it this way.
            VmsShop_Shop_SaleOrderListViewModel = DependencyService.Get<sShop_Shop_SaleOrderListViewModel>(DependencyFetchTarget.GlobalInstance);

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Setting the title on the shared view model replaces whatever title another page last
            // set.
            VmsShop_Shop_SaleOrderListViewModel.PageTitle = "THEO DÕI ĐƠN HÀNG";
            
            BindingContext = VmsShop_Shop_SaleOrderListViewModel;
        }
        
        /// <summary>
        /// The row's BindingContext is cast to sShop_V_SaleOrder, so each row hosting this handler
        /// must be bound to that type.
        /// </summary>
        async void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            var item = (sShop_V_SaleOrder)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    if (VmsShop_Shop_SaleOrderListViewModel.SelectedItem != item)
                    {
                        VmsShop_Shop_SaleOrderListViewModel.SelectedItem = item;

                        // All stops at the first false, so the lambda returns true to make sure
                        // every item is reset to White before the chosen row is recolored.
                        VmsShop_Shop_SaleOrderListViewModel.Items.All(c =>
                        {
                            c.ChosenColor = "White";
                            return true;
                        });

                        VmsShop_Shop_SaleOrderListViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "LightSalmon";

                    }
                    else
                    {
                        // A long press on a row that is already selected clears the selection,
                        // unless that row's extra panel is expanded, in which case it stays
                        // selected.
                        VmsShop_Shop_SaleOrderListViewModel.SelectedItem = null;

                        if (item.IsDisplayExtra == true)
                        {
                            VmsShop_Shop_SaleOrderListViewModel.SelectedItem = item;
                        }
                    }

                    try
                    {
                        string _actionSeleted = string.Empty;
                        // Users in the "Nhân viên đặt món" group get the table options, and
                        // everyone else gets the delivery options.
                        if (sShopAppUserInfo.CurUser.UserGroup.Equals("Nhân viên đặt món"))
                        {
                             _actionSeleted = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null,
                                    "Chuyển bàn", "Gộp bàn", "Tách bàn", "Thanh toán"
                                );
                        }
                        else
                        {
                             _actionSeleted = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null,
                                    "Chỉ đường", "Bắt đầu giao hàng", "Hoàn thành giao hàng"
                                );
                        }

                        // DisplayActionSheet returns the text of the pressed button. Pressing
                        // "Đóng" matches no branch below, so nothing happens.
                        if (_actionSeleted != null)
                        {
                            if (_actionSeleted.Contains("Chỉ đường"))
                            {
                                // The coordinates are kept as strings on the order and parsed with
                                // Double.Parse, which uses the current culture.
                                var location = new Location(Double.Parse(item.Latitude), Double.Parse(item.Longtitude));

                                var options = new MapLaunchOptions { Name = item.Customer, NavigationMode = Xamarin.Essentials.NavigationMode.None };

                                await Map.OpenAsync(location, options);
                            }
                            else if (_actionSeleted.Contains("Bắt đầu giao hàng"))
                            {
                                sShop_PushMessageDataStore _pushMessageDataStore = new sShop_PushMessageDataStore();

                                // Both delivery messages go to "sShopAgent" and include the order
                                // number and customer.
                                await _pushMessageDataStore.PushMessageAsync("sShopAgent", "Đơn hàng " + item.OrderNo + " đang được giao đến " + item.Customer);
                            } 
                            else if (_actionSeleted.Contains("Hoàn thành giao hàng"))
                            {
                                sShop_PushMessageDataStore _pushMessageDataStore = new sShop_PushMessageDataStore();

                                // Unlike the start message, this one carries a "Sync$" prefix
                                // ahead of its text.
                                await _pushMessageDataStore.PushMessageAsync("sShopAgent", "Sync$Đơn hàng " + item.OrderNo + " đã được giao đến " + item.Customer);
                            }
                            else if (_actionSeleted.Contains("Chuyển bàn"))
                            {
                            }
                            else if (_actionSeleted.Contains("Gộp bàn"))
                            {
                            }
                            else if (_actionSeleted.Contains("Tách bàn"))
                            {
                            }
                            else if (_actionSeleted.Contains("Thanh toán"))
                            {
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    break;
                case GestureType.SingleTap:

                    VmsShop_Shop_SaleOrderListViewModel.SelectedItem = item;

                    VmsShop_Shop_SaleOrderListViewModel.Items.All(c =>
                    {
                        if (c.Id == item.Id)
                        {

                            // IsDisplayExtra is a nullable bool. The toggle flips true and false
                            // but leaves null as null; for example, true becomes false and the row
                            // turns White.
                            c.IsDisplayExtra = c.IsDisplayExtra == null ? null : !c.IsDisplayExtra;

                            if (c.IsDisplayExtra == true)
                            {
                                c.ChosenColor = "LightSalmon";
                            }
                            else
                            {
                                c.ChosenColor = "White";
                            }
                        }
                        else
                        {
                            // Every other row is collapsed and uncolored, so at most one row is
                            // expanded or highlighted at a time. A null IsDisplayExtra on those
                            // rows becomes false.
                            c.ChosenColor = "White";

                            c.IsDisplayExtra = false;
                        }
                        return true;
                    });
                    break;
            }
        }
    }
}
