using Newtonsoft.Json;
using sApp.Model;
using sApp.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ProductStockView : ContentPage
	{
		JalmeBex_ProductStockViewModel viewModel = null;

		public JalmeBex_ProductStockView()
		{
			InitializeComponent();

			if (_QrcCode == false)
			{
				_QrcCode = true;
			}

			SearchBox.QueryIconSource = Application.Current.Resources["QueryIconOrange"] as FontImageSource;
			SearchBox.ClearIconSource = Application.Current.Resources["ClearIconOrange"] as FontImageSource;

			// Every toggle of the switch, either way, reloads the list. Before viewModel is set
			// the null-conditional call skips the reload.
			OutOfStockProductSwitch.Toggled += (oi, eo) =>
			{
				viewModel?.InitdataAsync();
			};


		}

		public async static void RefreshKPIVisibilityAsync()
		{
			try
			{ }
			catch (Exception ex)
			{ }
		}

		protected override async void OnAppearing()
		{
			try
			{
				// Any exception from hiding the keyboard is only written to debug output, so the
				// page still appears.
				HideKeyboard();
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex.Message);
			}
		}

		async void TagLendListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
		}

		#region StockItemTemplate
		/// <summary>
		/// Each read builds a new DataTemplate, so every assignment gets its own template and each
		/// cell gets its own view tree from LoadStockItemTemplate.
		/// </summary>
		DataTemplate StockItemTemplate => new DataTemplate(LoadStockItemTemplate);

		/// <summary>
		/// Page resources take precedence over application resources. When a key is in neither, the
		/// indexer on Application.Current.Resources throws KeyNotFoundException.
		/// </summary>
		object GetResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out object value))
			{
				return value;
			}
			return Application.Current.Resources[key];
		}

		Grid CreateInfoRow(string title, string path)
		{
			Grid grid = new Grid { Margin = new Thickness(3) };
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var lb_title = new Label
			{
				Text = title,
				Style = (Style)GetResource("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.End
			};

			var lb_value = new Label
			{
				Style = (Style)GetResource("MediumBlackLabelStyle"),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalOptions = LayoutOptions.End
			};
			lb_value.SetBinding(Label.TextProperty, path);

			grid.Children.Add(lb_title, 0, 0);
			grid.Children.Add(lb_value, 1, 0);

			return grid;
		}

		Frame CreateActionFrame(int row, string commandPath, View orderItem, string icon, Color? iconColor, string text)
		{
			var frame = new Frame
			{
				Style = (Style)GetResource("FrameCardViewStyleNoColor"),
				Margin = new Thickness(3)
			};
			Grid.SetRow(frame, row);

			var tapGestureRecognizer = new TapGestureRecognizer();
			// Resolves the command against the list view's BindingContext, the page view model,
			// not the item's, so every row shares one EditCommand and DeleteCommand.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: SaleListView));
			if (orderItem != null)
			{
				// Passes the tapped row's item as the command parameter. When orderItem is null no
				// parameter is bound, so the delete action reaches its command with a null
				// parameter.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
			}
			frame.GestureRecognizers.Add(tapGestureRecognizer);

			var lb_icon = new Label
			{
				Style = (Style)GetResource("IconLabel14"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			if (iconColor.HasValue)
			{
				lb_icon.TextColor = iconColor.Value;
			}
			// The icon string is bound with path "." to itself as source, so the label shows the
			// glyph text passed in.
			lb_icon.SetBinding(Label.TextProperty, new Binding(".", source: icon));

			var lb_text = new Label
			{
				Text = text,
				Style = (Style)GetResource("MediumGrayLabelStyle"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center
			};

			var actionLayout = new StackLayout
			{
				Style = (Style)GetResource("CardViewStackLayoutStyle"),
				Orientation = StackOrientation.Horizontal
			};
			actionLayout.Children.Add(lb_icon);
			actionLayout.Children.Add(lb_text);

			var outerLayout = new StackLayout();
			outerLayout.Children.Add(actionLayout);

			frame.Content = outerLayout;

			return frame;
		}

		object LoadStockItemTemplate()
		{
			var gesturesView = new GesturesContentView();
			// ExcludeChildren false lets gestures on child views reach the handler as well, so
			// taps inside the card still raise GestureRecognized.
			gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
			gesturesView.GestureRecognized += TagLendListView_GestureRecognized;

			var singleTap = new GestureInterest();
			singleTap.SetValue(GestureInterest.GestureTypeProperty, GestureType.SingleTap);
			var longPress = new GestureInterest();
			longPress.SetValue(GestureInterest.GestureTypeProperty, GestureType.LongPress);
			var doubleTap = new GestureInterest();
			doubleTap.SetValue(GestureInterest.GestureTypeProperty, GestureType.DoubleTap);

			// Single tap, long press and double tap are all sent to
			// TagLendListView_GestureRecognized. That one handler has to tell them apart by
			// gesture type.
			var interests = new GestureCollection();
			interests.Add(singleTap);
			interests.Add(longPress);
			interests.Add(doubleTap);
			gesturesView.SetValue(Gestures.InterestsProperty, interests);

			var orderItem = new StackLayout();

			Grid itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var cardFrame = new Frame
			{
				Style = (Style)GetResource("FrameCardViewStyleNoColor")
			};
			Grid.SetRow(cardFrame, 0);
			cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

			var cardLayout = new StackLayout
			{
				Style = (Style)GetResource("CardViewStackLayoutStyle")
			};

			// This label is hidden and holds the item Id in the view tree. It is never shown.
			var lb_id = new Label
			{
				Style = (Style)GetResource("MediumLabelStyle"),
				IsVisible = false
			};
			lb_id.SetBinding(Label.TextProperty, "Id");

			cardLayout.Children.Add(lb_id);
			cardLayout.Children.Add(CreateInfoRow("Mã thẻ / QR", "Tag"));
			cardLayout.Children.Add(CreateInfoRow("Nhóm sản phẩm", "ProductKindName"));
			cardLayout.Children.Add(CreateInfoRow("Sản phẩm", "ProductName"));
			cardLayout.Children.Add(CreateInfoRow("Ngày gán nhãn", "TagAsignDateEx"));
			cardLayout.Children.Add(CreateInfoRow("Người gán nhãn", "TagAsignPersonName"));
			cardLayout.Children.Add(CreateInfoRow("Ngày lắp đặt", "SaleDateEx"));
			cardLayout.Children.Add(CreateInfoRow("Người lắp đặt", "ProductSetupPersonName"));
			cardLayout.Children.Add(CreateInfoRow("Nhà sản xuất", "ManufactureName"));
			cardLayout.Children.Add(CreateInfoRow("Khách hàng", "CustomerName"));

			var cardOuterLayout = new StackLayout();
			cardOuterLayout.Children.Add(cardLayout);
			cardFrame.Content = cardOuterLayout;

			itemGrid.Children.Add(cardFrame);

			Grid actionGrid = new Grid { BackgroundColor = Color.Transparent };
			Grid.SetRow(actionGrid, 1);
			actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			// Edit and delete show only while the item's IsDisplayExtra is true. Hiding the grid
			// takes away its Auto-height row.
			actionGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

			// Edit goes in row 1 and delete in row 2, so row 0 of the action grid stays empty. The
			// grid has three auto rows, so changing the row indexes shifts where the actions
			// appear.
			actionGrid.Children.Add(CreateActionFrame(1, "BindingContext.EditCommand", orderItem, sApp.Favorite.IconFont.Pen, null, "Chỉnh sửa"));
			actionGrid.Children.Add(CreateActionFrame(2, "BindingContext.DeleteCommand", null, sApp.Favorite.IconFont.Delete, Color.Red, "Xóa"));

			itemGrid.Children.Add(actionGrid);

			orderItem.Children.Add(itemGrid);
			// This is a one-pixel separator under each item, inset 9 units from the left.
			orderItem.Children.Add(new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray, Margin = new Thickness(9, 0, 0, 0) });

			gesturesView.Content = orderItem;

			return gesturesView;
		}
		#endregion StockItemTemplate

		#region PrintOptionChecking
		ObservableCollection<Printer> Printer = new ObservableCollection<Printer>();
		#endregion PrintOptionChecking

		async void PrintButton_Clicked(System.Object sender, System.EventArgs e)
		{
		}


		private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// With an empty printer list, taps do nothing.
			if (Printer.Count > 0)
			{
				Frame selectedFrame = (Frame)sender;

				// index
				int index = int.Parse((String)((Frame)sender).BindingContext);

				var fragment = Printer[index];

				// Printers with a null or empty Name are skipped without any message.
				if (!string.IsNullOrEmpty(fragment.Name))
				{
					string url = "http://print.example/sku/skuprint.php?s=" + unique_ID;

					PrintView printView = new PrintView(url, fragment.Name, _Server);
					await Navigation.PushModalAsync(printView);
				}
			}
		}

		


		async void ExitPrinterView_Clicked(System.Object sender, System.EventArgs e)
		{
			// This closes the topmost modal page, so it expects a modal to be on the stack.
			await Navigation.PopModalAsync();
		}

	}
}
