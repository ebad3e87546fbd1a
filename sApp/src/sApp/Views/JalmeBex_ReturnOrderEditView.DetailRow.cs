/*
 * Builds in code the visual tree for one row of a return order list. The row has a card with a
 * product picture, a hidden id, the name, price, quantity and a caption-plus-note line. Below the
 * card sits a row of delete, minus, quantity entry and plus controls, shown only when the item's
 * IsDisplayExtra is true. Display elements bind to properties of the row's item, while the three
 * buttons bind their commands to the BindingContext of ItemsListView and pass the row's item as
 * the parameter. The whole row is wrapped in a gestures view that routes single tap, long press
 * and double tap to GesturesContentView_GestureRecognized.
 */
using System;
using FFImageLoading.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ReturnOrderEditView : ContentPage
    {
        /// <summary>
        /// Each call creates a new, separate set of controls and handlers, so no two rows share an
        /// element; the caller receives the outermost gestures view typed as object.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Root of the row content; its BindingContext is inherited from the gestures view, and
            // the three buttons read that inherited value as their command parameter.
            var orderItem = new StackLayout
            {
                Margin = new Thickness(3)
            };

            var frmItem = new StackLayout
            {
                Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"]
            };
            // The text stack goes in the star column 1 of cardGrid, while the image, with no
            // column set, stays in the auto-sized column 0.
            Grid.SetColumn(frmItem, 1);

            var image = new CachedImage
            {
                LoadingPlaceholder = "nopicture.png",
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFill
            };
            image.SetBinding(CachedImage.SourceProperty, new Binding("ImageURI"));
            // Height and width both follow the text stack's Height, so the picture is a square as
            // tall as the text; a 90-unit-high stack gives a 90 by 90 image.
            image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
            image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));

            var idLabel = new Label
            {
                Style = (Style)Application.Current.Resources["MediumLabelStyle"],
                IsVisible = false
            };
            // Kept invisible, so Id sits in the row's tree without showing on screen.
            idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
            frmItem.Children.Add(idLabel);

            // Only column 1 (star) is filled; column 0 is auto-sized and empty, so it takes no
            // width. The price and quantity grids below repeat this layout.
            var nameGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            var nameLabel = new Label
            {
                Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"]
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            Grid.SetColumn(nameLabel, 1);
            nameGrid.Children.Add(nameLabel);
            frmItem.Children.Add(nameGrid);

            var priceGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            var priceLabel = new Label
            {
                Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"]
            };
            priceLabel.SetBinding(Label.TextProperty, new Binding("PriceOutEx"));
            Grid.SetColumn(priceLabel, 1);
            priceGrid.Children.Add(priceLabel);
            frmItem.Children.Add(priceGrid);

            var quantityGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            var quantityLabel = new Label
            {
                Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"]
            };
            quantityLabel.SetBinding(Label.TextProperty, new Binding("QuantityEx"));
            Grid.SetColumn(quantityLabel, 1);
            quantityGrid.Children.Add(quantityLabel);
            frmItem.Children.Add(quantityGrid);

            // The caption and note spans are joined by a one-space span, so caption "A" and note
            // "xyz" render as "A xyz" in a single label.
            var captionSpan = new Span
            {
                Style = (Style)Application.Current.Resources["IconLabel14"],
                TextColor = (Color)Application.Current.Resources["GrayColor"]
            };
            captionSpan.SetBinding(Span.TextProperty, new Binding("ChosenCaption"));

            var noteSpan = new Span
            {
                TextColor = (Color)Application.Current.Resources["GrayColor"]
            };
            noteSpan.SetBinding(Span.TextProperty, new Binding("Note"));

            var noteLabel = new Label
            {
                Style = (Style)Application.Current.Resources["MediumLabelStyle"],
                Margin = new Thickness(3, 0, 0, 0),
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        captionSpan,
                        new Span { Text = " " },
                        noteSpan
                    }
                }
            };
            frmItem.Children.Add(noteLabel);

            var cardGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            cardGrid.Children.Add(image);
            cardGrid.Children.Add(frmItem);

            var card = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColorNoMargin"],
                Content = cardGrid
            };
            // The item decides the card's highlight through ChosenColor, so a change to that
            // property recolours the row without rebuilding it.
            card.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));
            // Row 0 of itemGrid is star-sized, so the card takes the space that the auto-sized
            // controls row leaves.
            Grid.SetRow(card, 0);

            var deleteButton = new Button
            {
                Style = (Style)Application.Current.Resources["IconButtonPrimary19"],
                TextColor = Color.Red
            };
            // The "." path binds Text to the source object itself, so the button shows the icon
            // glyph value directly.
            deleteButton.SetBinding(Button.TextProperty, new Binding(".", source: Favorite.IconFont.Delete));
            // The row's own BindingContext is the item, not the page model, so the command is
            // taken from ItemsListView's BindingContext through an explicit source.
            deleteButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DeleteItemCommand", source: ItemsListView));
            // Passes the item inherited by orderItem, so the command knows which row was pressed.
            deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            // Button columns are 0, 2, 3 and 4; the empty star column 1 acts as a spacer that
            // pushes minus, entry and plus to the right, away from delete.
            Grid.SetColumn(deleteButton, 0);

            var decreaseButton = new Button
            {
                Style = (Style)Application.Current.Resources["IconButtonPrimary19"]
            };
            decreaseButton.SetBinding(Button.TextProperty, new Binding(".", source: Favorite.IconFont.MinusBox));
            decreaseButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DecreaseCommand", source: ItemsListView));
            decreaseButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            Grid.SetColumn(decreaseButton, 2);

            var quantityEntry = new Entry
            {
                Style = (Style)Application.Current.Resources["MediumEntryStyle"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Telephone
            };
            // An Entry's Text binds two-way by default, so typed digits are written back into
            // QuantityEx, which the quantity label above also shows.
            quantityEntry.SetBinding(Entry.TextProperty, new Binding("QuantityEx"));
            Grid.SetColumn(quantityEntry, 3);

            var increaseButton = new Button
            {
                Style = (Style)Application.Current.Resources["IconButtonPrimary19"]
            };
            increaseButton.SetBinding(Button.TextProperty, new Binding(".", source: Favorite.IconFont.PlusBox));
            increaseButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.IncreaseCommand", source: ItemsListView));
            increaseButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            Grid.SetColumn(increaseButton, 4);

            var buttonsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            buttonsGrid.Children.Add(deleteButton);
            buttonsGrid.Children.Add(decreaseButton);
            buttonsGrid.Children.Add(quantityEntry);
            buttonsGrid.Children.Add(increaseButton);

            var extraGrid = new Grid();
            // When IsDisplayExtra is false the grid is hidden, and the auto-sized row 1 of
            // itemGrid collapses, so only the card shows.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));
            Grid.SetRow(extraGrid, 1);
            extraGrid.Children.Add(buttonsGrid);

            var itemGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            itemGrid.Children.Add(card);
            itemGrid.Children.Add(extraGrid);

            orderItem.Children.Add(itemGrid);
            // Draws a 1-unit light gray line under each row as a separator.
            orderItem.Children.Add(new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(3, 3, 0, 0)
            });

            var gesturesView = new GesturesContentView();
            gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
            // Every built row adds its own subscription to the same page handler, which receives
            // the gesture from whichever row raised it.
            gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;
            // The gestures view listens for three gesture types: single tap, long press and double
            // tap.
            gesturesView.SetValue(Gestures.InterestsProperty, new GestureCollection
            {
                new GestureInterest { GestureType = GestureType.SingleTap },
                new GestureInterest { GestureType = GestureType.LongPress },
                new GestureInterest { GestureType = GestureType.DoubleTap }
            });
            // orderItem becomes the content, so it inherits this view's BindingContext. This is
            // the value the command parameters above depend on.
            gesturesView.Content = orderItem;

            return gesturesView;
        }
    }
}
