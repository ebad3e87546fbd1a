/*
 * Shows a list of return orders bound to a view model resolved through DependencyService, and
 * handles double-tap and long-press gestures on each row. Both gestures change the shared
 * selection and rewrite ChosenColor or IsDisplayExtra across the whole Items collection.
 * Double-tap then opens an action sheet whose choices depend on the current user's group.
 * Long-press expands or collapses one row's extra details.
 */
namespace sApp.Views
{
	using System;
	using System.Linq;
	using Newtonsoft.Json;
	using sApp.Favorite;
	using sApp.Models;
	using sApp.ViewModels;
	using Xamarin.Essentials;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using XLabs.Forms.Behaviors;
	using XLabs.Forms.Controls;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ReturnOrderListView : ContentPage
	{
		public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get;set;}

		public JalmeBex_ReturnOrderListView()
		{
			// The view model is fetched before InitializeComponent, so it already exists when it
			// becomes the binding context.
			this.VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			this.BindingContext = VmJalmeBex_ReturnViewModel;
		}

		async void GesturesContentView_GestureRecognized(object sender, GestureResult e)
		{
			var gestureContentView = (GesturesContentView)sender;
			var item = (JalmeBex_T_ReturnOrder)gestureContentView.BindingContext;

			switch (e.GestureType)
			{
				case GestureType.DoubleTap:
				{
					if (VmJalmeBex_ReturnViewModel.SelectedItem != item)
					{
						VmJalmeBex_ReturnViewModel.SelectedItem = item;
						// All is used only for its side effect; the lambda returns true so that
						// every item is visited and reset to white.
						VmJalmeBex_ReturnViewModel.Items.All(c =>
						{
							c.ChosenColor = "White";
							return true;
						});
						VmJalmeBex_ReturnViewModel.Items.Where(x => x.Id == item.Id).FirstOrDefault().ChosenColor = "Wheat";
					}
					else
					{
						// Double-tapping the already selected row clears the selection, unless its
						// extra details are open, in which case it stays selected.
						VmJalmeBex_ReturnViewModel.SelectedItem = null;
						if (item.IsDisplayExtra == true)
						{
							VmJalmeBex_ReturnViewModel.SelectedItem = item;
						}
					}

					try
					{
						var action = string.Empty;

						// The group string only decides which option set is shown; of all the
						// options, only the one containing "Chỉ đường" has handling here.
						if (JalmeBexAppUserInfo.CurUser.UserGroup.Equals("Nhân viên đặt món"))
						{
							action = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Chuyển bàn", "Gộp bàn", "Tách bàn", "Thanh toán");
						}
						else
						{
							action = await DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Chỉ đường", "Bắt đầu giao hàng", "Hoàn thành giao hàng");
						}

						if (action != null)
						{
							if (action.Contains("Chỉ đường"))
							{
								// Latitude and Longtitude are strings parsed with double.Parse;
								// any exception from parsing or opening the map falls into the
								// empty catch and is ignored.
								var location = new Location(double.Parse(item.Latitude), double.Parse(item.Longtitude));
								var options = new MapLaunchOptions { Name = item.CustomerName, NavigationMode = NavigationMode.None };
								await Map.OpenAsync(location, options);
							}
						}
					}
					catch (Exception)
					{
					}
				}
				break;
				case GestureType.LongPress:
				{
					VmJalmeBex_ReturnViewModel.SelectedItem = item;
					// Only the pressed row's IsDisplayExtra is flipped; every other row is
					// collapsed and set to white, so at most one row stays expanded.
					VmJalmeBex_ReturnViewModel.Items.All(c =>
					{
						if (c.Id == item.Id)
						{
							c.IsDisplayExtra = !c.IsDisplayExtra;
							if (c.IsDisplayExtra.Value)
								c.ChosenColor = "Wheat";
							else
								c.ChosenColor = "White";
						}
						else
						{
							c.ChosenColor = "White";
							c.IsDisplayExtra = false;
						}
						return true;
					});
				}
				break;
			}
		}
	}
}
