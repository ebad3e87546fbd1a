/*
 * Builds a page whose list rows show an order card (customer, order time, total, status) with
 * three action buttons beneath it. The constructor sets the title from the session name,
 * broadcasts the header colour, and listens for menu messages that can clear the stored client
 * fields. CreateItemTemplate wraps LoadItemTemplate in a DataTemplate, so the list builds a fresh
 * view tree for each row. LoadItemTemplate assembles that tree from CreateInterest, CreateInfoRow
 * and CreateActionFrame. Every style is resolved through GetStyle.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class sShop_Client_SaleOrderCurrentView : ContentPage
	{
		public sShop_Client_SaleOrderCurrentView()
		{
			InitializeComponent();

			this.Title = "Kỳ " + MainPage._settings.SessionName;
			// Pushes the stored header colour to listeners on the HEADER_COLOR channel, with the
			// running App as sender.
			MessagingCenter.Send<App, String>((App)Xamarin.Forms.Application.Current, Helpers.Constants.HEADER_COLOR, Helpers.Settings.HeaderColor);
			// The handler is registered once per constructed page and stays attached to the App
			// sender.
			MessagingCenter.Subscribe<App, MenuItemPage.MenuData>((App)Xamarin.Forms.Application.Current, Helpers.Constants.LOADMENUITEM_DATA, (s, arg) =>
			{
				// A menu payload with _id 0 clears the four stored client fields to empty strings;
				// any other id leaves them as they are.
				if (arg._id == 0)
				{
					Helpers.Settings.ClientName = "";
					Helpers.Settings.ClientId = "";
					Helpers.Settings.ClientRowGuid = "";
					Helpers.Settings.ClientMobile = "";
				}
			});
		}

		private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
		{
            switch (e.GestureType)
            {
                // A tap anywhere on a row card clears the list selection, so the row does not stay
                // highlighted. TouchUp and TouchDown are registered but do nothing.
                case XLabs.Forms.Controls.GestureType.Tap:
					// The selection change is posted to the main thread because gesture callbacks
					// may arrive off it.
					Device.BeginInvokeOnMainThread(async () =>
					{
						ItemsListView.SelectedItem = null;
					});
                    break;
                case XLabs.Forms.Controls.GestureType.TouchUp:
                    break;
                case XLabs.Forms.Controls.GestureType.TouchDown:
                    break;
            }
        }

		private DataTemplate CreateItemTemplate()
		{
			// The factory runs once per realised row, so rows never share controls or event
			// handlers.
			return new DataTemplate(() => LoadItemTemplate());
		}

		private Xamarin.Forms.View LoadItemTemplate()
		{
			var gesturesView = new GesturesContentView();
			gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
			// Each row's gesture view is wired to this page's handler, so every row reports to the
			// same method.
			gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;

			var interests = new GestureCollection();
			interests.Add(CreateInterest(XLabs.Forms.Controls.GestureType.Tap));
			interests.Add(CreateInterest(XLabs.Forms.Controls.GestureType.TouchUp));
			interests.Add(CreateInterest(XLabs.Forms.Controls.GestureType.TouchDown));
			// Only the three listed gesture types reach GestureRecognized for this view.
			gesturesView.SetValue(Gestures.InterestsProperty, interests);

			var rootGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			// Row 0 (the card) takes the remaining height, and row 1 (the actions) is sized to its
			// content.
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var cardFrame = new Frame();
			Grid.SetRow(cardFrame, 0);
			cardFrame.Style = GetStyle("FrameCardViewStyle");
			// The card colour follows the item's ChosenColor, so a row can be tinted per item.
			cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

			var cardStack = new StackLayout();
			cardStack.Style = GetStyle("itemsCardViewStackLayoutStyle");

			var idLabel = new Label();
			idLabel.SetBinding(Label.TextProperty, "Id");
			idLabel.Style = GetStyle("SmallLabelStyle");
			// Id is bound but never shown; it keeps the item's Id in the visual tree without
			// taking space.
			idLabel.IsVisible = false;
			cardStack.Children.Add(idLabel);

			cardStack.Children.Add(CreateInfoRow("Khách hàng", "Customer"));
			cardStack.Children.Add(CreateInfoRow("Thời gian đặt hàng", "OrderDateEx"));
			cardStack.Children.Add(CreateInfoRow("Tổng tiền", "TotalAmountEx"));
			cardStack.Children.Add(CreateInfoRow("Trạng thái", "OrderStatus"));

			cardFrame.Content = cardStack;
			rootGrid.Children.Add(cardFrame);

			var actionGrid = new Grid();
			Grid.SetRow(actionGrid, 1);
			// The whole action strip appears only while the item's IsDisplayExtra is true.
			actionGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
			actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			// The first two actions share width equally, and the third (the cancel action) takes
			// only what it needs.
			actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			actionGrid.Children.Add(CreateActionFrame(0, Favorite.IconFont.EyeCheck, null, "Xem lại", "BindingContext.ViewCommand"));
			actionGrid.Children.Add(CreateActionFrame(1, Favorite.IconFont.Pen, Color.Chocolate, "Chỉnh sửa", "BindingContext.EditCommand"));
			actionGrid.Children.Add(CreateActionFrame(2, Favorite.IconFont.Delete, Color.Red, "Hủy", "BindingContext.DeleteCommand"));

			rootGrid.Children.Add(actionGrid);

			gesturesView.Content = rootGrid;
			return gesturesView;
		}

		private GestureInterest CreateInterest(XLabs.Forms.Controls.GestureType gestureType)
		{
			var interest = new GestureInterest();
			interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
			return interest;
		}

		private Grid CreateInfoRow(string caption, string valuePath)
		{
			var rowGrid = new Grid();
			rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var captionLabel = new Label
			{
				Text = caption,
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.End
			};
			Grid.SetColumn(captionLabel, 0);
			rowGrid.Children.Add(captionLabel);

			var valueLabel = new Label();
			Grid.SetColumn(valueLabel, 1);
			valueLabel.SetBinding(Label.TextProperty, valuePath);
			valueLabel.Style = GetStyle("SmallLabelStyle");
			valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
			valueLabel.HorizontalTextAlignment = TextAlignment.End;
			valueLabel.VerticalOptions = LayoutOptions.End;
			rowGrid.Children.Add(valueLabel);

			return rowGrid;
		}

		private Frame CreateActionFrame(int column, string icon, Color? iconColor, string text, string commandPath)
		{
			var actionFrame = new Frame();
			Grid.SetColumn(actionFrame, column);
			actionFrame.Style = GetStyle("FrameCardViewStyle");

			var tapRecognizer = new TapGestureRecognizer();
			// The command path starts from ItemsListView rather than the row, so BindingContext.X
			// resolves against the list's context, not the row item. Example: a tap on the
			// column-2 frame runs the list context's DeleteCommand.
			tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
			actionFrame.GestureRecognizers.Add(tapRecognizer);

			var actionStack = new StackLayout();
			actionStack.Style = GetStyle("itemsCardViewStackLayoutStyle");
			actionStack.Orientation = StackOrientation.Horizontal;

			var iconLabel = new Label();
			// Binding path "." to the icon string shows the glyph string itself; the label's own
			// binding context plays no part.
			iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
			iconLabel.Style = GetStyle("IconLabel");
			// With a null iconColor, the colour from the IconLabel style is kept.
			if (iconColor.HasValue)
			{
				iconLabel.TextColor = iconColor.Value;
			}
			iconLabel.HorizontalOptions = LayoutOptions.Center;
			iconLabel.VerticalOptions = LayoutOptions.Center;
			actionStack.Children.Add(iconLabel);

			var textLabel = new Label
			{
				Text = text,
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center
			};
			actionStack.Children.Add(textLabel);

			actionFrame.Content = actionStack;
			return actionFrame;
		}

		private Style GetStyle(string key)
		{
			object value;
			// Page-level resources take priority over application resources with the same key.
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return (Style)value;
			}
			// If neither dictionary holds the key, the indexer throws. If the value is not a
			// Style, the cast throws.
			return (Style)Xamarin.Forms.Application.Current.Resources[key];
		}
	}
}
