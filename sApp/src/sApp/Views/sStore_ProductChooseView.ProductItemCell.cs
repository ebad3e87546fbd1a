/*
 * Builds in code the list cell for a product chooser page. Each cell wraps a two-row grid in a
 * gesture view that sends single taps, long presses and double taps to
 * GesturesContentView_GestureRecognized. Row 0 is a card with an image and caption/value rows
 * bound to the item's fields. Row 1 holds delete, decrease and increase buttons around a quantity
 * entry, and is shown only when IsDisplayExtra is true. Styles come from GetStyle, which checks
 * page resources before application resources.
 */
using XLabs.Forms.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using sApp.Favorite;
using System.Timers;

namespace sApp.Views
{
	public partial class sStore_ProductChooseView : ContentPage
	{
		private ViewCell CreateProductItemCell()
		{
			var cell = new ViewCell();

			var gesturesView = new XLabs.Forms.Controls.GesturesContentView();
			gesturesView.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
			gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;

			var interests = new GestureCollection();
			var singleTap = new GestureInterest();
			singleTap.SetValue(GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.SingleTap);
			interests.Add(singleTap);
			var longPress = new GestureInterest();
			longPress.SetValue(GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.LongPress);
			interests.Add(longPress);
			var doubleTap = new GestureInterest();
			doubleTap.SetValue(GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.DoubleTap);
			interests.Add(doubleTap);
			// The three interests are attached together, so the same handler receives all three
			// gesture types and must tell them apart itself.
			gesturesView.SetValue(Gestures.InterestsProperty, interests);

			var orderItem = new Grid
			{
				StyleId = "OrderItem",
				Padding = new Thickness(3),
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			// The star row lets the card take the remaining height, while the auto row gives the
			// controls only the height they need.
			orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Product card
			var card = new Frame
			{
				Style = GetStyle("FrameCardViewStyle")
			};
			Grid.SetRow(card, 0);
			// The card's background follows the item's ChosenColor, so changing that value on the
			// item recolours the card without touching the view.
			card.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

			var cardGrid = new Grid();
			cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var frmItem = new StackLayout
			{
				StyleId = "frmItem",
				Style = GetStyle("itemsCardViewStackLayoutStyle")
			};
			Grid.SetColumn(frmItem, 1);

			var image = new FFImageLoading.Forms.CachedImage
			{
				DownsampleWidth = 320d,
				Aspect = Aspect.AspectFill
			};
			image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageURI");
			// Width and height are both bound to the text stack's Height, so the image stays
			// square with a side equal to the text column's height. It stays in the auto column 0
			// because no column is set on it.
			image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
			image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
			cardGrid.Children.Add(image);

			var idLabel = new Label
			{
				Style = GetStyle("SmallLabelStyle"),
				IsVisible = false
			};
			idLabel.SetBinding(Label.TextProperty, "Id");
			frmItem.Children.Add(idLabel);

			frmItem.Children.Add(CreateCaptionRow("Tên SP", "Name"));
			frmItem.Children.Add(CreateCaptionRow("Giá bán", "PriceOutEx"));
			frmItem.Children.Add(CreateCaptionRow("Đơn vị", "Unit"));
			frmItem.Children.Add(CreateCaptionRow("Nhóm SP", "ProductGroup"));

			var chosenLabel = new Label
			{
				Style = GetStyle("InConFontLabel"),
				VerticalOptions = LayoutOptions.EndAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetRow(chosenLabel, 3);
			chosenLabel.SetBinding(Label.TextProperty, "ChosenCaption");
			frmItem.Children.Add(chosenLabel);

			cardGrid.Children.Add(frmItem);
			card.Content = cardGrid;
			orderItem.Children.Add(card);

			// Quantity controls
			var extraGrid = new Grid();
			Grid.SetRow(extraGrid, 1);
			extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

			var controlsGrid = new Grid();
			// A star weight of 0 gives column 0 no share of the leftover width, so the two Star
			// columns 1 and 3 split it evenly. For example, 300 units left after the auto button
			// columns gives 150 to the empty spacer column 1 and 150 to the entry in column 3.
			controlsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Star) });
			controlsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			controlsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			controlsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			controlsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			// The cell's grid is passed in so the button can send that cell's item as its command
			// parameter.
			var deleteButton = CreateItemButton(IconFont.Delete, "BindingContext.DeleteItemCommand", orderItem);
			deleteButton.TextColor = Color.Red;
			Grid.SetColumn(deleteButton, 0);
			controlsGrid.Children.Add(deleteButton);

			var decreaseButton = CreateItemButton(IconFont.MinusBox, "BindingContext.DecreaseCommand", orderItem);
			Grid.SetColumn(decreaseButton, 2);
			controlsGrid.Children.Add(decreaseButton);

			var quantityEntry = new Entry
			{
				Style = GetStyle("SmallEntryStyle"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				Keyboard = Keyboard.Default
			};
			Grid.SetColumn(quantityEntry, 3);
			// Entry.Text binds two-way by default, so typed text is written back to QuantityEx on
			// the item.
			quantityEntry.SetBinding(Entry.TextProperty, "QuantityEx");
			controlsGrid.Children.Add(quantityEntry);

			var increaseButton = CreateItemButton(IconFont.PlusBox, "BindingContext.IncreaseCommand", orderItem);
			Grid.SetColumn(increaseButton, 4);
			controlsGrid.Children.Add(increaseButton);

			extraGrid.Children.Add(controlsGrid);
			orderItem.Children.Add(extraGrid);

			gesturesView.Content = orderItem;
			cell.View = gesturesView;
			return cell;
		}

		/// <summary>
		/// Returns one line of a card: a fixed caption in the auto column on the left, and a value
		/// bound to valuePath aligned right in the star column. For example, ("Giá bán",
		/// "PriceOutEx") shows that caption beside the item's PriceOutEx text.
		/// </summary>
		private Grid CreateCaptionRow(string caption, string valuePath)
		{
			var row = new Grid();
			row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var captionLabel = new Label
			{
				Text = caption,
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.End
			};
			Grid.SetColumn(captionLabel, 0);
			row.Children.Add(captionLabel);

			var valueLabel = new Label
			{
				Style = GetStyle("SmallLabelStyle"),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalOptions = LayoutOptions.End
			};
			Grid.SetColumn(valueLabel, 1);
			valueLabel.SetBinding(Label.TextProperty, valuePath);
			row.Children.Add(valueLabel);

			return row;
		}

		/// <summary>
		/// The command is read through ItemsListView's BindingContext rather than the cell's, so
		/// every cell uses the list-level command. The parameter binds to the grid's current
		/// BindingContext, so a reused cell sends whichever item it shows now.
		/// </summary>
		private Button CreateItemButton(string icon, string commandPath, Grid orderItem)
		{
			var button = new Button
			{
				Text = icon,
				Style = GetStyle("IconButtonRed19")
			};
			button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: ItemsListView));
			button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
			return button;
		}

		/// <summary>
		/// Page resources win over application resources. If the key is missing from both, the
		/// application indexer throws. A value that is not a Style fails at the cast.
		/// </summary>
		private Style GetStyle(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return (Style)value;
			return (Style)Application.Current.Resources[key];
		}
	}
}
