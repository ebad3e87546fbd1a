/*
 * Builds the view for one return-order item in code. It is a gesture-aware wrapper around a card
 * showing a picture, name, price, quantity and caption, plus a row holding delete, minus, a
 * quantity entry and plus controls. LoadDataTemplate creates the whole element tree and relies on
 * the page in root for its gesture handler, its element named "ItemsListView" and its resources.
 * Labels and the entry bind to the item's binding context by property path. The three command
 * buttons instead bind to commands on the list view's binding context and pass the item's context
 * as their parameter. Styles and colors come from FindResource, which checks the page's resources
 * before the application's.
 */
namespace sApp.Views {
	using System;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;

	public partial class JalmeBex_Client_ReturnOrderEditView : ContentPage {
		private sealed partial class ReturnOrderItemTemplate {
			/// <summary>
			/// The owning page, which LoadDataTemplate and FindResource dereference, so it must be
			/// assigned before the first call.
			/// </summary>
			internal JalmeBex_Client_ReturnOrderEditView root;
			internal object LoadDataTemplate() {
				var itemView = new XLabs.Forms.Controls.GesturesContentView();
				var orderItem = new StackLayout();
				var itemDetails = new StackLayout();

				// Each item view gets its own name scope, so every item can register the same
				// names "OrderItem" and "frmItem" without clashing with other items or the page.
				INameScope nameScope = new NameScope();
				NameScope.SetNameScope(itemView, nameScope);
				nameScope.RegisterName("OrderItem", orderItem);
				orderItem.StyleId = "OrderItem";
				nameScope.RegisterName("frmItem", itemDetails);
				itemDetails.StyleId = "frmItem";

				itemView.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
				// Every created item view subscribes the same page handler, so one handler
				// receives gestures from all items.
				itemView.GestureRecognized += root.GesturesContentView_GestureRecognized;

				// The three gesture interests (single tap, long press and double tap) are
				// collected first and then attached to the item view as one collection.
				var interests = new XLabs.Forms.Behaviors.GestureCollection();
				var singleTap = new XLabs.Forms.Behaviors.GestureInterest();
				singleTap.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.SingleTap);
				interests.Add(singleTap);
				var longPress = new XLabs.Forms.Behaviors.GestureInterest();
				longPress.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.LongPress);
				interests.Add(longPress);
				var doubleTap = new XLabs.Forms.Behaviors.GestureInterest();
				doubleTap.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.DoubleTap);
				interests.Add(doubleTap);
				itemView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

				orderItem.Margin = new Thickness(3);

				var contentGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				// Card with picture and item details
				var card = new Frame();
				Grid.SetRow(card, 0);
				card.Style = (Style)FindResource("FrameCardViewStyleNoColorNoMargin");
				// The card background follows the item's ChosenColor, so each item can be tinted
				// separately.
				card.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));

				var cardGrid = new Grid();
				cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var image = new FFImageLoading.Forms.CachedImage();
				image.LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("nopicture.png");
				image.DownsampleToViewSize = true;
				image.Aspect = Aspect.AspectFill;
				image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("ImageURI"));
				// Both height and width bind to the details column's Height, which keeps the
				// picture square and as tall as the text. For example, details laid out 90 high
				// give a 90 by 90 image in the auto-width first column.
				image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: itemDetails));
				image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: itemDetails));
				cardGrid.Children.Add(image);

				Grid.SetColumn(itemDetails, 1);
				itemDetails.Style = (Style)FindResource("CardViewStackLayoutStyle");

				var idLabel = new Label();
				idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
				idLabel.Style = (Style)FindResource("MediumLabelStyle");
				// The Id is bound but hidden, so it sits in the tree without being shown.
				idLabel.IsVisible = false;
				itemDetails.Children.Add(idLabel);

				// Each value row puts its bound label in column 1 of a two-column grid and leaves
				// the auto column 0 empty.
				itemDetails.Children.Add(CreateValueRow("Name", "MediumBlackLabelStyle"));
				itemDetails.Children.Add(CreateValueRow("PriceOutEx", "MediumGrayLabelStyle"));
				itemDetails.Children.Add(CreateValueRow("QuantityEx", "MediumGrayLabelStyle"));

				var captionLabel = new Label();
				captionLabel.Style = (Style)FindResource("MediumLabelStyle");
				captionLabel.Margin = new Thickness(3, 0, 0, 0);
				var caption = new FormattedString();
				var captionSpan = new Span();
				// The caption reads as the ChosenCaption glyph in icon style, a literal space,
				// then the Note, both in gray.
				captionSpan.SetBinding(Span.TextProperty, new Binding("ChosenCaption"));
				captionSpan.Style = (Style)FindResource("IconLabel14");
				captionSpan.TextColor = (Color)FindResource("GrayColor");
				caption.Spans.Add(captionSpan);
				caption.Spans.Add(new Span { Text = " " });
				var noteSpan = new Span();
				noteSpan.SetBinding(Span.TextProperty, new Binding("Note"));
				noteSpan.TextColor = (Color)FindResource("GrayColor");
				caption.Spans.Add(noteSpan);
				captionLabel.FormattedText = caption;
				itemDetails.Children.Add(captionLabel);

				cardGrid.Children.Add(itemDetails);
				card.Content = cardGrid;
				contentGrid.Children.Add(card);

				// Row with delete, quantity and +/- controls
				var extraGrid = new Grid();
				Grid.SetRow(extraGrid, 1);
				// The whole controls row is shown only while the item's IsDisplayExtra is true.
				extraGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));

				// The layout is delete at column 0 and minus at 2, both auto, then the entry in
				// the star column 3 and plus at auto column 4. Column 1 stays empty and absorbs
				// spare width.
				var controlsGrid = new Grid();
				controlsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				controlsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				controlsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				controlsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				controlsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				// This is looked up once per item view and shared by all three buttons as their
				// command binding source.
				var itemsListView = root.FindByName<Element>("ItemsListView");

				var deleteButton = CreateIconButton(sApp.Favorite.IconFont.Delete, "BindingContext.DeleteItemCommand", 0, itemsListView, orderItem);
				deleteButton.TextColor = Color.Red;
				controlsGrid.Children.Add(deleteButton);

				controlsGrid.Children.Add(CreateIconButton(sApp.Favorite.IconFont.MinusBox, "BindingContext.DecreaseCommand", 2, itemsListView, orderItem));

				var quantityEntry = new Entry();
				Grid.SetColumn(quantityEntry, 3);
				// The entry binds to the same QuantityEx property as the card label, so both show
				// the item's current quantity.
				quantityEntry.SetBinding(Entry.TextProperty, new Binding("QuantityEx"));
				quantityEntry.Style = (Style)FindResource("MediumEntryStyle");
				quantityEntry.VerticalOptions = LayoutOptions.FillAndExpand;
				quantityEntry.VerticalTextAlignment = TextAlignment.Center;
				quantityEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
				quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
				quantityEntry.Keyboard = Keyboard.Telephone;
				controlsGrid.Children.Add(quantityEntry);

				controlsGrid.Children.Add(CreateIconButton(sApp.Favorite.IconFont.PlusBox, "BindingContext.IncreaseCommand", 4, itemsListView, orderItem));

				extraGrid.Children.Add(controlsGrid);
				contentGrid.Children.Add(extraGrid);
				orderItem.Children.Add(contentGrid);

				var separator = new BoxView {
					HeightRequest = 1,
					BackgroundColor = Color.LightGray,
					Margin = new Thickness(3, 3, 0, 0)
				};
				// A one-unit gray line under each item, inset 3 from the left and top.
				orderItem.Children.Add(separator);

				itemView.Content = orderItem;
				return itemView;
			}

			/// <summary>
			/// Returns a two-column grid whose only child is a label bound to the given path on the
			/// inherited binding context, styled by styleKey.
			/// </summary>
			private Grid CreateValueRow(string path, string styleKey) {
				var grid = new Grid();
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				var label = new Label();
				Grid.SetColumn(label, 1);
				label.SetBinding(Label.TextProperty, new Binding(path));
				label.Style = (Style)FindResource(styleKey);
				grid.Children.Add(label);
				return grid;
			}

			/// <summary>
			/// The text binds with path "." to the icon string itself. The command resolves
			/// commandPath against the list view; for example, "BindingContext.IncreaseCommand"
			/// reaches IncreaseCommand on the list's context. The parameter is the binding context
			/// orderItem inherits, so one shared command learns which item was pressed.
			/// </summary>
			private Button CreateIconButton(string icon, string commandPath, int column, object itemsListView, StackLayout orderItem) {
				var button = new Button();
				Grid.SetColumn(button, column);
				button.SetBinding(Button.TextProperty, new Binding(".", source: icon));
				button.Style = (Style)FindResource("IconButtonPrimary19");
				button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: itemsListView));
				button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
				return button;
			}

			/// <summary>
			/// Page resources win when present. Otherwise the lookup falls back to the application
			/// dictionary's indexer, so a key missing from both fails there rather than returning
			/// null.
			/// </summary>
			private object FindResource(string key) {
				object value;
				if (root.Resources != null && root.Resources.TryGetValue(key, out value))
					return value;
				return Application.Current.Resources[key];
			}
		}
	}
}
