/*
 * Builds, in code, the view for each product row of a list: a ViewCell wrapping a gesture-aware
 * content view whose two-row grid holds a product card on top and an action bar below.
 * LoadDataTemplate assembles the tree and uses the helpers for gesture interests, caption/value
 * rows, tappable action frames and style lookup. The gesture handler, the action commands and
 * every style lookup reach the page through root, so root must be set before LoadDataTemplate runs
 * or the handler hookup throws. Card bindings resolve against the row's item, while the action
 * taps bind through the page's ItemsListView.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FFImageLoading.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class sStore_ProductView : ContentPage
    {
        private sealed partial class ProductItemTemplate
        {
            /// <summary>
            /// Owning page, read by LoadDataTemplate, CreateActionFrame and FindStyle without a
            /// null check.
            /// </summary>
            internal sStore_ProductView root;

            /// <summary>
            /// Creates a fresh cell and control tree on every call, so no two rows share controls;
            /// the cell is returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                // A new NameScope per cell lets every row register the name "frmItem"; one scope
                // shared by all rows would hold that name only once.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                var gestureView = new GesturesContentView();
                gestureView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // All gestures from every row go to one page handler, which has to tell rows apart
                // from the sender or the event data.
                gestureView.GestureRecognized += root.GesturesContentView_GestureRecognized;

                // The view is told to watch for single tap, long press and double tap, each
                // wrapped in a GestureInterest by CreateInterest.
                var interests = new GestureCollection();
                interests.Add(CreateInterest(GestureType.SingleTap));
                interests.Add(CreateInterest(GestureType.LongPress));
                interests.Add(CreateInterest(GestureType.DoubleTap));
                gestureView.SetValue(Gestures.InterestsProperty, interests);

                var mainGrid = new Grid
                {
                    Padding = new Thickness(3),
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // Row 0 takes the remaining height for the card; row 1 is Auto, so it sizes to the
                // action bar and takes no height while the bar is hidden.
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Product card
                var cardFrame = new Frame { Style = FindStyle("FrameCardViewStyle") };
                Grid.SetRow(cardFrame, 0);
                // The card background follows the item's ChosenColor, so highlighting comes from
                // item data.
                cardFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));

                var cardGrid = new Grid();
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var frmItem = new StackLayout { Style = FindStyle("itemsCardViewStackLayoutStyle") };
                ((INameScope)nameScope).RegisterName("frmItem", frmItem);
                // The name is only a fallback StyleId, used when the applied style did not set
                // one.
                if (frmItem.StyleId == null)
                {
                    frmItem.StyleId = "frmItem";
                }
                // frmItem takes the star column; the image sets no column, so it lands in column
                // 0, the Auto one.
                Grid.SetColumn(frmItem, 1);

                var image = new CachedImage
                {
                    DownsampleWidth = 320d,
                    Aspect = Aspect.AspectFill
                };
                image.SetBinding(CachedImage.SourceProperty, new Binding("ImageURI"));
                // Width and height both bind to frmItem's Height, so the image is a square as tall
                // as the text stack: a 120-unit stack gives a 120x120 image, cropped to fill by
                // AspectFill.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
                cardGrid.Children.Add(image);

                var idLabel = new Label
                {
                    Style = FindStyle("SmallLabelStyle"),
                    IsVisible = false
                };
                idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                frmItem.Children.Add(idLabel);

                // Each call adds a caption/value pair whose value is bound to the named item
                // property.
                frmItem.Children.Add(CreateInfoRow("Tên SP", "Name"));
                frmItem.Children.Add(CreateInfoRow("Giá bán", "PriceOutEx"));
                frmItem.Children.Add(CreateInfoRow("Đơn vị", "Unit"));
                frmItem.Children.Add(CreateInfoRow("Nhóm SP", "ProductGroup"));

                // EndAndExpand lets the caption take the leftover space in the stack and sit at
                // its bottom, below the four info rows.
                var captionLabel = new Label
                {
                    Style = FindStyle("InConFontLabel"),
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(captionLabel, 3);
                captionLabel.SetBinding(Label.TextProperty, new Binding("ChosenCaption"));
                frmItem.Children.Add(captionLabel);

                cardGrid.Children.Add(frmItem);
                cardFrame.Content = cardGrid;
                mainGrid.Children.Add(cardFrame);

                // Action buttons
                var actionGrid = new Grid();
                Grid.SetRow(actionGrid, 1);
                // The bar shows only while the item's IsDisplayExtra is true.
                actionGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Columns 0 to 2 hold the three actions; the first passes no color, so its icon
                // keeps the IconLabel style's color.
                actionGrid.Children.Add(CreateActionFrame(0, "BindingContext.TakeAndUploadPictureCommand", sApp.Favorite.IconFont.Image, null, "Chọn ảnh"));
                actionGrid.Children.Add(CreateActionFrame(1, "BindingContext.UpdateCommand", sApp.Favorite.IconFont.Pen, Color.Chocolate, "Chỉnh sửa"));
                actionGrid.Children.Add(CreateActionFrame(2, "BindingContext.DeleteCommand", sApp.Favorite.IconFont.Delete, Color.Red, "Xóa"));

                mainGrid.Children.Add(actionGrid);

                gestureView.Content = mainGrid;
                cell.View = gestureView;
                return cell;
            }

            /// <summary>
            /// Wraps one gesture type in a GestureInterest through its bindable property.
            /// </summary>
            private static GestureInterest CreateInterest(GestureType gestureType)
            {
                var interest = new GestureInterest();
                interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
                return interest;
            }

            /// <summary>
            /// The Auto column keeps the caption at its natural width and the star column gives the
            /// value the rest, right-aligned.
            /// </summary>
            private Grid CreateInfoRow(string caption, string valuePath)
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

                var valueLabel = new Label
                {
                    Style = FindStyle("SmallLabelStyle"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
                row.Children.Add(valueLabel);

                return row;
            }

            /// <summary>
            /// Builds one action button in the given column whose tap runs the command found at
            /// commandPath.
            /// </summary>
            private Frame CreateActionFrame(int column, string commandPath, string icon, Color? iconColor, string caption)
            {
                var frame = new Frame { Style = FindStyle("FrameCardViewStyle") };
                Grid.SetColumn(frame, column);

                var tap = new TapGestureRecognizer();
                // With ItemsListView as source, "BindingContext.X" resolves X on the list's
                // context instead of on the product; no CommandParameter is set here.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: root.ItemsListView));
                frame.GestureRecognizers.Add(tap);

                var content = new StackLayout
                {
                    Style = FindStyle("itemsCardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label { Style = FindStyle("IconLabel") };
                // A binding with a Source and no path yields the source itself, so the label shows
                // the icon string unchanged.
                iconLabel.SetBinding(Label.TextProperty, new Binding { Source = icon });
                if (iconColor.HasValue)
                {
                    iconLabel.TextColor = iconColor.Value;
                }
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                content.Children.Add(iconLabel);

                content.Children.Add(new Label
                {
                    Text = caption,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                });

                frame.Content = content;
                return frame;
            }

            /// <summary>
            /// Page resources are searched before application resources, so a page key overrides an
            /// app key of the same name; a missing key returns null, which leaves the control
            /// unstyled, and a non-Style value under the key throws InvalidCastException at the
            /// cast.
            /// </summary>
            private Style FindStyle(string key)
            {
                object value;
                if (root.Resources.TryGetValue(key, out value))
                {
                    return (Style)value;
                }
                // Application.Current is checked since no application object may exist yet.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return (Style)value;
                }
                return null;
            }
        }
    }
}
