/*
 * Builds, in code, the visual tree for one order card: a framed stack of caption and value rows
 * bound to the current item, with a row of three action frames beneath it whose taps run commands
 * read from the list view's binding context. The whole card sits inside an XLabs gestures view
 * that reports single tap, long press and double tap to the page's
 * GesturesContentView_GestureRecognized handler. LoadDataTemplate reads styles, the list view and
 * that handler through root, so root must be set before it runs.
 */
using sApp.Favorite;
using sApp.Models;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class sShop_Client_SaleOrderStatusView : ContentPage
    {
        private sealed partial class OrderTemplateLoader
        {
            /// <summary>
            /// Page that supplies the named list view, the first place to look for styles, and the
            /// gesture handler.
            /// </summary>
            internal sShop_Client_SaleOrderStatusView root;
            internal object[] parentValues;
            /// <summary>
            /// Returns a new card on each call; every path-based binding without an explicit source
            /// resolves against the BindingContext the list gives each item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var interests = new GestureCollection
                {
                    CreateInterest(GestureType.SingleTap),
                    CreateInterest(GestureType.LongPress),
                    CreateInterest(GestureType.DoubleTap)
                };

                // Used later as the binding source for the action commands, so those commands come
                // from the page-level context rather than from the order item.
                var itemsListView = root.FindByName<Element>("ItemsListView");

                var contentGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                // Row 0 takes the remaining height for the card, and row 1 is sized to the action
                // row beneath it.
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var cardStack = new StackLayout { Style = FindStyle("itemsCardViewStackLayoutStyle") };

                // Keeps the item's Id in the visual tree while never showing it.
                var idLabel = new Label { Style = FindStyle("SmallLabelStyle"), IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                cardStack.Children.Add(idLabel);

                cardStack.Children.Add(CreateInfoRow("Khách hàng", "Customer"));
                cardStack.Children.Add(CreateInfoRow("Thời gian đặt hàng", "OrderDateEx"));
                cardStack.Children.Add(CreateInfoRow("Tổng tiền", "TotalAmountEx"));
                cardStack.Children.Add(CreateInfoRow("Trạng thái", "OrderStatus"));

                var cardFrame = new Frame { Style = FindStyle("FrameCardViewStyle"), Content = cardStack };
                // Lets each item pick its card colour through its own ChosenColor value.
                cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
                Grid.SetRow(cardFrame, 0);
                contentGrid.Children.Add(cardFrame);

                var actionsGrid = new Grid();
                Grid.SetRow(actionsGrid, 1);
                // The action row appears only while the item's IsDisplayExtra is true. Below, the
                // view and edit frames share the spare width equally, and the delete frame takes
                // only the width it needs.
                actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                actionsGrid.Children.Add(CreateActionFrame(0, "BindingContext.ViewCommand", IconFont.EyeCheck, null, "Xem lại", itemsListView));
                actionsGrid.Children.Add(CreateActionFrame(1, "BindingContext.EditCommand", IconFont.Pen, Color.Chocolate, "Chỉnh sửa", itemsListView));
                actionsGrid.Children.Add(CreateActionFrame(2, "BindingContext.DeleteCommand", IconFont.Delete, Color.Red, "Hủy", itemsListView));
                contentGrid.Children.Add(actionsGrid);

                var gesturesView = new GesturesContentView { Content = contentGrid };
                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                gesturesView.SetValue(Gestures.InterestsProperty, interests);
                // Attaches the page's handler, so gestures on any card reach one method on the
                // page.
                gesturesView.GestureRecognized += root.GesturesContentView_GestureRecognized;
                return gesturesView;
            }

            /// <summary>
            /// Builds a GestureInterest for the given type, setting it through its bindable
            /// property.
            /// </summary>
            private static GestureInterest CreateInterest(GestureType type)
            {
                var interest = new GestureInterest();
                interest.SetValue(GestureInterest.GestureTypeProperty, type);
                return interest;
            }

            /// <summary>
            /// Builds one two-column row: the fixed caption fills an Auto column, and the bound
            /// value is right-aligned in the Star column. For example, passing "TotalAmountEx"
            /// shows that property of the current item.
            /// </summary>
            private Grid CreateInfoRow(string caption, string path)
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var captionLabel = new Label
                {
                    Text = caption,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(captionLabel, 0);
                grid.Children.Add(captionLabel);

                var valueLabel = new Label
                {
                    Style = FindStyle("SmallLabelStyle"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                valueLabel.SetBinding(Label.TextProperty, path);
                Grid.SetColumn(valueLabel, 1);
                grid.Children.Add(valueLabel);

                return grid;
            }

            private Frame CreateActionFrame(int column, string commandPath, string icon, Color? iconColor, string text, Element itemsListView)
            {
                var stack = new StackLayout
                {
                    Style = FindStyle("itemsCardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label
                {
                    Style = FindStyle("IconLabel"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // A binding with a Source and no Path yields the source object itself, so the
                // label text is the icon string.
                iconLabel.SetBinding(Label.TextProperty, new Binding { Source = icon });
                // When iconColor is null, the colour set by the IconLabel style is left in place.
                if (iconColor.HasValue)
                {
                    iconLabel.TextColor = iconColor.Value;
                }
                stack.Children.Add(iconLabel);

                var textLabel = new Label
                {
                    Text = text,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                stack.Children.Add(textLabel);

                var frame = new Frame { Style = FindStyle("FrameCardViewStyle"), Content = stack };
                Grid.SetColumn(frame, column);

                var tap = new TapGestureRecognizer();
                // The command path is resolved on the list view element, so
                // "BindingContext.EditCommand" reads EditCommand from the list view's binding
                // context.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: itemsListView));
                frame.GestureRecognizers.Add(tap);

                return frame;
            }

            private Style FindStyle(string key)
            {
                object value;
                // Page-level resources take precedence. A key missing there, or a null dictionary,
                // falls through to the application resources.
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    return (Style)value;
                }
                return (Style)Application.Current.Resources[key];
            }
        }
    }
}
