/*
 * Builds in code the list cell for one cart product on the sale-order page. The cell is a two-row
 * grid: the top row is a gesture-aware card with the product image and bound fields, and the
 * bottom row is a quantity bar with delete, decrease and increase buttons. LoadDataTemplate builds
 * the tree and returns it wrapped in a ViewCell, using three static helpers for gesture interests,
 * caption/value rows and command buttons. Field bindings resolve against the item the cell shows.
 * Button commands instead come from the page-level BindingContext of the view named ItemsListView,
 * with the item passed as the parameter.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using XLabs.Forms.Services;
using sApp.CustomRenderer;
using System.Windows.Input;
using sApp.Favorite;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using FFImageLoading.Forms;

namespace sApp.Views
{
    public partial class sShop_Shop_SaleOrderAddView : ContentPage
    {
        private sealed partial class CartProductTemplateLoader
        {
            /// <summary>
            /// The owning page, used for the gesture handler and the ItemsListView lookup. It must
            /// be set before LoadDataTemplate runs, because a null here throws when the handler is
            /// attached.
            /// </summary>
            internal sShop_Shop_SaleOrderAddView root;
            internal object[] parentValues;
            /// <summary>
            /// Each call builds a new, separate visual tree, so no controls are shared between
            /// cells.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var orderItem = new Grid
                {
                    Padding = new Thickness(3),
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // Row 0 gives the card the remaining height and row 1 sizes to the action bar, so
                // the bar takes no space when it is hidden.
                orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var gestures = new GesturesContentView();
                Grid.SetRow(gestures, 0);
                gestures.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // Taps, long presses and double taps, the three interests registered below, all
                // raise this single page handler.
                gestures.GestureRecognized += root.GesturesContentView_GestureRecognized;
                var interests = new GestureCollection();
                interests.Add(CreateInterest(GestureType.Tap));
                interests.Add(CreateInterest(GestureType.LongPress));
                interests.Add(CreateInterest(GestureType.DoubleTap));
                gestures.SetValue(Gestures.InterestsProperty, interests);

                var card = new Frame();
                card.SetDynamicResource(VisualElement.StyleProperty, "FrameCardViewStyle");
                // The card colour follows the item's ChosenColor, so the item alone decides how
                // the cell is highlighted.
                card.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var cardGrid = new Grid();
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var frmItem = new StackLayout();

                var image = new CachedImage
                {
                    DownsampleWidth = 320d,
                    Aspect = Aspect.AspectFill
                };
                Grid.SetColumn(image, 0);
                image.SetBinding(CachedImage.SourceProperty, "ImageURI");
                // Height and width both bind to the text column's Height, so the image stays
                // square and matches the text column. For example, a 120-unit-tall stack gives a
                // 120x120 image, cropped by AspectFill.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
                cardGrid.Children.Add(image);

                Grid.SetColumn(frmItem, 1);
                frmItem.SetDynamicResource(VisualElement.StyleProperty, "itemsCardViewStackLayoutStyle");

                // The Id is bound into the tree but never shown.
                var idLabel = new Label { IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                idLabel.SetDynamicResource(VisualElement.StyleProperty, "SmallLabelStyle");
                frmItem.Children.Add(idLabel);

                // Of the five rows, only Name, PriceOutEx and Quantity are visible; the PriceIn
                // and Status rows are built with isVisible false.
                frmItem.Children.Add(CreateInfoRow("Tên sản phẩm", "Name", true));
                frmItem.Children.Add(CreateInfoRow("Giá nhập", "PriceIn", false));
                frmItem.Children.Add(CreateInfoRow("Giá bán", "PriceOutEx", true));
                frmItem.Children.Add(CreateInfoRow("Số lượng", "Quantity", true));
                frmItem.Children.Add(CreateInfoRow("Trạng thái", "Status", false));

                cardGrid.Children.Add(frmItem);
                card.Content = cardGrid;
                gestures.Content = card;
                orderItem.Children.Add(gestures);

                var extra = new Grid();
                Grid.SetRow(extra, 1);
                // The item's IsDisplayExtra flag shows or hides the whole quantity bar.
                extra.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                // There are five columns: delete at 0, decrease at 2, the entry at 3 and increase
                // at 4. Columns 1 and 3 split the leftover width equally, so column 1 is an empty
                // gap and the entry fills column 3.
                var actions = new Grid();
                actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // The cell's own binding context is the cart item, so commands are read from this
                // list view's BindingContext instead.
                var itemsListView = root.FindByName<object>("ItemsListView");

                var deleteButton = CreateCommandButton(IconFont.Delete, 0, "BindingContext.DeleteItemCommand", itemsListView, orderItem);
                deleteButton.TextColor = Color.Red;
                actions.Children.Add(deleteButton);

                actions.Children.Add(CreateCommandButton(IconFont.MinusBox, 2, "BindingContext.DecreaseCommand", itemsListView, orderItem));

                var quantityEntry = new Entry
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = Keyboard.Numeric
                };
                Grid.SetColumn(quantityEntry, 3);
                // Entry.Text binds TwoWay by default, so a typed quantity writes back to the same
                // Quantity property shown in the info row.
                quantityEntry.SetBinding(Entry.TextProperty, "Quantity");
                quantityEntry.SetDynamicResource(VisualElement.StyleProperty, "SmallEntryStyle");
                actions.Children.Add(quantityEntry);

                actions.Children.Add(CreateCommandButton(IconFont.PlusBox, 4, "BindingContext.IncreaseCommand", itemsListView, orderItem));

                extra.Children.Add(actions);
                orderItem.Children.Add(extra);

                // The ListView data template expects a cell, so the grid is returned inside a
                // ViewCell.
                return new ViewCell { View = orderItem };
            }

            /// <summary>
            /// Wraps one gesture type in a GestureInterest so it can join the collection set on the
            /// gesture view.
            /// </summary>
            private static GestureInterest CreateInterest(GestureType type)
            {
                var interest = new GestureInterest();
                interest.SetValue(GestureInterest.GestureTypeProperty, type);
                return interest;
            }

            /// <summary>
            /// Makes a caption/value pair: a fixed caption sits in the auto-width column and the
            /// bound value is right-aligned in the star column. Both labels are bottom-aligned so
            /// their baselines line up.
            /// </summary>
            private static Grid CreateInfoRow(string caption, string valuePath, bool isVisible)
            {
                var row = new Grid();
                if (!isVisible)
                {
                    row.IsVisible = false;
                }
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
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                valueLabel.SetDynamicResource(VisualElement.StyleProperty, "SmallLabelStyle");
                row.Children.Add(valueLabel);

                return row;
            }

            /// <summary>
            /// Makes an icon button placed in the given column of the action grid, with its command
            /// bound from commandSource via commandPath.
            /// </summary>
            private static Button CreateCommandButton(string icon, int column, string commandPath, object commandSource, Grid orderItem)
            {
                var button = new Button { Text = icon };
                Grid.SetColumn(button, column);
                button.SetDynamicResource(VisualElement.StyleProperty, "IconButtonRed19");
                button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: commandSource));
                // The parameter is bound to the cell grid's BindingContext, not captured once.
                // When the ListView assigns a different item to the cell, the command therefore
                // receives that new item.
                button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                return button;
            }
        }
    }
}
