/*
 * Shows a list of return orders bound to a view model taken from the DependencyService, and
 * handles gestures on each row. A long press selects or deselects a row, highlights it and opens
 * an action sheet whose options depend on the user's group; only the directions option does
 * anything here. A single tap selects a row and toggles its extra details. Row state lives on the
 * shared view model's Items.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using XLabs.Forms.Mvvm;
using Syncfusion.SfDataGrid.XForms;

namespace sApp.Views
{
    public partial class JalmeBex_Client_ReturnOrderListView : ContentPage
    {
        /// <summary>
        /// The constructor assigns this same instance as the BindingContext, so the handlers and
        /// the bindings share its SelectedItem and Items.
        /// </summary>
        public JalmeBex_Client_ReturnOrderViewModel VmJalmeBex_Client_ReturnOrderViewModel { get; set; }

        public JalmeBex_Client_ReturnOrderListView()
        {
            VmJalmeBex_Client_ReturnOrderViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmJalmeBex_Client_ReturnOrderViewModel;
        }
      
        /// <summary>
        /// The sender's BindingContext is expected to be an JalmeBex_T_ReturnOrder; any other context
        /// makes the cast throw.
        /// </summary>
        private async void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            var contentView = (GesturesContentView)sender;
            JalmeBex_T_ReturnOrder item = (JalmeBex_T_ReturnOrder)contentView.BindingContext;


            switch (e.GestureType)
            {
                case GestureType.LongPress:
                    // A row that is not selected becomes the only Wheat row. Pressing the selected
                    // row again clears the selection, unless its extra details are open.
                    if (VmJalmeBex_Client_ReturnOrderViewModel.SelectedItem != item)
                    {
                        VmJalmeBex_Client_ReturnOrderViewModel.SelectedItem = item;

                        // The lambda always returns true, so All visits and resets every item.
                        VmJalmeBex_Client_ReturnOrderViewModel.Items.All(c => { c.ChosenColor = "White"; return true; });
                        // The row is matched by Id, not by reference.
                        VmJalmeBex_Client_ReturnOrderViewModel.Items.Where(x => (x.Id == item.Id)).FirstOrDefault().ChosenColor = "Wheat";
                    }
                    else
                    {
                        VmJalmeBex_Client_ReturnOrderViewModel.SelectedItem = null;
                        if (item.IsDisplayExtra == true)
                        {
                            VmJalmeBex_Client_ReturnOrderViewModel.SelectedItem = item;
                        }
                    }

                    try
                    {
                        string action = string.Empty;
                        // One fixed group gets table and payment options; every other group gets
                        // delivery options.
                        if (JalmeBexAppUserInfo.CurUser.UserGroup.Equals("Nhân viên đặt món"))
                        {
                            action = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, new string[] { "Chuyển bàn", "Gộp bàn", "Tách bàn", "Thanh toán" });
                        }
                        else
                        {
                            action = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, new string[] { "Chỉ đường", "Bắt đầu giao hàng", "Hoàn thành giao hàng" });
                        }
                        // action is null when the sheet is dismissed.
                        if (action != null)
                        {
                            if (action.Contains("Chỉ đường"))
                            {
                                // The coordinates are strings, so empty or malformed text makes
                                // double.Parse throw; the catch below then ends the handler
                                // without opening the map.
                                var location = new Location(double.Parse(item.Latitude), double.Parse(item.Longtitude));
                                var options = new MapLaunchOptions { Name = item.CustomerName, NavigationMode = NavigationMode.None };
                                await Map.OpenAsync(location, options);
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    break;
                case GestureType.SingleTap:

                    // A tap always selects the row, unlike a long press.
                    VmJalmeBex_Client_ReturnOrderViewModel.SelectedItem = item;

                    VmJalmeBex_Client_ReturnOrderViewModel.Items.All(c =>
                    {   
                        if (c.Id == item.Id)
                        {
                            // The tapped row toggles its details, so tapping an open row closes it
                            // and turns it White.
                            c.IsDisplayExtra = !c.IsDisplayExtra;
                            if (c.IsDisplayExtra == true)
                            {
                                c.ChosenColor = "Wheat";
                            }
                            else
                            {
                                c.ChosenColor = "White";
                            }
                        }
                        else
                        {
                            // Every other row collapses, so at most one row shows its details
                            // after a tap.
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
