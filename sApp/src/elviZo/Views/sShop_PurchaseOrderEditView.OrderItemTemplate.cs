/*
 * Builds in code the list cell for one purchase order line. The cell is a two-row grid: the top
 * row holds a gesture-aware card with the item's image and captioned fields, and the bottom row
 * holds delete, decrease, quantity and increase controls. Field values bind to the cell's own
 * binding context. The buttons take their commands from the binding context of root's
 * ItemsListView and pass the cell's item as the parameter. Gestures on the card go to a handler on
 * root.
 */
using Xamarin.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace elviZo.Views
{
    public partial class sShop_PurchaseOrderEditView : ContentPage
    {
        /// <summary>
        /// Builds the cell shown for each purchase order line.
        /// </summary>
        private sealed partial class OrderItemTemplate
        {
            /// <summary>
            /// Builds a fresh tree of views on every call, so no controls are shared between cells.
            /// The tree is returned as object, wrapped in a ViewCell.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var orderItem = new Grid
                {
                    StyleId = "OrderItem",
                    Padding = new Thickness(3d),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };
                // Row 0 is star-sized and takes whatever height is left. Row 1 is Auto, so it only
                // takes the height the quantity controls need.
                orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Item card
                var gesturesView = new GesturesContentView();
                Grid.SetRow(gesturesView, 0);
                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // Every cell built here reports its gestures to the same handler on root.
                gesturesView.GestureRecognized += root.GesturesContentView_GestureRecognized;
                // The single tap, long press and double tap interests are attached to the view
                // through the Interests attached property.
                var interests = new GestureCollection();
                interests.Add(CreateInterest(GestureType.SingleTap));
                interests.Add(CreateInterest(GestureType.LongPress));
                interests.Add(CreateInterest(GestureType.DoubleTap));
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                var card = new Frame();
                card.SetDynamicResource(VisualElement.StyleProperty, "FrameCardViewStyle");
                // The card background follows the item's ChosenColor, so changing that property
                // recolors the card.
                card.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var cardGrid = new Grid();
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var frmItem = new StackLayout { StyleId = "frmItem" };

                var image = new Image();
                Grid.SetColumn(image, 0);
                image.SetBinding(Image.SourceProperty, "ImageURI");
                // Height and width both follow frmItem's Height, so the image stays square and
                // matches the text stack. For example, a stack 120 tall gives a 120 by 120 image.
                // frmItem is created before the image so it can be the binding source.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
                cardGrid.Children.Add(image);

                Grid.SetColumn(frmItem, 1);
                frmItem.SetDynamicResource(VisualElement.StyleProperty, "itemsCardViewStackLayoutStyle");

                // Keeps the item's Id bound in the cell without showing it.
                var idLabel = new Label { IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                idLabel.SetDynamicResource(VisualElement.StyleProperty, "SmallLabelStyle");
                frmItem.Children.Add(idLabel);

                frmItem.Children.Add(CreateInfoRow("Tên sản phẩm", "Name", true));
                // The purchase price row is bound but built hidden. The other rows are visible.
                frmItem.Children.Add(CreateInfoRow("Giá nhập", "PriceIn", false));
                frmItem.Children.Add(CreateInfoRow("Giá bán", "PriceOutEx", true));
                frmItem.Children.Add(CreateInfoRow("Số lượng", "Quantity", true));
                frmItem.Children.Add(CreateInfoRow("Trạng thái", "Status", true));

                cardGrid.Children.Add(frmItem);
                card.Content = cardGrid;
                gesturesView.Content = card;
                orderItem.Children.Add(gesturesView);

                // Quantity controls
                var extraLayout = new Grid();
                Grid.SetRow(extraLayout, 1);
                // The whole controls row is shown only while the item's IsDisplayExtra is true.
                extraLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                var buttonsGrid = new Grid();
                // Columns 0, 2 and 4 are Auto for the three buttons. Star columns 1 and 3 split
                // the leftover width equally. Column 1 stays empty as a spacer, and column 3 holds
                // the quantity entry.
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var deleteButton = CreateIconButton(IconFont.Delete, 0, "BindingContext.DeleteItemCommand", orderItem);
                // A value set directly on a control takes precedence over the style setters, so
                // this red overrides the icon button style applied in CreateIconButton.
                deleteButton.TextColor = Color.Red;
                buttonsGrid.Children.Add(deleteButton);

                buttonsGrid.Children.Add(CreateIconButton(IconFont.MinusBox, 2, "BindingContext.DecreaseCommand", orderItem));

                var quantityEntry = new Entry();
                Grid.SetColumn(quantityEntry, 3);
                // Binds to the same Quantity shown on the card. Entry text binds two-way by
                // default, so typed values are written back to the item.
                quantityEntry.SetBinding(Entry.TextProperty, "Quantity");
                quantityEntry.SetDynamicResource(VisualElement.StyleProperty, "SmallEntryStyle");
                quantityEntry.VerticalOptions = LayoutOptions.FillAndExpand;
                quantityEntry.VerticalTextAlignment = TextAlignment.Center;
                quantityEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
                quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
                quantityEntry.Keyboard = Keyboard.Numeric;
                buttonsGrid.Children.Add(quantityEntry);

                buttonsGrid.Children.Add(CreateIconButton(IconFont.PlusBox, 4, "BindingContext.IncreaseCommand", orderItem));

                extraLayout.Children.Add(buttonsGrid);
                orderItem.Children.Add(extraLayout);

                return new ViewCell { View = orderItem };
            }

            /// <summary>
            /// Wraps a gesture type in a GestureInterest by setting it through its bindable
            /// property.
            /// </summary>
            private static GestureInterest CreateInterest(GestureType gestureType)
            {
                var interest = new GestureInterest();
                interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
                return interest;
            }

            /// <summary>
            /// Builds one caption and value row. The caption sits in the Auto column and the value
            /// is right-aligned in the star column. Both are aligned to the bottom edge. A row
            /// built with isVisible false keeps its binding but is not shown.
            /// </summary>
            private static Grid CreateInfoRow(string caption, string valuePath, bool isVisible)
            {
                var row = new Grid { IsVisible = isVisible };
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var captionLabel = new Label
                {
                    Text = caption,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End,
                };
                Grid.SetColumn(captionLabel, 0);
                row.Children.Add(captionLabel);

                var valueLabel = new Label();
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                valueLabel.SetDynamicResource(VisualElement.StyleProperty, "SmallLabelStyle");
                valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                valueLabel.HorizontalTextAlignment = TextAlignment.End;
                valueLabel.VerticalOptions = LayoutOptions.End;
                row.Children.Add(valueLabel);

                return row;
            }

            /// <summary>
            /// Creates an icon button in the given column of the buttons grid. Its command path,
            /// such as BindingContext.DeleteItemCommand, is resolved against ItemsListView rather
            /// than the item. Because it reads root, this helper is an instance method.
            /// </summary>
            private Button CreateIconButton(string icon, int column, string commandPath, Grid orderItem)
            {
                var button = new Button { Text = icon };
                Grid.SetColumn(button, column);
                button.SetDynamicResource(VisualElement.StyleProperty, "IconButtonRed19");
                button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: root.ItemsListView));
                // ViewCell passes its binding context to its View, so orderItem's BindingContext
                // is this cell's item. That item is sent to the command, and the binding follows
                // it when the context changes.
                button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                return button;
            }
        }
    }
}
