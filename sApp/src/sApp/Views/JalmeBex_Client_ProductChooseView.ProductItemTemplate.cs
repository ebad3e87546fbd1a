/*
 * Builds, in code, the visual tree for one product row of the product chooser list and returns it
 * as the item's root view. LoadDataTemplate nests a gesture-aware container around a stack holding
 * a card (image, hidden id, name, price, group, caption and note) and a row of delete, minus,
 * quantity and plus controls, followed by a one-pixel separator. Every style and color is looked
 * up by key through FindResource, which checks the parent elements before the application
 * resources. The row's controls bind to the item's properties, while the buttons take their
 * commands from the list view on the root page.
 */
#pragma warning disable 1591

using FFImageLoading.Forms;
using sApp.Favorite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views {

    public partial class JalmeBex_Client_ProductChooseView : ContentPage {
        private sealed partial class ProductItemTemplate {
            /// <summary>
            /// Elements searched in array order for resource keys; the first one whose Resources
            /// holds the key wins. It may be null, in which case only application resources are
            /// searched.
            /// </summary>
            internal object[] parentValues;
            internal JalmeBex_Client_ProductChooseView root;
            internal object LoadDataTemplate() {
                var gesturesView = new GesturesContentView();
                var nameScope = new NameScope();
                // Gives each row its own name scope, so every row can register the names
                // "OrderItem" and "frmItem" without clashing with the other rows.
                NameScope.SetNameScope(gesturesView, nameScope);

                var orderItem = new StackLayout();
                var frmItem = new StackLayout();
                ((INameScope)nameScope).RegisterName("OrderItem", orderItem);
                // Copies the registered name into StyleId only when none is set yet, so an
                // existing StyleId is kept.
                if (orderItem.StyleId == null) {
                    orderItem.StyleId = "OrderItem";
                }
                ((INameScope)nameScope).RegisterName("frmItem", frmItem);
                if (frmItem.StyleId == null) {
                    frmItem.StyleId = "frmItem";
                }

                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // Tap, long-press and double-tap on a row all raise this single page handler; the
                // handler has to tell the gestures apart itself.
                gesturesView.GestureRecognized += root.GesturesContentView_GestureRecognized;

                var interests = new GestureCollection();
                var tapInterest = new GestureInterest();
                tapInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.Tap);
                interests.Add(tapInterest);
                var longPressInterest = new GestureInterest();
                longPressInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.LongPress);
                interests.Add(longPressInterest);
                var doubleTapInterest = new GestureInterest();
                doubleTapInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.DoubleTap);
                interests.Add(doubleTapInterest);
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                var mainGrid = new Grid {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(3)
                };
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var frame = new Frame {
                    Style = (Style)FindResource("FrameCardViewStyleNoColorNoMargin")
                };
                Grid.SetRow(frame, 0);
                frame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var frameGrid = new Grid();
                frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var image = new CachedImage {
                    LoadingPlaceholder = "nopicture.png",
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                image.SetBinding(CachedImage.SourceProperty, "ImageURI");
                // Height and width both follow the height of the text stack beside the image, so
                // the picture stays square; a stack 90 units tall gives a 90 by 90 image.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
                frameGrid.Children.Add(image);

                Grid.SetColumn(frmItem, 1);
                frmItem.Style = (Style)FindResource("CardViewStackLayoutStyle");

                var idLabel = new Label {
                    Style = (Style)FindResource("MediumLabelStyle"),
                    IsVisible = false
                };
                // The product id is bound to a label that is never shown.
                idLabel.SetBinding(Label.TextProperty, "Id");
                frmItem.Children.Add(idLabel);

                frmItem.Children.Add(CreateDetailGrid("Name", "MediumBlackLabelStyle"));
                frmItem.Children.Add(CreateDetailGrid("PriceOutEx", "MediumGrayLabelStyle"));
                frmItem.Children.Add(CreateDetailGrid("ProductGroup", "MediumGrayLabelStyle"));

                var captionLabel = new Label {
                    Style = (Style)FindResource("MediumLabelStyle"),
                    Margin = new Thickness(3, 0, 0, 0)
                };
                var formattedText = new FormattedString();
                var captionSpan = new Span {
                    Style = (Style)FindResource("IconLabel14"),
                    TextColor = (Color)FindResource("GrayColor")
                };
                // The caption span and the note span read different properties and are joined by
                // the literal space span added below, so they render as "caption note" on a single
                // line.
                captionSpan.SetBinding(Span.TextProperty, "ChosenCaption");
                formattedText.Spans.Add(captionSpan);
                formattedText.Spans.Add(new Span { Text = " " });
                var noteSpan = new Span {
                    TextColor = (Color)FindResource("GrayColor")
                };
                noteSpan.SetBinding(Span.TextProperty, "Note");
                formattedText.Spans.Add(noteSpan);
                captionLabel.FormattedText = formattedText;
                frmItem.Children.Add(captionLabel);

                frameGrid.Children.Add(frmItem);
                frame.Content = frameGrid;
                mainGrid.Children.Add(frame);

                var extraGrid = new Grid();
                Grid.SetRow(extraGrid, 1);
                // The whole quantity-editing row appears only while the item's IsDisplayExtra is
                // true.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                var buttonsGrid = new Grid();
                // Column 0 has a zero star weight, so it gets no share of the star space; columns
                // 1 and 3 split the leftover width equally, and columns 2 and 4 size to the
                // buttons. At 300 wide with 100 taken by the auto columns, columns 1 and 3 each
                // receive 100.
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Star) });
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // The buttons bind to this list view's BindingContext, so the delete, decrease and
                // increase commands come from the list's context, not from the row's item.
                var itemsListView = root.FindByName<object>("ItemsListView");

                var deleteButton = CreateIconButton(IconFont.Delete, 0, "BindingContext.DeleteItemCommand", itemsListView, orderItem);
                deleteButton.TextColor = Color.Red;
                buttonsGrid.Children.Add(deleteButton);

                buttonsGrid.Children.Add(CreateIconButton(IconFont.MinusBox, 2, "BindingContext.DecreaseCommand", itemsListView, orderItem));

                var quantityEntry = new Entry {
                    Style = (Style)FindResource("MediumEntryStyle"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = Keyboard.Telephone
                };
                Grid.SetColumn(quantityEntry, 3);
                // Entered text goes straight into QuantityEx through the binding; this view does
                // no parsing or range checking.
                quantityEntry.SetBinding(Entry.TextProperty, "QuantityEx");
                buttonsGrid.Children.Add(quantityEntry);

                buttonsGrid.Children.Add(CreateIconButton(IconFont.PlusBox, 4, "BindingContext.IncreaseCommand", itemsListView, orderItem));

                extraGrid.Children.Add(buttonsGrid);
                mainGrid.Children.Add(extraGrid);
                // orderItem is the element whose BindingContext becomes the command parameter, so
                // it must be in the tree beneath the cell to inherit the row's item.
                orderItem.Children.Add(mainGrid);

                var separator = new BoxView {
                    HeightRequest = 1,
                    BackgroundColor = Color.LightGray,
                    Margin = new Thickness(3, 0, 0, 0)
                };
                orderItem.Children.Add(separator);

                gesturesView.Content = orderItem;
                return gesturesView;
            }

            /// <summary>
            /// One-column-wide text row: the auto column 0 stays empty, the label sits in the star
            /// column 1, and its text is bound to the given property path on the item.
            /// </summary>
            private Grid CreateDetailGrid(string path, string styleKey) {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var label = new Label();
                Grid.SetColumn(label, 1);
                label.SetBinding(Label.TextProperty, path);
                label.Style = (Style)FindResource(styleKey);
                grid.Children.Add(label);
                return grid;
            }

            /// <summary>
            /// Builds a glyph button placed in the given column of the buttons grid. The command is
            /// resolved from commandPath on itemsListView, and the parameter is orderItem's
            /// BindingContext, that is, the row's own item.
            /// </summary>
            private Button CreateIconButton(string icon, int column, string commandPath, object itemsListView, StackLayout orderItem) {
                var button = new Button();
                Grid.SetColumn(button, column);
                // The "." path on a string source makes the button text the icon string itself.
                button.SetBinding(Button.TextProperty, new Binding(".", source: icon));
                button.Style = (Style)FindResource("IconButtonPrimary19");
                button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: itemsListView));
                button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                return button;
            }

            /// <summary>
            /// Resolves a resource key by checking each parent's resources first and the
            /// application's resources second, and returns null when no match exists. Callers cast
            /// the result directly, so a missing style yields a null Style.
            /// </summary>
            private object FindResource(string key) {
                object value;
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        var element = parent as VisualElement;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value)) {
                            return value;
                        }
                    }
                }
                // The application dictionary is consulted only after every parent has missed, so a
                // key defined on a parent overrides the application-wide one.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                return null;
            }
        }
    }
}
#pragma warning restore 1591
