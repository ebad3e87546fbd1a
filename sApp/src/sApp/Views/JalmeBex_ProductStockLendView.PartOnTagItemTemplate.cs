/*
 * Builds, in code, the visual tree for one row of a list of part-on-tag items: a card with a
 * square image and bound text, a hidden pair of edit and delete buttons, and a thin divider
 * underneath. LoadDataTemplate assembles the tree, and CreateValueRow and CreateActionFrame build
 * the repeated pieces. GetStyle and GetResource pull styles and colors by key from the
 * application-wide resource dictionary. The buttons bind their commands to the BindingContext of a
 * control named ItemsListView, found through the objects in parentValues, so parentValues must be
 * filled before LoadDataTemplate runs.
 */
using sApp.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Favorite;
using FFImageLoading.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductStockLendView : ContentPage
    {
        private sealed partial class PartOnTagItemTemplate
        {
            /// <summary>
            /// Searched in array order by FindInParents; entries that are not Elements are skipped.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                // Created first because both action buttons bind their command parameter to this
                // root's BindingContext, so a tap hands the row's own item to the command.
                var orderItem = new StackLayout();

                // Row 0 (star) holds the card; row 1 (auto) holds the action buttons.
                var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var cardFrame = new Frame { Style = GetStyle("FrameCardViewStyleNoColorNoMargin") };
                Grid.SetRow(cardFrame, 0);
                // The card background follows the item's ChosenColor.
                cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var cardGrid = new Grid();
                // Column 0 (auto) takes the image, column 1 (star) the text stack.
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var frmItem = new StackLayout { Style = GetStyle("CardViewStackLayoutStyle") };
                Grid.SetColumn(frmItem, 1);

                var image = new CachedImage
                {
                    LoadingPlaceholder = ImageSource.FromFile("nopicture.png"),
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                image.SetBinding(CachedImage.SourceProperty, "ImageURI");
                // Width and height are both bound to the text stack's rendered Height, so the
                // image stays square and as tall as the text beside it; a stack 80 units high
                // gives an 80 by 80 image.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
                // No column is set, so the image sits in column 0.
                cardGrid.Children.Add(image);

                // Invisible, but it keeps the item's Id in the row's visual tree.
                var idLabel = new Label { Style = GetStyle("MediumLabelStyle"), IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                frmItem.Children.Add(idLabel);

                // Tag, product name and owner name appear top to bottom in this order.
                frmItem.Children.Add(CreateValueRow("Tag", "MediumBlackLabelStyle"));
                frmItem.Children.Add(CreateValueRow("ProductName", "MediumGrayLabelStyle"));
                frmItem.Children.Add(CreateValueRow("ProductOwnerName", "MediumGrayLabelStyle"));

                // The resource under GrayColor must hold a Color or this cast throws.
                var grayColor = (Color)GetResource("GrayColor");

                // Caption and note share one label: the caption in the icon style, a literal
                // space, then the note, all in gray.
                var captionSpan = new Span { Style = GetStyle("IconLabel14"), TextColor = grayColor };
                captionSpan.SetBinding(Span.TextProperty, "ChosenCaption");

                var noteSpan = new Span { TextColor = grayColor };
                noteSpan.SetBinding(Span.TextProperty, "Note");

                var formattedText = new FormattedString();
                formattedText.Spans.Add(captionSpan);
                formattedText.Spans.Add(new Span { Text = " " });
                formattedText.Spans.Add(noteSpan);

                var noteLabel = new Label
                {
                    Style = GetStyle("MediumLabelStyle"),
                    Margin = new Thickness(3, 0, 0, 0),
                    FormattedText = formattedText
                };
                frmItem.Children.Add(noteLabel);

                cardGrid.Children.Add(frmItem);
                cardFrame.Content = cardGrid;
                itemGrid.Children.Add(cardFrame);

                // Hidden by default; shown while the item's IsDisplayExtra flag is set.
                var actionsGrid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    IsVisible = false
                };
                Grid.SetRow(actionsGrid, 1);
                // The binding replaces the initial false whenever the item's IsDisplayExtra
                // changes.
                actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Looked up once per row; if no entry in parentValues finds the name, null becomes
                // the source of both command bindings.
                var itemsListView = FindInParents("ItemsListView");

                // Edit goes in row 0 with the style's icon color; delete goes in row 1 with a red
                // icon.
                var editFrame = CreateActionFrame(IconFont.Pen, null, "Cập nhật",
                    "BindingContext.EditProductPartOnTagCommand", itemsListView, orderItem);
                Grid.SetRow(editFrame, 0);
                actionsGrid.Children.Add(editFrame);

                var deleteFrame = CreateActionFrame(IconFont.Delete, Color.Red, "Xóa",
                    "BindingContext.DeleteProductPartOnTagCommand", itemsListView, orderItem);
                Grid.SetRow(deleteFrame, 1);
                actionsGrid.Children.Add(deleteFrame);

                itemGrid.Children.Add(actionsGrid);
                orderItem.Children.Add(itemGrid);

                // A 1-unit light gray line that separates this row from the next.
                orderItem.Children.Add(new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.LightGray
                });

                return orderItem;
            }

            /// <summary>
            /// Builds a two-column grid with the label in the star column; nothing is placed in the
            /// auto column.
            /// </summary>
            private static Grid CreateValueRow(string path, string styleKey)
            {
                var row = new Grid();
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var valueLabel = new Label { Style = GetStyle(styleKey) };
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, path);
                row.Children.Add(valueLabel);

                return row;
            }

            private static Frame CreateActionFrame(string icon, Color? iconColor, string caption,
                string commandPath, object commandSource, Element parameterSource)
            {
                var frame = new Frame
                {
                    Style = GetStyle("FrameCardViewStyleNoColor"),
                    Margin = new Thickness(3)
                };

                var tap = new TapGestureRecognizer();
                // The path is resolved against commandSource, so the command comes from that
                // control's BindingContext, not from the row's item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: commandSource));
                // Bound rather than read once, so the parameter follows the row's BindingContext
                // when it is assigned or changes.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: parameterSource));
                frame.GestureRecognizers.Add(tap);

                var row = new StackLayout
                {
                    Style = GetStyle("CardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label { Style = GetStyle("IconLabel14") };
                // Path "." binds to the icon string itself, giving the same text as a direct
                // assignment.
                iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
                // With no color given, the label keeps the color from IconLabel14.
                if (iconColor.HasValue)
                    iconLabel.TextColor = iconColor.Value;
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                row.Children.Add(iconLabel);

                row.Children.Add(new Label
                {
                    Text = caption,
                    Style = GetStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                });

                var content = new StackLayout();
                content.Children.Add(row);
                frame.Content = content;

                return frame;
            }

            /// <summary>
            /// Returns the first non-null match from FindByName; once an entry matches, the later
            /// entries are not searched.
            /// </summary>
            private object FindInParents(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is Element element)
                    {
                        var found = element.FindByName<object>(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            private static object GetResource(string key)
            {
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// A value that is not a Style makes this cast throw.
            /// </summary>
            private static Style GetStyle(string key)
            {
                return (Style)GetResource(key);
            }
        }
    }
}
