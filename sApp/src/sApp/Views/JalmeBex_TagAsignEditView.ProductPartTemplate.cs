/*
 * Builds in code the template for each product part in a list. Each item is a card with a picture,
 * the part name and the serial number, plus an action panel with edit and delete that appears only
 * when the item's IsDisplayExtra is true. Data bindings read the item's own BindingContext. Taps
 * run commands found on the list view's BindingContext and pass the item's data as the parameter.
 * Styles are looked up by key, first in the page's resources and then in the application's.
 */
using FFImageLoading.Forms;
using sApp.Favorite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_TagAsignEditView : ContentPage
    {
        private DataTemplate CreateProductPartTemplate()
        {
            // The factory lambda runs once for each item the list creates, so every element,
            // gesture handler and binding below is new for that item and shares no state with
            // other rows.
            return new DataTemplate(() =>
            {
                var orderItem = new StackLayout();

                // Local helper for tap commands. The command is bound through ItemsListView, so a
                // path like "BindingContext.X" resolves to command X on the list's binding
                // context. The parameter is bound to this item's BindingContext, which the tapped
                // command receives. It captures this item's orderItem, so each tap points at its
                // own row's data.
                TapGestureRecognizer CreateTap(string commandPath)
                {
                    var tap = new TapGestureRecognizer();
                    tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
                    tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                    return tap;
                }

                // Row 0 (star) holds the part card, and row 1 (auto) holds the action panel, which
                // takes no height while hidden.
                var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Part card
                var itemFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor") };
                Grid.SetRow(itemFrame, 0);
                // The card colour comes from the item's ChosenColor, so changing that property
                // repaints only this card.
                itemFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var frameGrid = new Grid();
                frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var frmItem = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };

                // The image shows nopicture.png while loading and is downsampled to its view size,
                // which keeps memory tied to the rendered size rather than the source size.
                var partImage = new CachedImage
                {
                    LoadingPlaceholder = "nopicture.png",
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                Grid.SetColumn(partImage, 0);
                partImage.SetBinding(CachedImage.SourceProperty, "ImageURI");
                // Height and width are both bound to the text stack's Height, so the picture stays
                // square and matches the text block. For example, a stack laid out 90 units tall
                // gives a 90 by 90 image.
                partImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                partImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
                // Tapping the picture sends this item to TakeAndUploadPartPictureCommand.
                partImage.GestureRecognizers.Add(CreateTap("BindingContext.TakeAndUploadPartPictureCommand"));
                frameGrid.Children.Add(partImage);

                // Wraps the text stack so that long press, double tap and single tap on the card
                // details raise GestureRecognized on the page's handler instead of a bound
                // command.
                var gesturesView = new GesturesContentView { ExcludeChildren = false };
                Grid.SetColumn(gesturesView, 1);
                gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;
                var interests = new GestureCollection
                {
                    new GestureInterest { GestureType = GestureType.LongPress },
                    new GestureInterest { GestureType = GestureType.DoubleTap },
                    new GestureInterest { GestureType = GestureType.SingleTap }
                };
                // Only the three gesture types listed in this collection are registered on the
                // view.
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                // The Id label is bound but never shown, so it holds the item's Id without taking
                // layout space.
                var idLabel = new Label { Style = FindStyle("MediumLabelStyle"), IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                frmItem.Children.Add(idLabel);

                // Caption in an auto-width column on the left and the bound value in a star column
                // pushed to the right. The serial grid below repeats this layout.
                var partGrid = new Grid { Margin = new Thickness(3) };
                partGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                partGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var partCaption = new Label
                {
                    Text = "Linh kiện",
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(partCaption, 0);
                partGrid.Children.Add(partCaption);
                var partName = new Label
                {
                    Style = FindStyle("MediumBlackLabelStyle"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(partName, 1);
                partName.SetBinding(Label.TextProperty, "ProductPartName");
                partGrid.Children.Add(partName);
                frmItem.Children.Add(partGrid);

                var serialGrid = new Grid { Margin = new Thickness(3) };
                serialGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                serialGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var serialCaption = new Label
                {
                    Text = "Số series",
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(serialCaption, 0);
                serialGrid.Children.Add(serialCaption);
                var serialNumber = new Label
                {
                    Style = FindStyle("MediumBlackLabelStyle"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(serialNumber, 1);
                serialNumber.SetBinding(Label.TextProperty, "SerialNumber");
                serialGrid.Children.Add(serialNumber);
                frmItem.Children.Add(serialGrid);

                // The gesture wrapper goes in column 1 next to the picture, and the whole grid
                // becomes the card's content. This nesting order determines which area each
                // gesture covers.
                gesturesView.Content = frmItem;
                frameGrid.Children.Add(gesturesView);
                itemFrame.Content = frameGrid;
                itemGrid.Children.Add(itemFrame);

                // Extra actions
                var extraGrid = new Grid { BackgroundColor = Color.Transparent };
                Grid.SetRow(extraGrid, 1);
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Bound to IsDisplayExtra, so the edit and delete panel appears for an item only
                // when its data turns the flag on.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                var editFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor"), Margin = new Thickness(3) };
                Grid.SetRow(editFrame, 0);
                // Tapping the edit card sends this item to EditProductPartOnTagCommand.
                editFrame.GestureRecognizers.Add(CreateTap("BindingContext.EditProductPartOnTagCommand"));
                var editRow = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle"), Orientation = StackOrientation.Horizontal };
                var editIcon = new Label
                {
                    Style = FindStyle("IconLabel14"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // SelfPath with IconFont.Pen as source binds the text to that value itself, so the
                // label always shows the pen icon.
                editIcon.SetBinding(Label.TextProperty, new Binding(Binding.SelfPath, source: IconFont.Pen));
                editRow.Children.Add(editIcon);
                editRow.Children.Add(new Label
                {
                    Text = "Cập nhật",
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                });
                var editContent = new StackLayout();
                editContent.Children.Add(editRow);
                editFrame.Content = editContent;
                extraGrid.Children.Add(editFrame);

                var deleteFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor"), Margin = new Thickness(3) };
                Grid.SetRow(deleteFrame, 1);
                // Tapping the delete card sends this item to DeleteProductPartOnTagCommand.
                deleteFrame.GestureRecognizers.Add(CreateTap("BindingContext.DeleteProductPartOnTagCommand"));
                var deleteRow = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle"), Orientation = StackOrientation.Horizontal };
                var deleteIcon = new Label
                {
                    Style = FindStyle("IconLabel14"),
                    TextColor = Color.Red,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // Same self binding as the edit icon, here showing IconFont.Delete in red.
                deleteIcon.SetBinding(Label.TextProperty, new Binding(Binding.SelfPath, source: IconFont.Delete));
                deleteRow.Children.Add(deleteIcon);
                deleteRow.Children.Add(new Label
                {
                    Text = "Xóa",
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                });
                var deleteContent = new StackLayout();
                deleteContent.Children.Add(deleteRow);
                deleteFrame.Content = deleteContent;
                extraGrid.Children.Add(deleteFrame);

                itemGrid.Children.Add(extraGrid);
                orderItem.Children.Add(itemGrid);
                // The outer StackLayout is the template root. Its BindingContext is the data that
                // CreateTap passes as every command parameter.
                return orderItem;
            });
        }

        /// <summary>
        /// Resolves a style by key, preferring the page's own resources over the application's.
        /// </summary>
        private Style FindStyle(string key)
        {
            // Page resources are checked only when Resources is not null. A value found under the
            // key is cast to Style, so a non-style entry throws InvalidCastException.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            // Fallback to the application dictionary. Its indexer throws when the key is missing
            // there as well, so every key used above must exist in one of the two places.
            return (Style)Application.Current.Resources[key];
        }
    }
}
