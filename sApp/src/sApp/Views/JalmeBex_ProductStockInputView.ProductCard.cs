/*
 * Builds, in code, the row layout for a product stock list: a card with a square image beside a
 * stack of bound text lines, a hidden action panel below it, and a thin divider. LoadDataTemplate
 * assembles the card, calling CreateDetailGrid for each text line and CreateActionFrame for each
 * action button. Text, image and colours bind to properties of the row's item. Each action's tap
 * binds its command through ItemsListView's binding context and passes the row's item as the
 * parameter. Styles and colours are looked up by key in the application resources.
 */
using sApp.Favorite;
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductStockInputView : ContentPage
    {
        /// <summary>
        /// Each call builds a new view tree. orderItem is created first because the action frames
        /// bind their command parameter to its BindingContext, which becomes the row's item once
        /// the tree is attached.
        /// </summary>
        private object LoadDataTemplate()
        {
            var orderItem = new StackLayout { StyleId = "OrderItem" };

            var frmItem = new StackLayout
            {
                StyleId = "frmItem",
                Style = (Style)App.Current.Resources["CardViewStackLayoutStyle"],
            };
            // Puts the text stack in the card grid's star column, to the right of the image, which
            // stays in column 0 by default.
            Grid.SetColumn(frmItem, 1);

            var idLabel = new Label
            {
                Style = (Style)App.Current.Resources["MediumLabelStyle"],
                IsVisible = false,
            };
            // The Id is bound into the tree but never shown.
            idLabel.SetBinding(Label.TextProperty, "Id");
            frmItem.Children.Add(idLabel);
            frmItem.Children.Add(CreateDetailGrid("Tag", "MediumBlackLabelStyle"));
            frmItem.Children.Add(CreateDetailGrid("ProductName", "MediumGrayLabelStyle"));
            frmItem.Children.Add(CreateDetailGrid("ProductOwnerName", "MediumGrayLabelStyle"));

            // The caption and the note share one label, joined by a literal space span, so they
            // render as a single line.
            var captionSpan = new Span
            {
                Style = (Style)App.Current.Resources["IconLabel14"],
                TextColor = (Color)App.Current.Resources["GrayColor"],
            };
            captionSpan.SetBinding(Span.TextProperty, "ChosenCaption");

            var noteSpan = new Span
            {
                TextColor = (Color)App.Current.Resources["GrayColor"],
            };
            noteSpan.SetBinding(Span.TextProperty, "Note");

            frmItem.Children.Add(new Label
            {
                Style = (Style)App.Current.Resources["MediumLabelStyle"],
                Margin = new Thickness(3, 0, 0, 0),
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        captionSpan,
                        new Span
                        {
                            Text = " ",
                        },
                        noteSpan
                    }
                }
            });

            var image = new CachedImage
            {
                LoadingPlaceholder = "nopicture.png",
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFill,
            };
            image.SetBinding(CachedImage.SourceProperty, "ImageURI");
            // Both width and height follow the text stack's Height, so the image is a square as
            // tall as the text. For example, a stack laid out 120 units high gives a 120×120
            // image. Height is -1 before layout, which leaves both requests unset until the first
            // layout pass.
            image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
            image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));

            var itemFrame = new Frame
            {
                Style = (Style)App.Current.Resources["FrameCardViewStyleNoColorNoMargin"],
                Content = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    Children =
                    {
                        image,
                        frmItem
                    }
                }
            };
            // The card's background follows the item's ChosenColor.
            itemFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
            Grid.SetRow(itemFrame, 0);

            // The action panel starts hidden and sits in the row below the card; its visibility
            // follows the item's IsDisplayExtra flag.
            var actionGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                Children =
                {
                    CreateActionFrame("BindingContext.EditProductPartOnTagCommand", orderItem, IconFont.Pen, null, "Cập nhật", 0),
                    CreateActionFrame("BindingContext.DeleteProductPartOnTagCommand", orderItem, IconFont.Delete, Color.Red, "Xóa", 1)
                }
            };
            Grid.SetRow(actionGrid, 1);
            actionGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

            // Row 0 is a star row that holds the card, and row 1 is an Auto row that holds the
            // action panel. While that panel is hidden, the Auto row collapses and only the card
            // shows.
            orderItem.Children.Add(new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    itemFrame,
                    actionGrid
                }
            });
            // One-unit grey divider under each row.
            orderItem.Children.Add(new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray });

            return orderItem;
        }

        /// <summary>
        /// Wraps one bound label in a two-column grid. Nothing occupies the Auto column, so it
        /// takes no width and the label fills the star column. An absent styleKey makes the
        /// resource lookup throw.
        /// </summary>
        private static Grid CreateDetailGrid(string path, string styleKey)
        {
            var label = new Label
            {
                Style = (Style)App.Current.Resources[styleKey],
            };
            label.SetBinding(Label.TextProperty, path);
            Grid.SetColumn(label, 1);

            return new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children =
                {
                    label
                }
            };
        }

        /// <summary>
        /// Builds one tappable action button for the given row of the action grid. The command is
        /// read by path from ItemsListView; for example,
        /// "BindingContext.DeleteProductPartOnTagCommand" fetches that command from the list view's
        /// binding context. The parameter is orderItem's BindingContext, the row's item.
        /// </summary>
        private Frame CreateActionFrame(string commandPath, View orderItem, string icon, Color? iconColor, string caption, int row)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));

            var iconLabel = new Label
            {
                Style = (Style)App.Current.Resources["IconLabel14"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            // A null iconColor keeps whatever colour the IconLabel14 style gives. The delete
            // action passes Red, and the edit action passes null.
            if (iconColor.HasValue)
                iconLabel.TextColor = iconColor.Value;
            // With the icon string as the source and "." as the path, the binding yields the
            // string itself, so the label shows the icon glyph.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));

            var frame = new Frame
            {
                Style = (Style)App.Current.Resources["FrameCardViewStyleNoColor"],
                Margin = 3,
                Content = new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            Style = (Style)App.Current.Resources["CardViewStackLayoutStyle"],
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                iconLabel,
                                new Label
                                {
                                    Text = caption,
                                    Style = (Style)App.Current.Resources["MediumGrayLabelStyle"],
                                    HorizontalOptions = LayoutOptions.Start,
                                    HorizontalTextAlignment = TextAlignment.Start,
                                    VerticalOptions = LayoutOptions.Center,
                                }
                            }
                        }
                    }
                }
            };
            // The tap is attached to the whole frame, so touching the icon or the caption fires
            // the command.
            frame.GestureRecognizers.Add(tap);
            // The row argument places the button in the action grid: 0 for edit, 1 for delete.
            Grid.SetRow(frame, row);
            return frame;
        }
    }
}
