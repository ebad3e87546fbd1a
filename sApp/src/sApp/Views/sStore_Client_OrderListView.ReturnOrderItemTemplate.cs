/*
 * Builds, in code, the visual tree for one row of the return-order list: a gesture-aware wrapper
 * around a two-row grid and a thin separator line. The grid holds a summary card whose labels bind
 * to fields of the row's item, and an extra section that the item can show or hide, containing a
 * tappable link to the order details. LoadDataTemplate relies on root being set first, because it
 * wires root's gesture handler, looks up a named element on root, and GetStyle reads root's
 * resources. CreateInfoRow produces each title/value line of the card, and GetStyle resolves named
 * styles for every control.
 */
using Plugin.Media;
using sApp.Favorite;
using sApp.Models;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class sStore_Client_OrderListView : ContentPage
    {
        private sealed partial class ReturnOrderItemTemplate
        {
            /// <summary>
            /// Owning page. It must be assigned before LoadDataTemplate runs, or the handler wiring
            /// below throws NullReferenceException.
            /// </summary>
            internal sStore_Client_OrderListView root;

            /// <summary>
            /// Each call creates a fresh set of controls, so every list row gets its own tree.
            /// Bindings without an explicit source resolve against the row's BindingContext, which
            /// is the list item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var orderTabView = new GesturesContentView();
                orderTabView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                orderTabView.GestureRecognized += root.ReuturnOrderTabView_GestureRecognized;
                // Taps, long presses and double taps are all reported through the single
                // ReuturnOrderTabView_GestureRecognized handler wired above.
                var interests = new GestureCollection
                {
                    new GestureInterest { GestureType = GestureType.SingleTap },
                    new GestureInterest { GestureType = GestureType.LongPress },
                    new GestureInterest { GestureType = GestureType.DoubleTap }
                };
                orderTabView.SetValue(Gestures.InterestsProperty, interests);

                // Row 0 (star) takes the remaining height for the summary card, and row 1 (auto)
                // sizes to the extra section, so it takes no space while that section is
                // invisible.
                var layoutGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Order summary card
                var infoStack = new StackLayout { Style = GetStyle("itemsCardViewStackLayoutStyle") };
                // Keeps the item's Id bound inside the row without displaying it.
                var idLabel = new Label { Style = GetStyle("SmallLabelStyle"), IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                infoStack.Children.Add(idLabel);
                infoStack.Children.Add(CreateInfoRow("Số phiếu", "OrderNo"));
                infoStack.Children.Add(CreateInfoRow("Ngày giờ", "OrderDateEx"));
                infoStack.Children.Add(CreateInfoRow("Trạng thái", "OrderStatus"));

                var orderFrame = new Frame
                {
                    Style = GetStyle("FrameCardViewStyleNoColor"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Content = new StackLayout { Children = { infoStack } }
                };
                // The card colour follows the item's ChosenColor, so the item can recolour its own
                // row, for example to mark it as chosen.
                orderFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
                Grid.SetRow(orderFrame, 0);
                layoutGrid.Children.Add(orderFrame);

                // Extra part with the link to the order details
                var extraGrid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // The item's IsDisplayExtra decides, row by row, whether the detail link appears
                // under the card.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
                Grid.SetRow(extraGrid, 1);

                var iconLabel = new Label
                {
                    Style = GetStyle("IconLabel"),
                    TextColor = Color.DarkBlue,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // Path "." with a fixed source binds to the source value itself, so the label
                // shows the IconFont.ViewList glyph rather than any item data.
                iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.ViewList));

                var detailLabel = new Label
                {
                    Text = "Xem chi tiết đơn hàng",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };

                var detailStack = new StackLayout
                {
                    Style = GetStyle("itemsCardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };
                detailStack.Children.Add(iconLabel);
                detailStack.Children.Add(detailLabel);

                var detailFrame = new Frame
                {
                    Style = GetStyle("FrameCardViewStyleNoColor"),
                    Content = new StackLayout { Children = { detailStack } }
                };
                Grid.SetRow(detailFrame, 1);
                var detailTap = new TapGestureRecognizer();
                // The command is read from the BindingContext of the element named
                // ReturnItemsListView, which is the page-level context, not the row item. No
                // CommandParameter is set, so the command receives a null parameter.
                detailTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ViewReturnDetailCommand", source: root.FindByName<object>("ReturnItemsListView")));
                detailFrame.GestureRecognizers.Add(detailTap);

                extraGrid.Children.Add(detailFrame);
                layoutGrid.Children.Add(extraGrid);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.Gray,
                    Margin = new Thickness(3, 0, 0, 0)
                };

                var contentLayout = new StackLayout();
                contentLayout.Children.Add(layoutGrid);
                contentLayout.Children.Add(separator);

                orderTabView.Content = contentLayout;
                return orderTabView;
            }

            /// <summary>
            /// Column 0 is sized to the title, and column 1 takes the rest of the width with its
            /// value right-aligned. For example, passing "OrderNo" shows the item's OrderNo at the
            /// right edge of the row.
            /// </summary>
            private View CreateInfoRow(string title, string valuePath)
            {
                var row = new Grid();
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var titleLabel = new Label
                {
                    Text = title,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                row.Children.Add(titleLabel, 0, 0);

                var valueLabel = new Label
                {
                    Style = GetStyle("SmallLabelStyle"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                // A plain string path binds against whatever BindingContext the row inherits.
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                row.Children.Add(valueLabel, 1, 0);

                return row;
            }

            /// <summary>
            /// The page's own resources take precedence over the application's. A missing key, or a
            /// value that is not a Style, yields null, which leaves the control with its default
            /// look.
            /// </summary>
            private Style GetStyle(string key)
            {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return value as Style;
                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out value))
                    return value as Style;
                return null;
            }
        }
    }
}
