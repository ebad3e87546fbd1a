/*
 * Shows a list of receive orders bound to a view model from DependencyService and reacts to
 * gestures on each row. A double tap toggles the selection, highlights only that row in "Wheat",
 * and shows an action sheet whose options depend on the current user's group. Choosing "Chỉ đường"
 * opens the device map at the order's coordinates. A long press toggles that row's extra display
 * and resets every other row, so at most one row shows extras.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using sApp.ViewModels;
using sApp.Models;
using sApp.Favorite;
using Xamarin.Essentials;
using XLabs.Forms.Controls;

namespace sApp.Views

{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_PurchaseOrderListView : ContentPage
	{
		public JalmeBex_ReceiveOrderViewMode VmJalmeBex_PurchaseViewModel { get; set; }
		public JalmeBex_PurchaseOrderListView()
		{
			VmJalmeBex_PurchaseViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			BindingContext = VmJalmeBex_PurchaseViewModel;
		}
		private async void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
		{
			// The gesture's row gives its order through its BindingContext; any other kind of
			// context gives null.
			var item = ((GesturesContentView)sender).BindingContext as JalmeBex_T_ReceiveOrder;
			switch (e.GestureType)
			{
				case GestureType.DoubleTap:
					#region Select_Unselect_Row
					if (VmJalmeBex_PurchaseViewModel.SelectedItem != item)
					{
						VmJalmeBex_PurchaseViewModel.SelectedItem = item;
						// All with a lambda that always returns true acts as a loop that resets
						// every row to White.
						VmJalmeBex_PurchaseViewModel.Items.All(c =>
						{
							c.ChosenColor = "White";
							return true;
						});
						VmJalmeBex_PurchaseViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
					}
					else
					{
						VmJalmeBex_PurchaseViewModel.SelectedItem = null;
						// Tapping the selected row again clears the selection, unless that row
						// shows its extra content, in which case it stays selected.
						if (item.IsDisplayExtra == true) VmJalmeBex_PurchaseViewModel.SelectedItem = item;
					}
					#endregion
					#region Display options(nếu là nhân viên bán hàng(đi giao hàng) thì hiển thị Chỉ đường, bắt đầu, hoàn thành giao hàng, nếu là nhân viên gọi món mới hiển thị tiếp các option khác)
					try
					{
						string action = string.Empty;
						if (JalmeBexAppUserInfo.CurUser.UserGroup.Equals("Nhân viên đặt món"))
						{
							action = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, new[] { "Chuyển bàn", "Gộp bàn", "Tách bàn", "Thanh toán" });
						}
						else
						{
							action = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, new[] { "Chỉ đường", "Bắt đầu giao hàng", "Hoàn thành giao hàng" });
						}

						// Closing the sheet without choosing an option gives null, so nothing
						// runs.
						if (action != null)
						{
							if (action.Contains("Chỉ đường"))
							{
								var location = new Location(double.Parse(item.Latitude), double.Parse(item.Longtitude));
								var options = new MapLaunchOptions { Name = item.CustomerName, NavigationMode = NavigationMode.None };
								await Xamarin.Essentials.Map.OpenAsync(location, options);
							}
						}

					}
					catch (Exception ex)
					{

					} 
					#endregion
					break;
				case GestureType.LongPress:
					VmJalmeBex_PurchaseViewModel.SelectedItem = item;
					// This uses the same always-true All loop. With three rows, long-pressing the
					// second flips its extras and color, while rows one and three turn White with
					// their extras hidden.
					VmJalmeBex_PurchaseViewModel.Items.All(c =>
					{
						if (c.Id == item.Id)
						{
							c.IsDisplayExtra = !c.IsDisplayExtra;
							if (c.IsDisplayExtra.Value)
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
							c.ChosenColor = "White";
							c.IsDisplayExtra = false;
						}
						return true;
					});
					break;
				default:
					break;
			}
		}

	}
}
