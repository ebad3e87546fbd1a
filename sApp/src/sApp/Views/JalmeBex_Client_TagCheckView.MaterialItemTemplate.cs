/*
 * Builds, in code, the visual tree for one material entry in a list. The result is a card with a
 * tappable picture, three caption/value rows bound to the entry, and a strip of edit and delete
 * actions whose visibility is bound to the entry. LoadDataTemplate creates the root stack and
 * gives it its own name scope, then assembles nested grids and frames, using helpers for gesture
 * interests, info rows and action frames. Styles and the list view reference are looked up through
 * parentValues, which must be set before LoadDataTemplate runs. Commands bind to the list view's
 * BindingContext, while each command parameter is the entry's own BindingContext.
 */
using FFImageLoading.Forms;
using sApp.Favorite;
using Xamarin.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_Client_TagCheckView : ContentPage
    {
        private sealed partial class MaterialItemTemplate
        {
            /// <summary>
            /// Searched front to back by FindReference and FindStyle, and the first match wins. It
            /// must not be null, or both lookups throw in their foreach.
            /// </summary>
            internal object[] parentValues;
            internal JalmeBex_Client_TagCheckView root;
            /// <summary>
            /// Returns orderItem, the root StackLayout. Every call builds a fresh tree with its own
            /// name scope, so the names registered below never clash between entries.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var orderItem = new StackLayout();
                var frmItem = new StackLayout();

                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(orderItem, nameScope);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("OrderItem2", orderItem);
                // StyleId is filled from the registered name only when nothing set it already, so
                // an existing value is kept.
                if (orderItem.StyleId == null)
                {
                    orderItem.StyleId = "OrderItem2";
                }
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("frmItem2", frmItem);
                if (frmItem.StyleId == null)
                {
                    frmItem.StyleId = "frmItem2";
                }

                // This list view is the binding source for all three command bindings below. If no
                // parent scope knows the name, the value is null.
                var itemsListView = FindReference("ItemsListView2");

                // Row 0 (Star) holds the card, and row 1 (Auto) holds the action strip beneath it.
                var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var itemFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor") };
                Grid.SetRow(itemFrame, 0);
                // The card background follows the entry's ChosenColor property, so the style is
                // used without a colour of its own.
                itemFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var contentGrid = new Grid();
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var image = new CachedImage
                {
                    LoadingPlaceholder = "nopicture.png",
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                Grid.SetColumn(image, 0);
                image.SetBinding(CachedImage.SourceProperty, "ImageURI");
                // Width and height are both bound to frmItem's Height, so the picture stays square
                // beside the info rows. For example, a stack 90 high gives a 90 by 90 image.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));

                var pictureTap = new TapGestureRecognizer();
                // Tapping the picture runs the list-level command and passes it this entry's
                // BindingContext as the parameter.
                pictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadMaterialPictureCommand", source: itemsListView));
                pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                image.GestureRecognizers.Add(pictureTap);
                contentGrid.Children.Add(image);

                var gesturesView = new GesturesContentView();
                Grid.SetColumn(gesturesView, 1);
                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);

                // Single tap, long press and double tap are registered on gesturesView, which
                // wraps the info stack.
                var interests = new GestureCollection();
                interests.Add(CreateInterest(GestureType.SingleTap));
                interests.Add(CreateInterest(GestureType.LongPress));
                interests.Add(CreateInterest(GestureType.DoubleTap));
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                frmItem.Style = FindStyle("CardViewStackLayoutStyle");
                frmItem.SetBinding(VisualElement.HeightRequestProperty, new Binding("abc", BindingMode.OneWayToSource));

                // Keeps the entry's Id in the tree through its binding while never showing it.
                var idLabel = new Label { Style = FindStyle("MediumLabelStyle"), IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                frmItem.Children.Add(idLabel);

                // Each call adds one caption/value row, and the value comes from the named
                // property of the entry.
                frmItem.Children.Add(CreateInfoRow("Nguyên liệu", "ProductMaterialName"));
                frmItem.Children.Add(CreateInfoRow("Số series", "SerialNumber"));
                frmItem.Children.Add(CreateInfoRow("Ghi chú", "Note"));

                // Nesting order: frmItem inside gesturesView, inside column 1 of contentGrid,
                // inside itemFrame, inside row 0 of itemGrid.
                gesturesView.Content = frmItem;
                contentGrid.Children.Add(gesturesView);
                itemFrame.Content = contentGrid;
                itemGrid.Children.Add(itemFrame);

                var extraGrid = new Grid { BackgroundColor = Color.Transparent };
                Grid.SetRow(extraGrid, 1);
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The whole action strip shows or hides with the entry's IsDisplayExtra value.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                // The edit action goes in row 0 with the style's icon colour. The delete action
                // goes in row 1 with a red icon. Both pass this entry to their command.
                extraGrid.Children.Add(CreateActionFrame(0, "BindingContext.EditProductMaterialOnTagCommand", IconFont.Pen, "Cập nhật", itemsListView, orderItem, null));
                extraGrid.Children.Add(CreateActionFrame(1, "BindingContext.DeleteProductMaterialOnTagCommand", IconFont.Delete, "Xóa", itemsListView, orderItem, Color.Red));

                itemGrid.Children.Add(extraGrid);
                orderItem.Children.Add(itemGrid);
                return orderItem;
            }

            /// <summary>
            /// Builds one GestureInterest with its GestureType set through the bindable property.
            /// </summary>
            private static GestureInterest CreateInterest(GestureType gestureType)
            {
                var interest = new GestureInterest();
                interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
                return interest;
            }

            /// <summary>
            /// Lays out the caption in an Auto column on the left and the bound value in a Star
            /// column, right-aligned. A long value therefore takes the remaining width while the
            /// caption keeps its natural size.
            /// </summary>
            private Grid CreateInfoRow(string caption, string valuePath)
            {
                var row = new Grid { Margin = new Thickness(3) };
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var captionLabel = new Label
                {
                    Text = caption,
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(captionLabel, 0);
                row.Children.Add(captionLabel);

                var valueLabel = new Label
                {
                    Style = FindStyle("MediumBlackLabelStyle"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                row.Children.Add(valueLabel);

                return row;
            }

            /// <summary>
            /// The row argument picks the row of extraGrid, and commandPath is resolved against
            /// itemsListView. When iconColor is null, the icon keeps the colour from the
            /// IconLabel14 style.
            /// </summary>
            private Frame CreateActionFrame(int row, string commandPath, string icon, string caption, object itemsListView, View orderItem, Color? iconColor)
            {
                var frame = new Frame
                {
                    Style = FindStyle("FrameCardViewStyleNoColor"),
                    Margin = new Thickness(3)
                };
                // The row is set on the frame as an attached property, so it takes effect once the
                // caller adds the frame to a grid.
                Grid.SetRow(frame, row);

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: itemsListView));
                // The command parameter is the entry's BindingContext, read from orderItem, not
                // from the frame.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                frame.GestureRecognizers.Add(tap);

                var innerStack = new StackLayout
                {
                    Style = FindStyle("CardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label
                {
                    Text = icon,
                    Style = FindStyle("IconLabel14"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                if (iconColor.HasValue)
                {
                    iconLabel.TextColor = iconColor.Value;
                }
                innerStack.Children.Add(iconLabel);

                innerStack.Children.Add(new Label
                {
                    Text = caption,
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                });

                // The inner row of icon and caption is wrapped in one more stack before it becomes
                // the frame content.
                var outerStack = new StackLayout();
                outerStack.Children.Add(innerStack);
                frame.Content = outerStack;
                return frame;
            }

            /// <summary>
            /// Walks parentValues in order, skipping any item that is not a BindableObject or has
            /// no name scope. It returns the first non-null match, or null when none is found.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    var bindable = parent as BindableObject;
                    if (bindable == null)
                        continue;
                    var scope = Xamarin.Forms.Internals.NameScope.GetNameScope(bindable);
                    var value = scope?.FindByName(name);
                    if (value != null)
                        return value;
                }
                return null;
            }

            /// <summary>
            /// Returns from the first VisualElement whose Resources contain the key. If that value
            /// is not a Style, the result is null and later parents are not tried. A null result
            /// leaves the control's default look.
            /// </summary>
            private Style FindStyle(string key)
            {
                object value;
                foreach (var parent in parentValues)
                {
                    var element = parent as VisualElement;
                    if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                        return value as Style;
                }
                // Checked only when no parent held the key. Application.Current may be null, and
                // then the result is null.
                var resources = Application.Current?.Resources;
                if (resources != null && resources.TryGetValue(key, out value))
                    return value as Style;
                return null;
            }
        }
    }
}
