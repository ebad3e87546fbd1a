/*
 * Builds the row template for the page's order-item list in code, so each row is a ViewCell
 * holding a gesture-aware view around a two-row grid. The first row is a card with the item's
 * picture and its bound fields, and the second holds delete, minus, quantity and plus controls
 * whose visibility follows the item. LoadDataTemplate assembles the tree, and its helpers build
 * repeated pieces and resolve styles. Every helper reads root, so root must be set before
 * LoadDataTemplate runs. Field bindings resolve against the row's item, while button commands come
 * from the list view's own binding context.
 */
using FFImageLoading.Forms;
using sApp.Favorite;
using Xamarin.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class sStore_ReturnOrderEditView : ContentPage
    {
        private sealed partial class OrderItemTemplate
        {
            /// <summary>
            /// The owning page, which supplies resources, the ItemsListView used as the command
            /// source and the gesture handler; a null value makes the first FindStyle call throw.
            /// </summary>
            internal sStore_ReturnOrderEditView root;

            /// <summary>
            /// Each call returns a fresh ViewCell with its own controls and gesture collection, so
            /// no row shares views or state with another.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Registering all three gesture kinds lets the page's handler tell a single tap, a
                // long press and a double tap on a row apart.
                var singleTap = new GestureInterest();
                singleTap.SetValue(GestureInterest.GestureTypeProperty, GestureType.SingleTap);
                var longPress = new GestureInterest();
                longPress.SetValue(GestureInterest.GestureTypeProperty, GestureType.LongPress);
                var doubleTap = new GestureInterest();
                doubleTap.SetValue(GestureInterest.GestureTypeProperty, GestureType.DoubleTap);

                var interests = new GestureCollection();
                interests.Add(singleTap);
                interests.Add(longPress);
                interests.Add(doubleTap);

                // Row 0 holds the card and takes the spare height, while row 1 holds the action
                // bar sized to its content.
                var orderItem = new Grid
                {
                    Padding = new Thickness(3),
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // This stack becomes the text column, column 1 of the card grid, beside the image
                // in column 0.
                var itemLayout = new StackLayout { Style = FindStyle("itemsCardViewStackLayoutStyle") };
                Grid.SetColumn(itemLayout, 1);

                var image = new CachedImage
                {
                    DownsampleWidth = 320,
                    Aspect = Aspect.AspectFill
                };
                Grid.SetColumn(image, 0);
                image.SetBinding(CachedImage.SourceProperty, new Binding("ImageURI"));
                // Height and width both follow the text stack's height, so the picture stays
                // square and matches the text; a stack 120 units tall gives a 120 by 120 image.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: itemLayout));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: itemLayout));

                // The Id is bound but never shown, which keeps it in the visual tree without
                // taking space.
                var idLabel = new Label
                {
                    Style = FindStyle("SmallLabelStyle"),
                    IsVisible = false
                };
                idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                itemLayout.Children.Add(idLabel);

                itemLayout.Children.Add(CreateFieldRow("Mã sản phẩm", "Code"));
                itemLayout.Children.Add(CreateFieldRow("Tên sản phẩm", "Name"));
                itemLayout.Children.Add(CreateFieldRow("Giá bán", "PriceOutEx"));
                itemLayout.Children.Add(CreateFieldRow("Số lượng", "QuantityEx"));

                // Status is built like the other field rows but starts hidden.
                var statusRow = CreateFieldRow("Trạng thái", "Status");
                statusRow.IsVisible = false;
                itemLayout.Children.Add(statusRow);

                var cardContent = new Grid();
                // The picture column sizes to the image, so the text column takes all of the rest.
                cardContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cardContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                cardContent.Children.Add(image);
                cardContent.Children.Add(itemLayout);

                var card = new Frame { Style = FindStyle("FrameCardViewStyle") };
                card.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));
                card.Content = cardContent;
                orderItem.Children.Add(card);

                var extraRow = new Grid();
                Grid.SetRow(extraRow, 1);
                // Each item decides through IsDisplayExtra whether its action bar shows.
                extraRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));

                // Buttons sit in the Auto columns 0, 2 and 4, and the two Star columns split the
                // rest. The quantity entry fills column 3, while column 1 stays empty as a spacer
                // pushing delete to the far left.
                var actions = new Grid();
                actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // The path starts with BindingContext because the source is the list view, so the
                // command comes from the list's view model, not from the item. Delete then
                // overrides the shared style's text colour.
                var deleteButton = CreateIconButton(IconFont.Delete, "BindingContext.DeleteItemCommand", orderItem);
                Grid.SetColumn(deleteButton, 0);
                deleteButton.TextColor = Color.Red;
                actions.Children.Add(deleteButton);

                var decreaseButton = CreateIconButton(IconFont.MinusBox, "BindingContext.DecreaseCommand", orderItem);
                Grid.SetColumn(decreaseButton, 2);
                actions.Children.Add(decreaseButton);

                var quantityEntry = new Entry
                {
                    Style = FindStyle("SmallEntryStyle"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = Keyboard.Numeric
                };
                Grid.SetColumn(quantityEntry, 3);
                // Entry.Text binds two-way by default, so edits flow back to QuantityEx, the same
                // value the Số lượng row displays.
                quantityEntry.SetBinding(Entry.TextProperty, new Binding("QuantityEx"));
                actions.Children.Add(quantityEntry);

                var increaseButton = CreateIconButton(IconFont.PlusBox, "BindingContext.IncreaseCommand", orderItem);
                Grid.SetColumn(increaseButton, 4);
                actions.Children.Add(increaseButton);

                extraRow.Children.Add(actions);
                orderItem.Children.Add(extraRow);

                var gesturesView = new GesturesContentView();
                Grid.SetRow(gesturesView, 0);
                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // A handler is attached on every template load, one per created cell, all pointing
                // at the same page method.
                gesturesView.GestureRecognized += root.GesturesContentView_GestureRecognized;
                gesturesView.SetValue(Gestures.InterestsProperty, interests);
                gesturesView.Content = orderItem;

                return new ViewCell { View = gesturesView };
            }

            /// <summary>
            /// Lays out a caption on the left in an Auto column and the bound value right-aligned
            /// in the Star column. Both are bottom-aligned so they line up when heights differ.
            /// valuePath resolves against the row's item.
            /// </summary>
            private Grid CreateFieldRow(string caption, string valuePath)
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

                var valueLabel = new Label();
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
                valueLabel.Style = FindStyle("SmallLabelStyle");
                valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                valueLabel.HorizontalTextAlignment = TextAlignment.End;
                valueLabel.VerticalOptions = LayoutOptions.End;
                row.Children.Add(valueLabel);

                return row;
            }

            private Button CreateIconButton(string icon, string commandPath, Grid orderItem)
            {
                var button = new Button();
                // A "." binding on a string source just shows that string, here an icon glyph.
                button.SetBinding(Button.TextProperty, new Binding(".", source: icon));
                button.Style = FindStyle("IconButtonRed19");
                button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: root.ItemsListView));
                // The parameter is the item the row displays, which orderItem inherits through the
                // cell. It lets the shared list command know which item was pressed.
                button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                return button;
            }

            /// <summary>
            /// Looks in the page's resources first and then the application's. A key found in the
            /// page but holding a non-Style yields null without checking the application. A missing
            /// key also gives null, leaving the control on its default look.
            /// </summary>
            private Style FindStyle(string key)
            {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    return value as Style;
                }
                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value as Style;
                }
                return null;
            }
        }
    }
}
