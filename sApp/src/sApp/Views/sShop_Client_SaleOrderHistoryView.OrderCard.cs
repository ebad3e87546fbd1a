/*
 * Builds, in code, the visual tree for one order card in the sale-order history list, so each list
 * item can be produced from a data template. LoadDataTemplate wraps a two-row grid in a gesture
 * view that sends single-tap, long-press and double-tap events to a handler on the owning page.
 * The top row shows order fields bound to the item's own binding context. The bottom row holds
 * action controls whose commands are bound through the ItemsListView element to its binding
 * context. Every style is resolved by FindStyle, so the helpers need root set before any card is
 * built.
 */
namespace sApp.Views
{
    using sApp.Favorite;

    using Xamarin.Forms;

    public partial class sShop_Client_SaleOrderHistoryView : ContentPage
    {
        private sealed partial class OrderCardLoader
        {
            /// <summary>
            /// Owning page; it supplies the list view, the gesture handler and the first resource
            /// dictionary searched for styles, so it must be assigned before LoadDataTemplate runs.
            /// </summary>
            internal sShop_Client_SaleOrderHistoryView root;
            /// <summary>
            /// Creates a fresh card tree on each call, so cards share no controls; they share only
            /// root's gesture handler and the list view used as the command source.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Looked up once per card and used as the binding source for every action command,
                // so each command resolves on the list view's binding context rather than on the
                // order item.
                object itemsListView = root.FindByName("ItemsListView");

                var tapInterest = new global::XLabs.Forms.Behaviors.GestureInterest();
                tapInterest.SetValue(global::XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, global::XLabs.Forms.Controls.GestureType.SingleTap);
                var longPressInterest = new global::XLabs.Forms.Behaviors.GestureInterest();
                longPressInterest.SetValue(global::XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, global::XLabs.Forms.Controls.GestureType.LongPress);
                var doubleTapInterest = new global::XLabs.Forms.Behaviors.GestureInterest();
                doubleTapInterest.SetValue(global::XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, global::XLabs.Forms.Controls.GestureType.DoubleTap);

                // All three interests go into one collection, so a single GestureRecognized
                // handler receives every gesture kind and must tell them apart itself.
                var interests = new global::XLabs.Forms.Behaviors.GestureCollection();
                interests.Add(tapInterest);
                interests.Add(longPressInterest);
                interests.Add(doubleTapInterest);

                var gesturesView = new global::XLabs.Forms.Controls.GesturesContentView();
                gesturesView.SetValue(global::XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
                gesturesView.GestureRecognized += root.GesturesContentView_GestureRecognized;
                gesturesView.SetValue(global::XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

                // Row 0 takes the remaining (star) height for the summary, and row 1 is sized to
                // the action bar, so when the action bar is hidden the card is only the summary.
                var cardGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var summaryFrame = new Frame { Style = FindStyle("FrameCardViewStyle") };
                Grid.SetRow(summaryFrame, 0);
                // Background follows the item's ChosenColor, so the item alone decides how the
                // card is tinted.
                summaryFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var summaryStack = new StackLayout { Style = FindStyle("itemsCardViewStackLayoutStyle") };

                // The Id is bound but stays invisible, so it is held in the tree without being
                // shown.
                var idLabel = new Label { Style = FindStyle("SmallLabelStyle"), IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                summaryStack.Children.Add(idLabel);

                summaryStack.Children.Add(CreateInfoRow("Khách hàng", "Customer"));
                summaryStack.Children.Add(CreateInfoRow("Thời gian đặt hàng", "OrderDateEx"));
                summaryStack.Children.Add(CreateInfoRow("Tổng tiền", "TotalAmountEx"));
                summaryStack.Children.Add(CreateInfoRow("Trạng thái", "OrderStatus"));

                summaryFrame.Content = summaryStack;
                cardGrid.Children.Add(summaryFrame);

                var actionsGrid = new Grid();
                Grid.SetRow(actionsGrid, 1);
                // The whole action bar is shown or hidden per item through IsDisplayExtra,
                // whatever the visibility of the single controls inside it.
                actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
                // Auto, star, auto columns place the view frame at the left edge, the edit frame
                // in the stretching middle and the delete button at the right edge.
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var viewFrame = CreateActionFrame(IconFont.EyeCheck, "Xem lại", "BindingContext.ViewCommand", itemsListView, null);
                Grid.SetColumn(viewFrame, 0);
                actionsGrid.Children.Add(viewFrame);

                var editFrame = CreateActionFrame(IconFont.Pen, "Chỉnh sửa", "BindingContext.UpdateCommand", itemsListView, Color.Chocolate);
                Grid.SetColumn(editFrame, 1);
                editFrame.IsVisible = false;
                actionsGrid.Children.Add(editFrame);

                var deleteButton = new Button
                {
                    IsVisible = false,
                    Text = IconFont.Delete,
                    Style = FindStyle("IconButtonRed28"),
                    TextColor = Color.Red
                };
                Grid.SetColumn(deleteButton, 2);
                // No CommandParameter is bound, so DeleteCommand runs with a null parameter and
                // does not learn which order was tapped from this binding.
                deleteButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DeleteCommand", source: itemsListView));
                actionsGrid.Children.Add(deleteButton);

                cardGrid.Children.Add(actionsGrid);

                gesturesView.Content = cardGrid;
                return gesturesView;
            }

            /// <summary>
            /// Makes one caption/value pair: a fixed caption in an auto-width column and a value
            /// label bound to path on the item, right-aligned in a star column.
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

            /// <summary>
            /// Builds a tappable frame with an icon and a caption; the tap runs the command at
            /// commandPath on itemsListView, again with no command parameter.
            /// </summary>
            private Frame CreateActionFrame(string icon, string caption, string commandPath, object itemsListView, Color? iconColor)
            {
                var frame = new Frame { Style = FindStyle("FrameCardViewStyle") };

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: itemsListView));
                frame.GestureRecognizers.Add(tap);

                var stack = new StackLayout
                {
                    Style = FindStyle("itemsCardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label { Style = FindStyle("IconLabel") };
                // Binding path "." with the icon string as source makes the label show that string
                // itself.
                iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
                // A null iconColor leaves whatever text color the IconLabel style gives.
                if (iconColor.HasValue)
                {
                    iconLabel.TextColor = iconColor.Value;
                }
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                stack.Children.Add(iconLabel);

                var captionLabel = new Label
                {
                    Text = caption,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                stack.Children.Add(captionLabel);

                frame.Content = stack;
                return frame;
            }

            /// <summary>
            /// Looks in the page's own resources first, so a page-level style overrides an
            /// application-level style with the same key.
            /// </summary>
            private Style FindStyle(string key)
            {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    return (Style)value;
                }
                // There is no fallback past the application dictionary, and a value that is not a
                // Style makes the cast throw.
                return (Style)Application.Current.Resources[key];
            }
        }
    }
}
