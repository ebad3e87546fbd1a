/*
 * Builds, in code, the row template for the order-items list on a sale-order edit page, after the
 * XAML part of the page has been loaded. Each row is a card that shows the item's image, name,
 * sale price, quantity and status, and that reports taps, long presses and double taps to the
 * page. Under the card is a bar with delete, decrease and increase buttons and an editable
 * quantity. The bar is shown or hidden by the item's IsDisplayExtra value. The buttons run
 * commands on the list's binding context, passing the row's item as the parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
	public partial class sShop_Client_SaleOrderEditView : ContentPage
    {
        public sShop_Client_SaleOrderEditView()
		{
			// This call must come before the template is set, because it creates the ItemsListView
			// referenced below, and the template's command bindings also use ItemsListView as
			// their source.
			InitializeComponent ();

            // The factory runs once for each cell the list creates, so every cell gets its own
            // tree of views. The string bindings inside it resolve against the item the list
            // assigns to the cell as its BindingContext.
            ItemsListView.ItemTemplate = new DataTemplate(() =>
            {
                // Row 0 is a star row that holds the tappable card, and row 1 is an auto row that
                // holds the optional quantity bar, so a hidden bar takes no height.
                var orderItem = new Grid
                {
                    StyleId = "OrderItem",
                    Padding = new Thickness(3),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = GridLength.Auto },
                    },
                };

                var itemLayout = new StackLayout
                {
                    StyleId = "frmItem",
                    Style = (Style)Application.Current.Resources["itemsCardViewStackLayoutStyle"],
                };

                // The image is decoded at a width of 320 to limit memory use. AspectFill crops the
                // image to fill its box rather than leaving empty bands.
                var image = new CachedImage
                {
                    DownsampleWidth = 320,
                    Aspect = Aspect.AspectFill,
                };
                image.SetBinding(CachedImage.SourceProperty, "ImageURI");
                // Width and height are both bound to the text column's Height, so the image stays
                // square and matches the height of the text, for example 120 by 120 when the
                // column lays out 120 units tall.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: itemLayout));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: itemLayout));

                // This label holds the item's Id in the tree but is never displayed.
                var idLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["SmallLabelStyle"],
                    IsVisible = false,
                };
                idLabel.SetBinding(Label.TextProperty, "Id");
                itemLayout.Children.Add(idLabel);

                // Each caption row uses the same two columns: an auto column for the fixed caption
                // and a star column for the bound value, which is pushed to the right edge.
                var nameRow = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                };
                nameRow.Children.Add(new Label
                {
                    Text = "Tên sản phẩm",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End,
                }, 0, 0);
                var nameValue = new Label
                {
                    Style = (Style)Application.Current.Resources["SmallLabelStyle"],
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End,
                };
                nameValue.SetBinding(Label.TextProperty, "Name");
                nameRow.Children.Add(nameValue, 1, 0);
                itemLayout.Children.Add(nameRow);

                // This row is created and bound like the others, but it starts hidden and nothing
                // here makes it visible.
                var priceInRow = new Grid
                {
                    IsVisible = false,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                };
                priceInRow.Children.Add(new Label
                {
                    Text = "Giá nhập",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End,
                }, 0, 0);
                var priceInValue = new Label
                {
                    Style = (Style)Application.Current.Resources["SmallLabelStyle"],
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End,
                };
                priceInValue.SetBinding(Label.TextProperty, "PriceIn");
                priceInRow.Children.Add(priceInValue, 1, 0);
                itemLayout.Children.Add(priceInRow);

                var priceOutRow = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                };
                priceOutRow.Children.Add(new Label
                {
                    Text = "Giá bán",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End,
                }, 0, 0);
                var priceOutValue = new Label
                {
                    Style = (Style)Application.Current.Resources["SmallLabelStyle"],
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End,
                };
                // The sale price is read from PriceOutEx.
                priceOutValue.SetBinding(Label.TextProperty, "PriceOutEx");
                priceOutRow.Children.Add(priceOutValue, 1, 0);
                itemLayout.Children.Add(priceOutRow);

                var quantityRow = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                };
                quantityRow.Children.Add(new Label
                {
                    Text = "Số lượng",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End,
                }, 0, 0);
                var quantityValue = new Label
                {
                    Style = (Style)Application.Current.Resources["SmallLabelStyle"],
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End,
                };
                // The same Quantity property also feeds the entry in the bar below. Edits made
                // there show up here when the item raises change notification for Quantity.
                quantityValue.SetBinding(Label.TextProperty, "Quantity");
                quantityRow.Children.Add(quantityValue, 1, 0);
                itemLayout.Children.Add(quantityRow);

                var statusRow = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                };
                statusRow.Children.Add(new Label
                {
                    Text = "Trạng thái",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End,
                }, 0, 0);
                var statusValue = new Label
                {
                    Style = (Style)Application.Current.Resources["SmallLabelStyle"],
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End,
                };
                statusValue.SetBinding(Label.TextProperty, "Status");
                statusRow.Children.Add(statusValue, 1, 0);
                itemLayout.Children.Add(statusRow);

                // The image sits in the auto column and the text stack takes the remaining width.
                var cardGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                };
                cardGrid.Children.Add(image, 0, 0);
                cardGrid.Children.Add(itemLayout, 1, 0);

                var card = new Frame
                {
                    Style = (Style)Application.Current.Resources["FrameCardViewStyle"],
                };
                // The card colour comes from the item's ChosenColor, so the item decides how a
                // selected or marked row looks.
                card.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
                card.Content = cardGrid;

                // With ExcludeChildren set to false, gestures that start on the card's inner views
                // are still reported by this wrapper.
                var gesturesView = new GesturesContentView
                {
                    ExcludeChildren = false,
                };
                // Every cell hooks the same page handler, so the handler must use the sender or
                // its context to find which item was touched.
                gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;
                // Only the gesture types listed here are reported. A new collection is built for
                // each cell.
                var interests = new GestureCollection
                {
                    new GestureInterest { GestureType = GestureType.Tap },
                    new GestureInterest { GestureType = GestureType.LongPress },
                    new GestureInterest { GestureType = GestureType.DoubleTap },
                };
                // The interests are set through the attached property, which is how the wrapper
                // learns which gestures to raise.
                gesturesView.SetValue(Gestures.InterestsProperty, interests);
                gesturesView.Content = card;
                orderItem.Children.Add(gesturesView, 0, 0);

                var extraRow = new Grid();
                // The whole quantity bar is shown or hidden through this one binding on the item.
                extraRow.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                // The buttons sit in the three auto columns (0, 2 and 4), and the entry sits in
                // star column 3. Column 1 is an empty star spacer that keeps the delete button at
                // the far left. The two star columns share the spare width equally.
                var quantityBar = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = GridLength.Auto },
                    },
                };

                var deleteButton = new Button
                {
                    Text = Favorite.IconFont.Delete,
                    Style = (Style)Application.Current.Resources["IconButtonRed19"],
                    TextColor = Color.Red,
                };
                // The command is taken from the list's binding context, because the cell's own
                // context is the item and not the object that owns the commands. The parameter is
                // the row item, so the command knows which line to act on.
                deleteButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DeleteItemCommand", source: ItemsListView));
                deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                quantityBar.Children.Add(deleteButton, 0, 0);

                var decreaseButton = new Button
                {
                    Text = Favorite.IconFont.MinusBox,
                    Style = (Style)Application.Current.Resources["IconButtonRed19"],
                };
                // This button is wired the same way as delete, so the command receives the item
                // whose quantity it should lower.
                decreaseButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DecreaseCommand", source: ItemsListView));
                decreaseButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                quantityBar.Children.Add(decreaseButton, 2, 0);

                // The numeric keyboard limits what is easy to type, but the entry still holds
                // text. Whatever it accepts is written back through the binding below.
                var quantityEntry = new Entry
                {
                    Style = (Style)Application.Current.Resources["SmallEntryStyle"],
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = Keyboard.Numeric,
                };
                // Entry.Text binds two-way by default, so text typed here is written back to the
                // item's Quantity and converted to that property's type if it can be.
                quantityEntry.SetBinding(Entry.TextProperty, "Quantity");
                quantityBar.Children.Add(quantityEntry, 3, 0);

                var increaseButton = new Button
                {
                    Text = Favorite.IconFont.PlusBox,
                    Style = (Style)Application.Current.Resources["IconButtonRed19"],
                };
                // This button has the same wiring as decrease but calls IncreaseCommand.
                increaseButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.IncreaseCommand", source: ItemsListView));
                increaseButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                quantityBar.Children.Add(increaseButton, 4, 0);

                // The bar fills the single cell of extraRow, whose visibility controls the whole
                // bar.
                extraRow.Children.Add(quantityBar);
                orderItem.Children.Add(extraRow, 0, 1);

                // ViewCell is the cell type that hosts an arbitrary view in a ListView, so the
                // whole two-row grid becomes the row content.
                return new ViewCell
                {
                    View = orderItem
                };
            });
        }
    }
}
