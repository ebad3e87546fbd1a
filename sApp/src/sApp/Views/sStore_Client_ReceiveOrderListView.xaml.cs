/*
 * Shows a list of received orders bound to a view model taken from DependencyService, and reacts
 * to gestures on each row. A double tap selects and highlights a row, then opens an action sheet
 * whose choices depend on the current user's group; the chosen action opens a map or sends a push
 * message. A long press expands or collapses one row and collapses every other row. Both gestures
 * share state through the view model's SelectedItem and each item's ChosenColor and
 * IsDisplayExtra.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Models;
using sApp.ViewModels;
using System.Linq;
using sApp.Azures;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_ReceiveOrderListView : ContentPage
    {
        public sStore_Client_ReceiveOrderViewModel VmsStore_Client_ReceiveOrderViewModel { get; set; }

        public sStore_Client_ReceiveOrderListView()
        {
            try
            {
                // The view model is fetched before InitializeComponent, and any exception here is
                // swallowed, so the page can still appear without a binding context.
                VmsStore_Client_ReceiveOrderViewModel = DependencyService.Get<sStore_Client_ReceiveOrderViewModel>();
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                BindingContext = VmsStore_Client_ReceiveOrderViewModel;
    
            }
            catch (Exception)
            {

            }
        }

        async void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The sender must be a GesturesContentView whose BindingContext is the row's order;
            // any other sender makes this cast throw.
            var item = (sStore_T_ReceiveOrder)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.DoubleTap:
                    if (VmsStore_Client_ReceiveOrderViewModel.SelectedItem != item)
                    {
                        VmsStore_Client_ReceiveOrderViewModel.SelectedItem = item;

                        // All is used only for its side effect: the lambda always returns true, so
                        // every item is visited and reset to White.
                        VmsStore_Client_ReceiveOrderViewModel.Items.All(c =>
                        {
                            c.ChosenColor = "White";
                            return true;
                        });

                        // After the reset, only the row with the tapped Id is coloured Azure.
                        VmsStore_Client_ReceiveOrderViewModel.Items
                            .Where(x => x.Id == item.Id)
                            .FirstOrDefault().ChosenColor = "Azure";
                    }
                    else
                    {
                        // Double-tapping the row that is already selected clears the selection,
                        // unless that row is expanded, in which case it stays selected.
                        VmsStore_Client_ReceiveOrderViewModel.SelectedItem = null;

                        if (item.IsDisplayExtra == true)
                        {
                            VmsStore_Client_ReceiveOrderViewModel.SelectedItem = item;
                        }
                    }
                    try
                    {
                        string actionSheet = string.Empty;
                        // This is an exact string match on UserGroup. "Nhân viên đặt món" gets the
                        // table options; every other group gets the delivery options.
                        if (sShopAppUserInfo.CurUser.UserGroup.Equals("Nhân viên đặt món"))
                        {
                            actionSheet = await this.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Chuyển bàn", "Gộp bàn", "Tách bàn", "Thanh toán");
                        }
                        else
                        {
                            actionSheet = await this.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Chỉ đường", "Bắt đầu giao hàng", "Hoàn thành giao hàng");
                        }



                        // The cancel button returns "Đóng", which matches none of the branches
                        // below, so nothing happens.
                        if (actionSheet != null)
                        {
                            if (actionSheet.Contains("Chỉ đường"))
                            {
                                // Latitude and Longtitude are stored as strings; a parse failure
                                // throws and is swallowed by the empty catch below.
                                var location = new Xamarin.Essentials.Location(double.Parse(item.Latitude), double.Parse(item.Longtitude));
                                var options = new Xamarin.Essentials.MapLaunchOptions { Name = item.CustomerName, NavigationMode = Xamarin.Essentials.NavigationMode.None };

                                await Xamarin.Essentials.Map.OpenAsync(location, options);
                            }
                            else if (actionSheet.Contains("Bắt đầu giao hàng"))
                            {
                                var pushMessage = new sShop_PushMessageDataStore();
                                await pushMessage.PushMessageAsync("sShopAgent", "Đơn hàng " + item.OrderNo + " đang được giao đến " + item.CustomerName);
                            }
                            else if (actionSheet.Contains("Hoàn thành giao hàng"))
                            {
                                var pushMessage = new sShop_PushMessageDataStore();
                                // The "Sync$" prefix is the only difference in shape from the
                                // start-delivery message, so a receiver can tell completion apart.
                                await pushMessage.PushMessageAsync("sShopAgent", "Sync$" + "Đơn hàng " + item.OrderNo + " đã được giao đến " + item.CustomerName);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    break;
                case XLabs.Forms.Controls.GestureType.LongPress:
                    VmsStore_Client_ReceiveOrderViewModel.SelectedItem = item;
                    VmsStore_Client_ReceiveOrderViewModel.Items.All(c =>
                    {
                        if (c.Id == item.Id)
                        {
                            // A null value counts as not true, so the first long press expands the
                            // row.
                            c.IsDisplayExtra = c.IsDisplayExtra == true ? false : true;

                            if (c.IsDisplayExtra == true)
                            {
                                c.ChosenColor = "Azure";
                            }
                            else
                            {
                                c.ChosenColor = "White";
                            }
                        }
                        else
                        {
                            // Collapsing every other row keeps at most one row expanded at a time.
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
