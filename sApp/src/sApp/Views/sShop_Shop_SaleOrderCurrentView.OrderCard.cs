/*
 * Builds in code the visual tree for one sale-order card, used as a list item template: a
 * gesture-aware wrapper around a two-row grid, with order details on top and a row of three action
 * buttons below. LoadDataTemplate assembles the tree, calling CreateInfoRow for each caption and
 * value line and CreateActionFrame for each button. All three methods get their styles through
 * GetStyle, which looks in parentValues first and then in application resources. Item bindings
 * such as Id, Customer, ChosenColor and IsDisplayExtra resolve against each card's own binding
 * context. The action commands instead bind to the element named ItemsListView on root, so root
 * must be set before LoadDataTemplate runs.
 */
namespace sApp.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using XLabs.Forms.Behaviors;
    using XLabs.Forms.Controls;
    using sApp.Favorite;

    public partial class sShop_Shop_SaleOrderCurrentView : ContentPage {

        private sealed partial class OrderCardLoader {
            /// <summary>
            /// Must be assigned before LoadDataTemplate. It supplies the gesture handler and the
            /// ItemsListView lookup, and a null value throws when the handler is attached.
            /// </summary>
            internal sShop_Shop_SaleOrderCurrentView root;
            /// <summary>
            /// May be null. When set, its entries are searched in order, and the first
            /// VisualElement whose Resources holds a requested key supplies the style.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call builds a fresh, unshared tree, so every list item gets its own controls.
            /// The result is typed object but is always the GesturesContentView built here.
            /// </summary>
            internal object LoadDataTemplate() {
                var gesturesView = new GesturesContentView();
                NameScope.SetNameScope(gesturesView, new NameScope());
                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // This one handler on root receives every gesture registered below, for all cards.
                gesturesView.GestureRecognized += root.GesturesContentView_GestureRecognized;

                // Registers three gesture kinds on the wrapper: single tap, long press and double
                // tap.
                var interests = new GestureCollection();
                var singleTap = new GestureInterest();
                singleTap.SetValue(GestureInterest.GestureTypeProperty, GestureType.SingleTap);
                interests.Add(singleTap);
                var longPress = new GestureInterest();
                longPress.SetValue(GestureInterest.GestureTypeProperty, GestureType.LongPress);
                interests.Add(longPress);
                var doubleTap = new GestureInterest();
                doubleTap.SetValue(GestureInterest.GestureTypeProperty, GestureType.DoubleTap);
                interests.Add(doubleTap);
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                // Row 0 takes the remaining height for details. Row 1 is auto-sized, so it only
                // takes the actions grid's height.
                var itemGrid = new Grid();
                itemGrid.HorizontalOptions = LayoutOptions.EndAndExpand;
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var orderFrame = new Frame();
                Grid.SetRow(orderFrame, 0);
                orderFrame.Style = GetStyle("FrameCardViewStyle");
                // The card colour follows the item's ChosenColor, so changing that property
                // recolours the card.
                orderFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var orderStack = new StackLayout();
                orderStack.Style = GetStyle("itemsCardViewStackLayoutStyle");

                var idLabel = new Label();
                idLabel.SetBinding(Label.TextProperty, "Id");
                idLabel.Style = GetStyle("SmallLabelStyle");
                // Hidden, but its binding still tracks the item's Id.
                idLabel.IsVisible = false;
                orderStack.Children.Add(idLabel);

                // Each row pairs a fixed caption with a label bound to the named item property.
                orderStack.Children.Add(CreateInfoRow("Khách hàng", "Customer"));
                orderStack.Children.Add(CreateInfoRow("Thời gian đặt", "OrderDateEx"));
                orderStack.Children.Add(CreateInfoRow("Tổng tiền", "TotalAmountEx"));
                orderStack.Children.Add(CreateInfoRow("Trạng thái", "OrderStatus"));

                orderFrame.Content = orderStack;
                itemGrid.Children.Add(orderFrame);

                var actionsGrid = new Grid();
                Grid.SetRow(actionsGrid, 1);
                // The action buttons show only while the item's IsDisplayExtra is true.
                actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
                // The first two buttons share the free width equally, and the third column is
                // sized to its content.
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // The command paths start at the list's BindingContext, not at the item. The null
                // colour leaves the icon colour from its style.
                actionsGrid.Children.Add(CreateActionFrame(0, "BindingContext.ViewCommand", IconFont.EyeCheck, null, "Xem lại"));
                actionsGrid.Children.Add(CreateActionFrame(1, "BindingContext.EditCommand", IconFont.Pen, Color.Chocolate, "Chỉnh sửa"));
                actionsGrid.Children.Add(CreateActionFrame(2, "BindingContext.DeleteCommand", IconFont.Delete, Color.Red, "Hủy"));

                itemGrid.Children.Add(actionsGrid);
                gesturesView.Content = itemGrid;
                return gesturesView;
            }

            /// <summary>
            /// Returns a two-column grid with the caption at its natural width on the left and the
            /// bound value right-aligned in the rest. For example, passing "Customer" as the path
            /// shows the item's Customer value.
            /// </summary>
            private Grid CreateInfoRow(string caption, string path) {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var captionLabel = new Label();
                Grid.SetColumn(captionLabel, 0);
                captionLabel.Text = caption;
                captionLabel.HorizontalOptions = LayoutOptions.Start;
                captionLabel.HorizontalTextAlignment = TextAlignment.Start;
                captionLabel.VerticalOptions = LayoutOptions.End;
                grid.Children.Add(captionLabel);

                var valueLabel = new Label();
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, path);
                valueLabel.Style = GetStyle("SmallLabelStyle");
                valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                valueLabel.HorizontalTextAlignment = TextAlignment.End;
                valueLabel.VerticalOptions = LayoutOptions.End;
                grid.Children.Add(valueLabel);

                return grid;
            }

            private Frame CreateActionFrame(int column, string commandPath, string icon, Color? iconColor, string caption) {
                var frame = new Frame();
                Grid.SetColumn(frame, column);
                frame.Style = GetStyle("FrameCardViewStyle");

                var tap = new TapGestureRecognizer();
                // The command source is looked up by name on root each time a card is built.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: root.FindByName<Element>("ItemsListView")));
                frame.GestureRecognizers.Add(tap);

                var stack = new StackLayout();
                stack.Style = GetStyle("itemsCardViewStackLayoutStyle");
                stack.Orientation = StackOrientation.Horizontal;

                var iconLabel = new Label();
                // Binding "." to the icon string as its source simply displays that string.
                iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
                iconLabel.Style = GetStyle("IconLabel");
                // An explicit colour is set after the style, so it overrides the style's text
                // colour. Without one, the style's colour stays.
                if (iconColor.HasValue) {
                    iconLabel.TextColor = iconColor.Value;
                }
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                stack.Children.Add(iconLabel);

                var captionLabel = new Label();
                captionLabel.Text = caption;
                captionLabel.HorizontalOptions = LayoutOptions.Start;
                captionLabel.HorizontalTextAlignment = TextAlignment.Start;
                captionLabel.VerticalOptions = LayoutOptions.Center;
                stack.Children.Add(captionLabel);

                frame.Content = stack;
                return frame;
            }

            /// <summary>
            /// If a key is found but its value is not a Style, this returns null at once without
            /// searching further. It also returns null when no source has the key.
            /// </summary>
            private Style GetStyle(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        var element = parent as VisualElement;
                        object value;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value)) {
                            return value as Style;
                        }
                    }
                }
                object appValue;
                // Reached only when no parent holds the key. Application-level resources are the
                // last place searched.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out appValue)) {
                    return appValue as Style;
                }
                return null;
            }
        }
    }
}
