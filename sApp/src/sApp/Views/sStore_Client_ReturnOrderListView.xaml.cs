/*
 * A page that lists return orders and reacts to gestures on each row. It takes its view model from
 * DependencyService and binds the page to it. A tap on a row opens or closes that row's extra
 * details and highlights it. A long press selects and highlights the row, then shows an action
 * sheet whose options depend on the current user's group. The chosen action either opens a map at
 * the customer's coordinates or pushes a delivery message.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Models;
using sApp.Azures;
using sApp.ViewModels;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class sStore_Client_ReturnOrderListView : ContentPage
	{
		public sStore_Client_ReturnOrderViewModel VmsStore_Client_ReturnOrderViewModel
		{
            get; set;
		}

		public sStore_Client_ReturnOrderListView()
		{
			// The view model is fetched before InitializeComponent and set as BindingContext
			// afterwards, so the XAML bindings resolve against it.
			VmsStore_Client_ReturnOrderViewModel = DependencyService.Get<sStore_Client_ReturnOrderViewModel>();
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
            BindingContext = VmsStore_Client_ReturnOrderViewModel;
		}

		private async void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
		{

			// Each row's BindingContext is its sStore_T_ReturnOrder, so the sender tells which
			// order was pressed.
			var item = (sStore_T_ReturnOrder)((XLabs.Forms.Controls.GesturesContentView)sender).BindingContext;
			switch (e.GestureType)
			{
				case XLabs.Forms.Controls.GestureType.LongPress:
					// A long press on a new item makes it the only Azure row. A long press on the
					// selected item clears the selection, unless that item's extra details are
					// open.
					if (VmsStore_Client_ReturnOrderViewModel.SelectedItem != item)
					{
						VmsStore_Client_ReturnOrderViewModel.SelectedItem = item;
						// All serves as a loop here: the lambda always returns true, so every item
						// is visited.
						VmsStore_Client_ReturnOrderViewModel.Items.All(c =>
						{
							c.ChosenColor = "White";
							return true;
						});
						VmsStore_Client_ReturnOrderViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Azure";
					}
					else
					{
						VmsStore_Client_ReturnOrderViewModel.SelectedItem = null;
						if (item.IsDisplayExtra == true)
						{
							VmsStore_Client_ReturnOrderViewModel.SelectedItem = item;

						}
					}

					try
					{
						String action = String.Empty;
						// Users in the "Nhân viên đặt món" group get table options, and everyone
						// else gets delivery options. An answer matching none of the three
						// delivery branches, such as "Đóng", does nothing.
						if(Favorite.sShopAppUserInfo.CurUser.UserGroup.Equals("Nhân viên đặt món"))
                        {
							action = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Chuyển bàn", "Gộp bàn", "Tách bàn", "Thanh toán");

						}
						else
                        {
							action = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Chỉ đường", "Bắt đầu giao hàng", "Hoàn thành giao hàng");
						}

						

						if(action != null)
                        {
							if(action.Contains("Chỉ đường"))
                            {
								// Parse failures on the stored coordinate strings end in the empty
								// catch below.
								var location = new Xamarin.Essentials.Location(double.Parse(item.Latitude), double.Parse(item.Longtitude));
								var options = new Xamarin.Essentials.MapLaunchOptions { Name = item.CustomerName, NavigationMode = Xamarin.Essentials.NavigationMode.None };
								await Xamarin.Essentials.Map.OpenAsync(location, options);
							}
							else if(action.Contains("Bắt đầu giao hàng"))
                            {
								sShop_PushMessageDataStore ds = new sShop_PushMessageDataStore();
								await ds.PushMessageAsync("sShopAgent", "Đơn hàng " + item.OrderNo + " đang được giao đến " + item.CustomerName);						
							}
							else if(action.Contains("Hoàn thành giao hàng"))
                            {
								sShop_PushMessageDataStore ds = new sShop_PushMessageDataStore();
								// Unlike the start message, this one is prefixed with "Sync$".
								await ds.PushMessageAsync("sShopAgent", "Sync$Đơn hàng " + item.OrderNo + " đã được giao đến " + item.CustomerName);
							}
						}
					}

					catch (Exception)
					{

					}
					break;

				case XLabs.Forms.Controls.GestureType.Tap:
					VmsStore_Client_ReturnOrderViewModel.SelectedItem = item;
					// The tapped item's IsDisplayExtra flips, and its colour follows it: Azure
					// when open, White when closed. Every other item is closed and set to White,
					// so at most one row stays expanded.
					VmsStore_Client_ReturnOrderViewModel.Items.All(c =>
					{
						if (c.Id == item.Id)
						{
							c.IsDisplayExtra = !c.IsDisplayExtra;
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
