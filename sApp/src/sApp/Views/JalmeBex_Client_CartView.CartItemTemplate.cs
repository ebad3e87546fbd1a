/*
 * Builds, in code, the visual tree for one cart row and returns it as a gesture-capturing view.
 * The row is a card showing the item's image, name, model, quantity, caption and note. Below the
 * card sits a row of delete, decrease, quantity and increase controls, shown or hidden by binding,
 * and a thin separator follows. Data bindings resolve against each row's item. Button commands
 * resolve against the BindingContext of the page element named "ItemsListView" and receive the
 * row's item as their parameter. `root` must be assigned before `LoadDataTemplate` runs, since
 * both the gesture handler and resource lookup go through it.
 */
using FFImageLoading.Forms;
using sApp.Favorite;
using Xamarin.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	public partial class JalmeBex_Client_CartView : ContentPage
	{
		private sealed partial class CartItemTemplate
		{
			/// <summary>
			/// Owning page, used for its resources, its element lookup and its gesture handler;
			/// null here makes `LoadDataTemplate` fail on its first use.
			/// </summary>
			internal JalmeBex_Client_CartView root;
			/// <summary>
			/// Each call creates a fresh, independent tree, so every row gets its own controls and
			/// its own subscription to the page's gesture handler.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				// Single tap, long press and double tap are each registered as a separate
				// interest, and the page handler receives all three from every row.
				var singleTapInterest = new GestureInterest ();
				singleTapInterest.SetValue (GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.SingleTap);
				var longPressInterest = new GestureInterest ();
				longPressInterest.SetValue (GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.LongPress);
				var doubleTapInterest = new GestureInterest ();
				doubleTapInterest.SetValue (GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.DoubleTap);

				var gestures = new GestureCollection ();
				gestures.Add (singleTapInterest);
				gestures.Add (longPressInterest);
				gestures.Add (doubleTapInterest);

				var gestureView = new GesturesContentView ();
				gestureView.SetValue (GesturesContentView.ExcludeChildrenProperty, false);
				// Every row subscribes the same page method, so that handler must tell rows apart
				// by the event it gets rather than by any per-row state.
				gestureView.GestureRecognized += root.GesturesContentView_GestureRecognized;
				gestureView.SetValue (Gestures.InterestsProperty, gestures);

				var orderItem = new StackLayout {
					StyleId = "OrderItem",
					Margin = new Thickness (3)
				};

				var outerGrid = new Grid {
					HorizontalOptions = LayoutOptions.EndAndExpand
				};
				// Row 0 takes the remaining height for the card, and row 1 sizes to the optional
				// control strip beneath it.
				outerGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
				outerGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

				var frame = new Frame {
					Style = (Style)FindResource ("FrameCardViewStyleNoColorNoMargin")
				};
				Grid.SetRow (frame, 0);
				frame.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("ChosenColor"));

				var frameGrid = new Grid ();
				frameGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				frameGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

				var itemStack = new StackLayout {
					StyleId = "frmItem",
					Style = (Style)FindResource ("CardViewStackLayoutStyle")
				};
				Grid.SetColumn (itemStack, 1);

				var image = new CachedImage {
					LoadingPlaceholder = ImageSource.FromFile ("nopicture.png"),
					DownsampleToViewSize = true,
					Aspect = Aspect.AspectFill
				};
				image.SetBinding (CachedImage.SourceProperty, new Binding ("ImageURI"));
				// Width and height are both bound to the text column's height, so the image stays
				// square and grows with the number of text lines beside it.
				image.SetBinding (VisualElement.HeightRequestProperty, new Binding ("Height", source: itemStack));
				image.SetBinding (VisualElement.WidthRequestProperty, new Binding ("Height", source: itemStack));
				frameGrid.Children.Add (image);

				// The hidden label still carries the item's Id inside the row's tree without
				// showing it.
				var idLabel = new Label {
					Style = (Style)FindResource ("MediumLabelStyle"),
					IsVisible = false
				};
				idLabel.SetBinding (Label.TextProperty, new Binding ("Id"));
				itemStack.Children.Add (idLabel);

				var nameGrid = new Grid ();
				nameGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				nameGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				var nameLabel = new Label {
					Style = (Style)FindResource ("MediumBlackLabelStyle")
				};
				Grid.SetColumn (nameLabel, 1);
				nameLabel.SetBinding (Label.TextProperty, new Binding ("Name"));
				nameGrid.Children.Add (nameLabel);
				itemStack.Children.Add (nameGrid);

				var modelGrid = new Grid ();
				modelGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				modelGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				var modelLabel = new Label {
					Style = (Style)FindResource ("MediumGrayLabelStyle")
				};
				Grid.SetColumn (modelLabel, 1);
				modelLabel.SetBinding (Label.TextProperty, new Binding ("ProductModelName"));
				modelGrid.Children.Add (modelLabel);
				itemStack.Children.Add (modelGrid);

				var quantityGrid = new Grid ();
				quantityGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				quantityGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				var quantityLabel = new Label {
					Style = (Style)FindResource ("MediumGrayLabelStyle")
				};
				Grid.SetColumn (quantityLabel, 1);
				quantityLabel.SetBinding (Label.TextProperty, new Binding ("QuantityEx"));
				quantityGrid.Children.Add (quantityLabel);
				itemStack.Children.Add (quantityGrid);

				// The caption and note share one label as spans, with a single-space span between
				// them, so they flow as one line of text.
				var captionLabel = new Label {
					Style = (Style)FindResource ("MediumLabelStyle"),
					Margin = new Thickness (3, 0, 0, 0)
				};
				var captionSpan = new Span {
					Style = (Style)FindResource ("IconLabel14"),
					TextColor = (Color)FindResource ("GrayColor")
				};
				captionSpan.SetBinding (Span.TextProperty, new Binding ("ChosenCaption"));
				var spaceSpan = new Span {
					Text = " "
				};
				var noteSpan = new Span {
					TextColor = (Color)FindResource ("GrayColor")
				};
				noteSpan.SetBinding (Span.TextProperty, new Binding ("Note"));
				var formatted = new FormattedString ();
				formatted.Spans.Add (captionSpan);
				formatted.Spans.Add (spaceSpan);
				formatted.Spans.Add (noteSpan);
				captionLabel.FormattedText = formatted;
				itemStack.Children.Add (captionLabel);

				frameGrid.Children.Add (itemStack);
				frame.Content = frameGrid;
				outerGrid.Children.Add (frame);

				var extraGrid = new Grid ();
				Grid.SetRow (extraGrid, 1);
				// Because row 1 is Auto-sized, hiding this grid when `IsDisplayExtra` is false
				// lets the row shrink to just the card.
				extraGrid.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsDisplayExtra"));

				var buttonGrid = new Grid ();
				// Five columns: Auto columns 0, 2 and 4 hold the buttons, and Auto column 3 holds
				// the entry. Star column 1 pushes delete to the left edge, away from the quantity
				// controls.
				buttonGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				buttonGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				buttonGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				buttonGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				buttonGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

				// The command bindings below use this element's BindingContext, so the commands
				// come from the page-level model rather than from the row's item.
				object itemsListView = root.FindByName<object> ("ItemsListView");

				var deleteButton = new Button {
					Style = (Style)FindResource ("IconButtonPrimary19")
				};
				Grid.SetColumn (deleteButton, 0);
				// The "." path binds the button text to the icon value itself, so the glyph is
				// fixed rather than taken from the item.
				deleteButton.SetBinding (Button.TextProperty, new Binding (".", source: IconFont.Delete));
				deleteButton.TextColor = Color.Red;
				deleteButton.SetBinding (Button.CommandProperty, new Binding ("BindingContext.DeleteItemCommand", source: itemsListView));
				// The parameter is `orderItem`'s BindingContext, the cart item that the row's
				// context passes down to it, so the command knows which item to act on.
				deleteButton.SetBinding (Button.CommandParameterProperty, new Binding ("BindingContext", source: orderItem));
				buttonGrid.Children.Add (deleteButton);

				var decreaseButton = new Button {
					Style = (Style)FindResource ("IconButtonPrimary19")
				};
				Grid.SetColumn (decreaseButton, 2);
				decreaseButton.SetBinding (Button.TextProperty, new Binding (".", source: IconFont.MinusBox));
				decreaseButton.SetBinding (Button.CommandProperty, new Binding ("BindingContext.DecreaseCommand", source: itemsListView));
				decreaseButton.SetBinding (Button.CommandParameterProperty, new Binding ("BindingContext", source: orderItem));
				buttonGrid.Children.Add (decreaseButton);

				var quantityEntry = new Entry {
					Style = (Style)FindResource ("MediumEntryStyle"),
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					Keyboard = Keyboard.Telephone
				};
				Grid.SetColumn (quantityEntry, 3);
				// Shares `QuantityEx` with the label above. `Entry.Text` binds two-way by default,
				// so typed text is written back to the item when that property is settable.
				quantityEntry.SetBinding (Entry.TextProperty, new Binding ("QuantityEx"));
				buttonGrid.Children.Add (quantityEntry);

				var increaseButton = new Button {
					Style = (Style)FindResource ("IconButtonPrimary19")
				};
				Grid.SetColumn (increaseButton, 4);
				increaseButton.SetBinding (Button.TextProperty, new Binding (".", source: IconFont.PlusBox));
				increaseButton.SetBinding (Button.CommandProperty, new Binding ("BindingContext.IncreaseCommand", source: itemsListView));
				increaseButton.SetBinding (Button.CommandParameterProperty, new Binding ("BindingContext", source: orderItem));
				buttonGrid.Children.Add (increaseButton);

				extraGrid.Children.Add (buttonGrid);
				outerGrid.Children.Add (extraGrid);
				orderItem.Children.Add (outerGrid);

				var separator = new BoxView {
					HeightRequest = 1d,
					BackgroundColor = Color.LightGray,
					Margin = new Thickness (3, 3, 0, 0)
				};
				orderItem.Children.Add (separator);

				// Putting the whole row inside the gesture view lets taps anywhere in the row
				// reach the page handler.
				gestureView.Content = orderItem;
				return gestureView;
			}

			/// <summary>
			/// Looks up a resource key in the page's own dictionary first, so page-level entries
			/// override application-wide ones with the same key. Any other key is read from the
			/// application dictionary, and a key missing from both is not handled here. Callers
			/// cast the result directly, so a value of the wrong type fails at that cast.
			/// </summary>
			private object FindResource (string key)
			{
				object value;
				if (root.Resources != null && root.Resources.TryGetValue (key, out value))
					return value;
				return Application.Current.Resources [key];
			}
		}
	}
}
