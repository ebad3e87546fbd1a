/*
 * Builds the visual tree for one row of the order item list: a cell whose root grid holds a
 * tappable card (image plus caption/value rows) and, below it, a strip of delete, decrease,
 * quantity and increase controls. LoadDataTemplate assembles the tree, calling CreateDetailRow for
 * each caption/value pair, CreateIconButton for each command button and FindStyle for every style
 * lookup. Displayed values come from bindings against the row item, while the button commands come
 * from the list view's own binding context. The root field must be set before LoadDataTemplate
 * runs, because the gesture handler, the list view lookup and the page resources all go through
 * it.
 */
using Xamarin.Forms;

namespace sApp.Views {
	public partial class sShop_Client_SaleOrderAddView : ContentPage {
		private sealed partial class OrderItemTemplateLoader {
			/// <summary>
			/// Dereferenced without a null check in LoadDataTemplate and FindStyle, so it must be
			/// assigned before the first call.
			/// </summary>
			internal sShop_Client_SaleOrderAddView root;
			/// <summary>
			/// Every call builds a new cell with its own controls and name scope, so list rows
			/// share no view instances.
			/// </summary>
			internal object LoadDataTemplate() {
				ViewCell cell = new ViewCell();

				Grid orderItem = new Grid();
				StackLayout details = new StackLayout();

				// The scope is attached to the cell, so the names registered below resolve only
				// within this row and cannot clash with the same names in other rows.
				Xamarin.Forms.Internals.NameScope nameScope = new Xamarin.Forms.Internals.NameScope();
				Xamarin.Forms.Internals.NameScope.SetNameScope (cell, nameScope);
				((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName ("OrderItem", orderItem);
				if (orderItem.StyleId == null) {
					orderItem.StyleId = "OrderItem";
				}

				((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName ("frmItem", details);
				if (details.StyleId == null) {
					details.StyleId = "frmItem";
				}

				orderItem.Padding = new Thickness (3.0);
				orderItem.HorizontalOptions = LayoutOptions.EndAndExpand;
				// Row 0 takes the remaining height for the card. Row 1 sizes to the action strip
				// placed there further down.
				orderItem.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
				orderItem.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

				XLabs.Forms.Controls.GesturesContentView gestures = new XLabs.Forms.Controls.GesturesContentView();
				Grid.SetRow (gestures, 0);
				gestures.SetValue (XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
				// Every row sends its gestures to the same page method, which has to work out the
				// tapped item from the event itself.
				gestures.GestureRecognized += root.GesturesContentView_GestureRecognized;

				// Three gesture types are declared as interests on the content view: single tap,
				// long press and double tap.
				XLabs.Forms.Behaviors.GestureCollection interests = new XLabs.Forms.Behaviors.GestureCollection();
				XLabs.Forms.Behaviors.GestureInterest singleTap = new XLabs.Forms.Behaviors.GestureInterest();
				singleTap.SetValue (XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.SingleTap);
				interests.Add (singleTap);
				XLabs.Forms.Behaviors.GestureInterest longPress = new XLabs.Forms.Behaviors.GestureInterest();
				longPress.SetValue (XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.LongPress);
				interests.Add (longPress);
				XLabs.Forms.Behaviors.GestureInterest doubleTap = new XLabs.Forms.Behaviors.GestureInterest();
				doubleTap.SetValue (XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.DoubleTap);
				interests.Add (doubleTap);
				gestures.SetValue (XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

				Frame card = new Frame();
				card.Style = FindStyle ("FrameCardViewStyle");
				// Changing ChosenColor on the item recolours this card.
				card.SetBinding (VisualElement.BackgroundColorProperty, "ChosenColor");

				Grid cardGrid = new Grid();
				cardGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				cardGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

				FFImageLoading.Forms.CachedImage image = new FFImageLoading.Forms.CachedImage();
				Grid.SetColumn (image, 0);
				image.SetBinding (FFImageLoading.Forms.CachedImage.SourceProperty, "ImageURI");
				image.SetValue (FFImageLoading.Forms.CachedImage.DownsampleWidthProperty, 320.0);
				image.SetValue (FFImageLoading.Forms.CachedImage.AspectProperty, Aspect.AspectFill);
				// Both size requests follow the detail stack's height, so the image is a square as
				// tall as the text beside it. For example, a stack 90 units high gives a 90 by 90
				// image, cropped to fill by AspectFill.
				image.SetBinding (VisualElement.HeightRequestProperty, new Binding ("Height", source: details));
				image.SetBinding (VisualElement.WidthRequestProperty, new Binding ("Height", source: details));
				cardGrid.Children.Add (image);

				Grid.SetColumn (details, 1);
				details.Style = FindStyle ("itemsCardViewStackLayoutStyle");

				Label idLabel = new Label();
				idLabel.SetBinding (Label.TextProperty, "Id");
				idLabel.Style = FindStyle ("SmallLabelStyle");
				// The Id stays bound but is never shown.
				idLabel.IsVisible = false;
				details.Children.Add (idLabel);

				details.Children.Add (CreateDetailRow ("Tên sản phẩm", "Name"));

				// The PriceIn and Status rows are built and bound like the others but hidden.
				Grid priceInRow = CreateDetailRow ("Giá nhập", "PriceIn");
				priceInRow.IsVisible = false;
				details.Children.Add (priceInRow);

				details.Children.Add (CreateDetailRow ("Giá bán", "PriceOutEx"));
				details.Children.Add (CreateDetailRow ("Số lượng", "Quantity"));

				Grid statusRow = CreateDetailRow ("Trạng thái", "Status");
				statusRow.IsVisible = false;
				details.Children.Add (statusRow);

				cardGrid.Children.Add (details);
				card.Content = cardGrid;
				gestures.Content = card;
				orderItem.Children.Add (gestures);

				Grid extra = new Grid();
				Grid.SetRow (extra, 1);
				// The whole action strip shows only while the item's IsDisplayExtra is true.
				extra.SetBinding (VisualElement.IsVisibleProperty, "IsDisplayExtra");

				// Delete sits in column 0, decrease in 2, the entry in 3 and increase in 4. Empty
				// star column 1 pushes delete to the left edge and the quantity controls to the
				// right.
				Grid actions = new Grid();
				actions.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				actions.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				actions.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				actions.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				actions.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

				// Looked up once per cell and used as the command source for all three buttons.
				object itemsListView = root.FindByName<object> ("ItemsListView");

				Button deleteButton = CreateIconButton (sApp.Favorite.IconFont.Delete, "BindingContext.DeleteItemCommand", orderItem, itemsListView);
				Grid.SetColumn (deleteButton, 0);
				// Set after the shared style has been applied, so only the delete button overrides
				// the style's text colour.
				deleteButton.TextColor = Color.Red;
				actions.Children.Add (deleteButton);

				Button decreaseButton = CreateIconButton (sApp.Favorite.IconFont.MinusBox, "BindingContext.DecreaseCommand", orderItem, itemsListView);
				Grid.SetColumn (decreaseButton, 2);
				actions.Children.Add (decreaseButton);

				Entry quantityEntry = new Entry();
				Grid.SetColumn (quantityEntry, 3);
				// Bound to the same Quantity as the detail row above, so an edit here also changes
				// that row's text.
				quantityEntry.SetBinding (Entry.TextProperty, "Quantity");
				quantityEntry.Style = FindStyle ("SmallEntryStyle");
				quantityEntry.VerticalOptions = LayoutOptions.FillAndExpand;
				quantityEntry.VerticalTextAlignment = TextAlignment.Center;
				quantityEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
				quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
				quantityEntry.Keyboard = Keyboard.Numeric;
				actions.Children.Add (quantityEntry);

				Button increaseButton = CreateIconButton (sApp.Favorite.IconFont.PlusBox, "BindingContext.IncreaseCommand", orderItem, itemsListView);
				Grid.SetColumn (increaseButton, 4);
				actions.Children.Add (increaseButton);

				extra.Children.Add (actions);
				orderItem.Children.Add (extra);
				cell.View = orderItem;
				return cell;
			}

			/// <summary>
			/// Lays out a fixed caption on the left at its natural width and a bound value
			/// right-aligned in the remaining width. Both labels align to the bottom so that
			/// captions and styled values of different heights share a bottom edge.
			/// </summary>
			private Grid CreateDetailRow(string caption, string path) {
				Grid row = new Grid();
				row.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				row.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

				Label captionLabel = new Label();
				Grid.SetColumn (captionLabel, 0);
				captionLabel.Text = caption;
				captionLabel.HorizontalOptions = LayoutOptions.Start;
				captionLabel.HorizontalTextAlignment = TextAlignment.Start;
				captionLabel.VerticalOptions = LayoutOptions.End;
				row.Children.Add (captionLabel);

				Label valueLabel = new Label();
				Grid.SetColumn (valueLabel, 1);
				valueLabel.SetBinding (Label.TextProperty, path);
				valueLabel.Style = FindStyle ("SmallLabelStyle");
				valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
				valueLabel.HorizontalTextAlignment = TextAlignment.End;
				valueLabel.VerticalOptions = LayoutOptions.End;
				row.Children.Add (valueLabel);

				return row;
			}

			private Button CreateIconButton(string icon, string commandPath, Grid orderItem, object itemsListView) {
				Button button = new Button();
				// The path "." with the icon string as source makes the button text the icon
				// itself.
				button.SetBinding (Button.TextProperty, new Binding (".", source: icon));
				button.Style = FindStyle ("IconButtonRed19");
				// A path such as "BindingContext.DeleteItemCommand" reads the list view's binding
				// context and then its command, so commands live on the page's data, not on the
				// row item.
				button.SetBinding (Button.CommandProperty, new Binding (commandPath, source: itemsListView));
				// The row grid's binding context is the row item, so each command receives the
				// item it was pressed for.
				button.SetBinding (Button.CommandParameterProperty, new Binding ("BindingContext", source: orderItem));
				return button;
			}

			/// <summary>
			/// Checks the page's dictionary first, so a page style overrides an application style
			/// with the same key. Whatever is found is cast to Style.
			/// </summary>
			private Style FindStyle(string key) {
				object value;
				if (root.Resources != null && root.Resources.TryGetValue (key, out value)) {
					return (Style)value;
				}

				return (Style)Application.Current.Resources [key];
			}
		}
	}
}
