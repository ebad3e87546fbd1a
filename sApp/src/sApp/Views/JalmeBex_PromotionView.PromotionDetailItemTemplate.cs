/*
 * Builds, in code, the row template for the promotion detail list. Each row is a gesture-aware
 * container around a card showing an image, name, price, caption and note, with an optional
 * quantity editor below it and a thin separator after. Labels, the image and the entry bind to the
 * row's own item. The delete, decrease and increase buttons instead take their commands from
 * PromotionDetailListView's binding context, passing the row's item as the parameter. Single taps,
 * long presses and double taps on a row go to PromotionDetailListView_GestureRecognized.
 */
namespace sApp.Views
{
    using sApp.Favorite;
    using FFImageLoading.Forms;
    using XLabs.Forms.Behaviors;
    using XLabs.Forms.Controls;
    using Xamarin.Forms;

    public partial class JalmeBex_PromotionView : ContentPage
    {
        /// <summary>
        /// The lambda inside runs once for every row created, so each row gets its own controls and
        /// its own subscription to the gesture handler.
        /// </summary>
        private object LoadDataTemplate()
        {
            var itemTemplate = new DataTemplate(() =>
            {
                var gestureView = new GesturesContentView { ExcludeChildren = false };
                gestureView.GestureRecognized += PromotionDetailListView_GestureRecognized;
                // Only these three gesture types are registered as interests for the row, through
                // the attached Gestures.InterestsProperty.
                var interests = new GestureCollection
                {
                    new GestureInterest { GestureType = GestureType.SingleTap },
                    new GestureInterest { GestureType = GestureType.LongPress },
                    new GestureInterest { GestureType = GestureType.DoubleTap },
                };
                gestureView.SetValue(Gestures.InterestsProperty, interests);

                var orderItem = new StackLayout { Margin = new Thickness(3) };

                // Row 0 is a star row for the card. Row 1 is an Auto row for the quantity editor,
                // so it takes no height while that editor is hidden.
                var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var cardFrame = new Frame();
                Grid.SetRow(cardFrame, 0);
                cardFrame.SetDynamicResource(VisualElement.StyleProperty, "FrameCardViewStyleNoColorNoMargin");
                // A binding set directly on the element takes precedence over a style setter, so
                // ChosenColor wins over any background the card style sets.
                cardFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));

                var cardGrid = new Grid();
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var frmItem = new StackLayout();

                var image = new CachedImage
                {
                    LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("nopicture.png"),
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill,
                };
                image.SetBinding(CachedImage.SourceProperty, new Binding("ImageURI"));
                // Height and width both follow frmItem's Height, keeping the thumbnail square and
                // matched to the text column. For example, a text stack 90 units tall gives a 90
                // by 90 image. The image stays in the Auto column 0.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
                cardGrid.Children.Add(image);

                // frmItem sits in the star column 1, so the text takes whatever width the image
                // leaves.
                Grid.SetColumn(frmItem, 1);
                frmItem.SetDynamicResource(VisualElement.StyleProperty, "CardViewStackLayoutStyle");

                var idLabel = new Label();
                idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                idLabel.SetDynamicResource(VisualElement.StyleProperty, "MediumLabelStyle");
                // The Id label stays in the layout but is never shown.
                idLabel.IsVisible = false;
                frmItem.Children.Add(idLabel);

                // Column 0 of this grid holds nothing, so its Auto width is zero and the name
                // fills column 1. The price grid below is built the same way.
                var nameGrid = new Grid();
                nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var nameLabel = new Label();
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "MediumBlackLabelStyle");
                nameGrid.Children.Add(nameLabel);
                frmItem.Children.Add(nameGrid);

                var priceGrid = new Grid();
                priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var priceLabel = new Label();
                Grid.SetColumn(priceLabel, 1);
                priceLabel.SetBinding(Label.TextProperty, new Binding("Price"));
                priceLabel.SetDynamicResource(VisualElement.StyleProperty, "MediumGrayLabelStyle");
                priceGrid.Children.Add(priceLabel);
                frmItem.Children.Add(priceGrid);

                var noteLabel = new Label();
                noteLabel.SetDynamicResource(VisualElement.StyleProperty, "MediumLabelStyle");
                noteLabel.Margin = new Thickness(3, 0, 0, 0);
                // The note line joins three spans: the ChosenCaption text in the IconLabel14
                // style, a single space, then the Note text. Both bound spans are gray.
                var formattedText = new FormattedString();
                var captionSpan = new Span();
                captionSpan.SetBinding(Span.TextProperty, new Binding("ChosenCaption"));
                captionSpan.SetDynamicResource(Span.StyleProperty, "IconLabel14");
                captionSpan.SetDynamicResource(Span.TextColorProperty, "GrayColor");
                formattedText.Spans.Add(captionSpan);
                formattedText.Spans.Add(new Span { Text = " " });
                var noteSpan = new Span();
                noteSpan.SetBinding(Span.TextProperty, new Binding("Note"));
                noteSpan.SetDynamicResource(Span.TextColorProperty, "GrayColor");
                formattedText.Spans.Add(noteSpan);
                noteLabel.FormattedText = formattedText;
                frmItem.Children.Add(noteLabel);

                cardGrid.Children.Add(frmItem);
                cardFrame.Content = cardGrid;
                itemGrid.Children.Add(cardFrame);

                var extraGrid = new Grid();
                Grid.SetRow(extraGrid, 1);
                // The quantity editor is shown only when the item's IsDisplayExtra is true;
                // otherwise the Auto row collapses.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));

                // Column layout: delete in 0, an empty star gap in 1, minus in 2, the quantity
                // entry in star column 3, plus in 4. Spare width is split between the gap and the
                // entry.
                var quantityGrid = new Grid();
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var deleteButton = new Button();
                Grid.SetColumn(deleteButton, 0);
                // Path "." binds to the source object itself, so the button text is the
                // IconFont.Delete glyph value.
                deleteButton.SetBinding(Button.TextProperty, new Binding(".", source: IconFont.Delete));
                deleteButton.SetDynamicResource(VisualElement.StyleProperty, "IconButtonPrimary19");
                deleteButton.TextColor = Color.Red;
                // The command path is resolved on the list view's BindingContext, not the row's.
                // The parameter is the BindingContext that orderItem inherits, which is the row's
                // own item. The minus and plus buttons follow the same pattern.
                deleteButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DeleteItemCommand", source: PromotionDetailListView));
                deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                quantityGrid.Children.Add(deleteButton);

                var decreaseButton = new Button();
                Grid.SetColumn(decreaseButton, 2);
                decreaseButton.SetBinding(Button.TextProperty, new Binding(".", source: IconFont.MinusBox));
                decreaseButton.SetDynamicResource(VisualElement.StyleProperty, "IconButtonPrimary19");
                decreaseButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DecreaseCommand", source: PromotionDetailListView));
                decreaseButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                quantityGrid.Children.Add(decreaseButton);

                var quantityEntry = new Entry();
                Grid.SetColumn(quantityEntry, 3);
                // Entry.Text binds two-way by default, so typed quantities are written back to
                // QuantityEx.
                quantityEntry.SetBinding(Entry.TextProperty, new Binding("QuantityEx"));
                quantityEntry.SetDynamicResource(VisualElement.StyleProperty, "MediumEntryStyle");
                quantityEntry.VerticalOptions = LayoutOptions.FillAndExpand;
                quantityEntry.VerticalTextAlignment = TextAlignment.Center;
                quantityEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
                quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
                // The telephone keyboard offers a numeric pad, but the entry still accepts any
                // text.
                quantityEntry.Keyboard = Keyboard.Telephone;
                quantityGrid.Children.Add(quantityEntry);

                var increaseButton = new Button();
                Grid.SetColumn(increaseButton, 4);
                increaseButton.SetBinding(Button.TextProperty, new Binding(".", source: IconFont.PlusBox));
                increaseButton.SetDynamicResource(VisualElement.StyleProperty, "IconButtonPrimary19");
                increaseButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.IncreaseCommand", source: PromotionDetailListView));
                increaseButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                quantityGrid.Children.Add(increaseButton);

                extraGrid.Children.Add(quantityGrid);
                itemGrid.Children.Add(extraGrid);
                orderItem.Children.Add(itemGrid);

                // A one-unit light gray line marks the end of the row, below the card and the
                // quantity editor.
                var separator = new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray, Margin = new Thickness(3, 3, 0, 0), };
                orderItem.Children.Add(separator);

                // The gesture view wraps the whole row, so its gesture interests cover the card,
                // the quantity editor and the separator.
                gestureView.Content = orderItem;
                return gestureView;
            });
            return itemTemplate;
        }
    }
}
