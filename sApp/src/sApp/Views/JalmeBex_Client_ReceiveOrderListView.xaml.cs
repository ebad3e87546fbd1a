/*
 * Code-behind for a page that lists received orders from a view model taken from DependencyService
 * and reacts to gestures on each row. A single tap opens or closes one row's extra panel and
 * highlights it. A long press marks the row as selected and shows an action sheet whose choices
 * depend on the current user's group. The "Chỉ đường" choice opens the device maps app in driving
 * mode.
 */
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_ReceiveOrderListView : ContentPage
    {
        /// <summary>
        /// Set in the constructor; the page binds to it, and the gesture handler reads and changes
        /// its SelectedItem and Items.
        /// </summary>
        public JalmeBex_Client_ReceiveOrderViewModel VmJalmeBex_Client_ReceiveOrderViewModel { get; set; }
        public JalmeBex_Client_ReceiveOrderListView()
        {
            try
            {
                // DependencyService.Get returns a global instance by default, so selection and row
                // state are kept on that shared view model rather than on the page.
                VmJalmeBex_Client_ReceiveOrderViewModel = DependencyService.Get<JalmeBex_Client_ReceiveOrderViewModel>();
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                BindingContext = VmJalmeBex_Client_ReceiveOrderViewModel;
            }
            catch (Exception ex)
            { }
        }
        private async void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            // The template roots each row in a GesturesContentView whose BindingContext is the
            // row's JalmeBex_T_ReceiveOrder, so the cast relies on that template.
            var item = (JalmeBex_T_ReceiveOrder)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
            switch (e.GestureType)
            {
                case XLabs.Forms.Controls.GestureType.LongPress:
                    {
                        // A first long press on a row selects it and paints it, and only it, with
                        // the highlight color.
                        if (VmJalmeBex_Client_ReceiveOrderViewModel.SelectedItem != item)
                        {
                            VmJalmeBex_Client_ReceiveOrderViewModel.SelectedItem = item;
                            // All is used only to run the lambda on every item: it stops at the
                            // first false, and the lambda always returns true.
                            VmJalmeBex_Client_ReceiveOrderViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                            // Looks the row up by Id in Items, so the color is set on the
                            // collection's own entry.
                            VmJalmeBex_Client_ReceiveOrderViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
                        }
                        else
                        {
                            // A second long press on the selected row clears the selection, unless
                            // the row's extra panel is open, in which case the row stays selected.
                            VmJalmeBex_Client_ReceiveOrderViewModel.SelectedItem = null;
                            if (item.IsDisplayExtra == true)
                            {
                                VmJalmeBex_Client_ReceiveOrderViewModel.SelectedItem = item;
                            }
                        }
                        try
                        {
                            string rs = string.Empty;
                            // The UserGroup text decides which set of actions is offered: one
                            // group gets the table and payment choices, and every other group gets
                            // the delivery choices.
                            if(JalmeBexAppUserInfo.CurUser.UserGroup.Equals("Nhân viên đặt món"))
                            { 
                                rs = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Chuyển bàn", "Gộp bàn", "Tách bàn", "Thanh toán");
                            }
                            else
                            {
                                rs = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Chỉ đường", "Bắt đầu giao hàng", "Hoàn thành giao hàng");
                            }
                            // Only a non-null result is matched against the option labels.
                            if (rs != null)
                            {
                                if(rs.Contains("Chỉ đường"))
                                {
                                    // Coordinates are stored as strings and parsed with the
                                    // current culture; a failed parse ends in the catch below.
                                    var locationTarget = new Location(double.Parse(item.Latitude), double.Parse(item.Longtitude));
                                    var options = new MapLaunchOptions { Name = item.CustomerName, NavigationMode = NavigationMode.Driving };
                                    await Map.OpenAsync(locationTarget, options);
                                }
                                else if (rs.Contains("Bắt đầu giao hàng"))
                                {
                                }
                                else if (rs.Contains("Hoàn thành giao hàng"))
                                {
                                }
                                else if (rs.Contains("Chuyển bàn"))
                                {
                                }
                                else if (rs.Contains("Gộp bàn"))
                                {
                                }
                                else if (rs.Contains("Tách bàn"))
                                {
                                }
                                else if (rs.Contains("Thanh toán"))
                                {
                                }
                            }
                        }
                        catch (Exception ex)
                        { }
                        break;
                    }
                case XLabs.Forms.Controls.GestureType.SingleTap:
                    {
                        VmJalmeBex_Client_ReceiveOrderViewModel.SelectedItem = item;
                        // Toggles IsDisplayExtra on the tapped row and colors it to match. Every
                        // other row is collapsed and reset to White, so at most one panel is open
                        // at a time.
                        VmJalmeBex_Client_ReceiveOrderViewModel.Items.All(c => { if (c.Id == item.Id) { c.IsDisplayExtra = !c.IsDisplayExtra; if (c.IsDisplayExtra.Value) { c.ChosenColor = "Wheat"; } else { c.ChosenColor = "White"; } } else { c.ChosenColor = "White"; c.IsDisplayExtra = false; } return true; });
                        break;
                    }
            }
        }
    }
}
