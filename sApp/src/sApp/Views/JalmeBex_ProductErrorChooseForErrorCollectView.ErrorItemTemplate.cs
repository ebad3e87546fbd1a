/*
 * Builds, in code, the visual tree for one row of a list of product errors, as a data template
 * loader nested in the page. LoadDataTemplate wraps a vertical stack in a gesture view whose
 * recognized gestures go to the page's handler. Inside are a card of bound fields, a grid of three
 * action buttons that is shown only on demand, and a thin separator. The helpers build the
 * repeated parts: gesture interests, caption and value rows, and tappable action frames. Every
 * style is looked up by key through GetStyle, and root must be set before LoadDataTemplate runs,
 * since handlers, command sources and style lookups all read it.
 */
using Corcav.Behaviors;
using FFImageLoading.Forms;
using sApp.Favorite;
using sApp.Models;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_ProductErrorChooseForErrorCollectView : ContentPage
    {
        private sealed partial class ErrorItemTemplateLoader
        {
            internal object[] parentValues;
            /// <summary>
            /// The page that owns the list. It supplies the gesture handler, the list view used as
            /// the command source, and the first resource dictionary searched for styles.
            /// </summary>
            internal JalmeBex_ProductErrorChooseForErrorCollectView root;
            /// <summary>
            /// Returns a new tree on each call, so every list row gets its own controls. Bindings
            /// without an explicit source resolve against whatever item that row is bound to.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var gesturesView = new GesturesContentView();
                // A fresh name scope per row lets each copy register the name OrderItem without
                // clashing with other rows.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(gesturesView, nameScope);

                var orderItem = new StackLayout();
                nameScope.RegisterName("OrderItem", orderItem);
                // The registered name is copied into StyleId only when no StyleId is set yet.
                if (orderItem.StyleId == null)
                {
                    orderItem.StyleId = "OrderItem";
                }

                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // All rows share the page's handler, so it receives gestures from every item and
                // must tell them apart through the sender.
                gesturesView.GestureRecognized += root.GesturesContentView_GestureRecognized;

                var interests = new GestureCollection();
                interests.Add(CreateInterest(GestureType.LongPress));
                interests.Add(CreateInterest(GestureType.DoubleTap));
                interests.Add(CreateInterest(GestureType.SingleTap));
                // The view reports only the gesture kinds added here: long press, double tap and
                // single tap.
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                // Row 0 takes the remaining height for the info card, and row 1 sizes to the
                // action buttons below it.
                var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var infoFrame = new Frame { Style = GetStyle("FrameCardViewStyleNoColor") };
                Grid.SetRow(infoFrame, 0);
                // The card's background follows the item's ChosenColor, so the highlight comes
                // from the bound model and not from this layout.
                infoFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var infoContainer = new StackLayout();
                var infoStack = new StackLayout { Style = GetStyle("CardViewStackLayoutStyle") };

                // The Id is bound but never shown; it stays in the tree alongside the visible
                // fields.
                var idLabel = new Label { Style = GetStyle("MediumLabelStyle"), IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                infoStack.Children.Add(idLabel);

                // Each call adds one caption and value row; the second argument is the item
                // property bound to the value label.
                infoStack.Children.Add(CreateInfoRow("Mã lỗi", "Code"));
                infoStack.Children.Add(CreateInfoRow("Tên lỗi", "Name"));
                infoStack.Children.Add(CreateInfoRow("Ghi chú", "Note"));

                infoContainer.Children.Add(infoStack);
                infoFrame.Content = infoContainer;
                itemGrid.Children.Add(infoFrame);

                var actionsGrid = new Grid { BackgroundColor = Color.Transparent };
                Grid.SetRow(actionsGrid, 1);
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The three actions appear only while the item's IsDisplayExtra is true; otherwise
                // row 1 of the outer grid shows nothing.
                actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                // The arguments are the row in actionsGrid, the command path on the list view, the
                // icon text, the caption and an optional icon colour. Only the third call passes a
                // colour (red); the other two keep the style's colour.
                actionsGrid.Children.Add(CreateActionFrame(0, "BindingContext.ChooseProductErrorCommand", IconFont.Select, "Chọn", null));
                actionsGrid.Children.Add(CreateActionFrame(1, "BindingContext.EditCommand", IconFont.Pen, "Chỉnh sửa", null));
                actionsGrid.Children.Add(CreateActionFrame(2, "BindingContext.DeleteCommand", IconFont.Delete, "Xóa", Color.Red));

                itemGrid.Children.Add(actionsGrid);
                orderItem.Children.Add(itemGrid);

                // A one-unit light gray line under each row, indented 3 units from the left.
                var separator = new BoxView
                {
                    HeightRequest = 1d,
                    BackgroundColor = Color.LightGray,
                    Margin = new Thickness(3d, 0d, 0d, 0d)
                };
                orderItem.Children.Add(separator);

                gesturesView.Content = orderItem;
                return gesturesView;
            }

            private static GestureInterest CreateInterest(GestureType gestureType)
            {
                var interest = new GestureInterest();
                interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
                return interest;
            }

            /// <summary>
            /// Lays out one field: a fixed caption in an auto-width left column, and the bound
            /// value right-aligned in a star column that takes the rest of the width.
            /// </summary>
            private Grid CreateInfoRow(string caption, string path)
            {
                var row = new Grid { Margin = new Thickness(3d) };
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var captionLabel = new Label
                {
                    Text = caption,
                    Style = GetStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(captionLabel, 0);
                row.Children.Add(captionLabel);

                var valueLabel = new Label
                {
                    Style = GetStyle("MediumBlackLabelStyle"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, path);
                row.Children.Add(valueLabel);

                return row;
            }

            private Frame CreateActionFrame(int row, string commandPath, string icon, string caption, Color? iconColor)
            {
                var frame = new Frame
                {
                    Style = GetStyle("FrameCardViewStyleNoColor"),
                    Margin = new Thickness(3d)
                };
                Grid.SetRow(frame, row);

                var tap = new TapGestureRecognizer();
                // The source is the page's list view, not the row item. A path such as
                // BindingContext.EditCommand therefore finds the command on the list's binding
                // context, while the row's own context stays the item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: root.ItemsListView));
                frame.GestureRecognizers.Add(tap);

                var container = new StackLayout();
                var actionStack = new StackLayout
                {
                    Style = GetStyle("CardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label
                {
                    Style = GetStyle("IconLabel14"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // A binding with path "." and the icon string as its source sets the label text to
                // that string itself.
                iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
                if (iconColor.HasValue)
                {
                    iconLabel.TextColor = iconColor.Value;
                }
                actionStack.Children.Add(iconLabel);

                var captionLabel = new Label
                {
                    Text = caption,
                    Style = GetStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                actionStack.Children.Add(captionLabel);

                container.Children.Add(actionStack);
                frame.Content = container;
                return frame;
            }

            /// <summary>
            /// Page resources take precedence. The application dictionary is searched only when the
            /// page has no dictionary or no entry for the key. A value under the key that is not a
            /// Style makes the cast throw.
            /// </summary>
            private Style GetStyle(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
                {
                    return (Style)value;
                }
                return (Style)Application.Current.Resources[key];
            }
        }
    }
}
