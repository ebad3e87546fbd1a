/*
 * Code-behind for a page listing return orders, bound to a view model taken from
 * DependencyService. Long-press and tap gestures on each row share that view model's SelectedItem
 * and the per-item ChosenColor and IsDisplayExtra flags to mark one row. A long press also opens
 * an action sheet that can launch maps navigation or send push messages about the order.
 */
using Syncfusion.XForms.BadgeView;

using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Plugin.Media;
using XLabs.Forms.Behaviors;
using System.Linq;
using sApp.Favorite;
using sApp.Azures;

using SQLite;
using sApp.Models;
using sApp.ViewModels;
using static sApp.Favorite.IconFont;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_ReturnOrderListView : ContentPage
    {
        public sStore_ReturnOrderViewModel VmsStore_ReturnViewModel { get; set; }
        
        /// <summary>
        /// The view model is fetched before InitializeComponent, but it becomes the BindingContext
        /// only after the XAML is built, so the XAML bindings resolve against it at that point.
        /// </summary>
        public sStore_ReturnOrderListView()
        {
            VmsStore_ReturnViewModel = DependencyService.Get<sStore_ReturnOrderViewModel>();
            
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            this.BindingContext = VmsStore_ReturnViewModel;
        }

        async void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The row's BindingContext is assumed to be an sStore_T_ReturnOrder, so the cast
            // throws if a row carries anything else.
            sStore_T_ReturnOrder item = (sStore_T_ReturnOrder)((GesturesContentView)sender).BindingContext;

            switch (e.GestureType)
            {
                case GestureType.LongPress:

                    if (VmsStore_ReturnViewModel.SelectedItem != item)
                    {
                        // Cho hiện lên các option Sửa/Xóa của đơn hàng đang chọn

                        VmsStore_ReturnViewModel.SelectedItem = item;
                        // All is used here as a loop over every item. The lambda always returns
                        // true, so no element is skipped. Every row goes back to White before the
                        // pressed row turns Azure.
                        VmsStore_ReturnViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        VmsStore_ReturnViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Azure";
                    }
                    else
                    {
                        // Ẩn Option Sửa hoá đơn

                        VmsStore_ReturnViewModel.SelectedItem = null;

                        // Long-pressing the already selected row clears the selection. The row
                        // stays selected only if its extra panel is open (IsDisplayExtra is true).
                        if (item.IsDisplayExtra == true)
                        {
                            VmsStore_ReturnViewModel.SelectedItem = item;
                        }
                    }

                    try
                    {
                        string action = string.Empty;

                        // The option list depends on the current user's group. Only the second
                        // list's entries are matched by the branches below.
                        if (sShopAppUserInfo.CurUser.UserGroup.Equals("Nhân viên đặt món"))
                        {
                            action = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, new string[] { "Chuyển bàn", "Gộp bàn" , "Tách bàn", "Thanh toán" });

                        }
                        else
                        {
                            action = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, new string[] { "Chỉ đường", "Bắt đầu giao hàng", "Hoàn thành giao hàng" });

                        }

                        // A null or blank choice does nothing. Choosing the cancel button returns
                        // its own text, which none of the branches below match.
                        if (!string.IsNullOrWhiteSpace(action))
                        {
                            if (action.Contains("Chỉ đường"))
                            {
                                // Latitude and Longtitude are stored as strings and parsed here. A
                                // value that double.Parse cannot read throws, and the catch below
                                // swallows it, so the map never opens.
                                var locationTo = new Location(double.Parse(item.Latitude), double.Parse(item.Longtitude));
                                var options = new MapLaunchOptions
                                {
                                    Name = item.CustomerName,
                                    NavigationMode = NavigationMode.None
                                };

                                await Xamarin.Essentials.Map.OpenAsync(locationTo, options);
                            }
                            else if (action.Contains("Bắt đầu giao hàng"))
                            {
                                sShop_PushMessageDataStore ps = new sShop_PushMessageDataStore();
                                await ps.PushMessageAsync("sShopAgent", "Đơn hàng " + item.OrderNo + " đang được giao đến " + item.CustomerName);
                            }
                            else if (action.Contains("Hoàn thành giao hàng"))
                            {
                                sShop_PushMessageDataStore ps = new sShop_PushMessageDataStore();
                                // The completion message carries a "Sync$" prefix that the start
                                // message lacks. Both messages go to the same "sShopAgent" target.
                                await ps.PushMessageAsync("sShopAgent", "Sync$Đơn hàng " + item.OrderNo + " đã được giao đến " + item.CustomerName);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    break;
                case GestureType.Tap:

                    VmsStore_ReturnViewModel.SelectedItem = item;
                    VmsStore_ReturnViewModel.Items.All(c =>
                    {
                        if (c.Id == item.Id)
                        {
                            // IsDisplayExtra is a nullable bool. Null stays null, true becomes
                            // false, and false becomes true. For example, tapping a row with false
                            // opens it and colours it Azure, while tapping it again closes it and
                            // colours it White.
                            c.IsDisplayExtra = c.IsDisplayExtra == null ? null : !(c.IsDisplayExtra);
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
                            // Every other row is collapsed and whitened, so at most one row shows
                            // its extra panel after a tap.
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
