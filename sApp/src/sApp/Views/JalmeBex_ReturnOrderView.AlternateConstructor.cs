/*
 * Sets up the return-order page and builds, in code, the visual template for each order item row.
 * The constructor loads the XAML and gives the page a new JalmeBex_ReturnOrderModel as its binding
 * context. CreateOrderItemTemplate returns a DataTemplate whose factory builds a new gesture-aware
 * view for each row: a coloured card with an image, name, price, quantity and a caption-plus-note
 * line, and below it a strip of delete, decrease, quantity entry and increase controls. That strip
 * shows only when the row's IsDisplayExtra is true. The buttons take their commands from
 * ItemsListView's BindingContext and pass the row's own item as the parameter. Every style and
 * colour comes through FindResource, which checks the page's resources first and then the
 * application's.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using ZXing.Net.Mobile.Forms;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using ZXing;
using ZXing.Common;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReturnOrderView : ContentPage
    {
        /// <summary>
        /// InitializeComponent has to run first. It creates the XAML-named elements such as
        /// ItemsListView, which the row template uses as the source of its command bindings.
        /// </summary>
        public JalmeBex_ReturnOrderView()
        {
            InitializeComponent();
            // Each page instance gets its own model. Row views reach this model's commands through
            // ItemsListView's inherited BindingContext, not through their own item.
            this.BindingContext = new JalmeBex_ReturnOrderModel();
        }

        /// <summary>
        /// Looks in the page-level dictionary first and falls back to
        /// Application.Current.Resources. If the key is missing there too, the indexer throws. If
        /// the stored value is not a T, the cast throws; for Color this is an unboxing cast.
        /// </summary>
        private T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return (T)value;
            }
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Each time the factory runs, it builds a fresh view tree with its own handler
        /// subscription and bindings, so rows share no controls.
        /// </summary>
        private DataTemplate CreateOrderItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var itemView = new GesturesContentView();
                itemView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                itemView.GestureRecognized += GesturesContentView_GestureRecognized;
                // Only these three gesture types are registered, so they are the ones the row's
                // GestureRecognized handler is asked about.
                itemView.SetValue(Gestures.InterestsProperty, new GestureCollection
                {
                    new GestureInterest { GestureType = GestureType.LongPress },
                    new GestureInterest { GestureType = GestureType.DoubleTap },
                    new GestureInterest { GestureType = GestureType.SingleTap }
                });

                // The row's item reaches this layout as its inherited BindingContext. The three
                // buttons read it back from here as their CommandParameter.
                var orderItem = new StackLayout { Margin = new Thickness(3) };

                var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                // Row 0 is star-sized and holds the card. Row 1 is auto-sized and holds the button
                // strip, so it takes no height when the strip is hidden.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Item card
                var card = new Frame { Style = FindResource<Style>("FrameCardViewStyleNoColorNoMargin") };
                Grid.SetRow(card, 0);
                // The card colour follows the item's ChosenColor, so a change to that value
                // recolours the row.
                card.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var cardGrid = new Grid();
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var frmItem = new StackLayout { Style = FindResource<Style>("CardViewStackLayoutStyle") };
                Grid.SetColumn(frmItem, 1);

                var image = new FFImageLoading.Forms.CachedImage
                {
                    LoadingPlaceholder = ImageSource.FromFile("nopicture.png"),
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageURI");
                // Height and width are both bound to the text column's laid-out Height, which
                // keeps the image square and as tall as the text. For example, a 90-unit-high
                // column gives a 90 by 90 image.
                image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
                // The image is left in column 0 by default, the auto-width column beside the text.
                cardGrid.Children.Add(image);

                var idLabel = new Label
                {
                    Style = FindResource<Style>("MediumLabelStyle"),
                    IsVisible = false
                };
                // The Id is bound to a label that is never shown.
                idLabel.SetBinding(Label.TextProperty, "Id");
                frmItem.Children.Add(idLabel);

                // The name, price and quantity grids each put their label in the star column 1 and
                // leave the auto column 0 empty.
                var nameGrid = new Grid();
                nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var nameLabel = new Label { Style = FindResource<Style>("MediumBlackLabelStyle") };
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameGrid.Children.Add(nameLabel);
                frmItem.Children.Add(nameGrid);

                var priceGrid = new Grid();
                priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var priceLabel = new Label { Style = FindResource<Style>("MediumGrayLabelStyle") };
                Grid.SetColumn(priceLabel, 1);
                // Price and quantity are shown through the item's PriceOutEx and QuantityEx
                // properties, not raw numbers.
                priceLabel.SetBinding(Label.TextProperty, "PriceOutEx");
                priceGrid.Children.Add(priceLabel);
                frmItem.Children.Add(priceGrid);

                var quantityGrid = new Grid();
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var quantityLabel = new Label { Style = FindResource<Style>("MediumGrayLabelStyle") };
                Grid.SetColumn(quantityLabel, 1);
                quantityLabel.SetBinding(Label.TextProperty, "QuantityEx");
                quantityGrid.Children.Add(quantityLabel);
                frmItem.Children.Add(quantityGrid);

                // The caption and the note are joined in one label with a literal space between
                // them. For example, caption "A" and note "damaged" would show as "A damaged",
                // with only the caption in icon styling.
                var captionSpan = new Span
                {
                    Style = FindResource<Style>("IconLabel14"),
                    TextColor = FindResource<Color>("GrayColor")
                };
                captionSpan.SetBinding(Span.TextProperty, "ChosenCaption");
                var noteSpan = new Span { TextColor = FindResource<Color>("GrayColor") };
                noteSpan.SetBinding(Span.TextProperty, "Note");
                var formattedText = new FormattedString();
                formattedText.Spans.Add(captionSpan);
                formattedText.Spans.Add(new Span { Text = " " });
                formattedText.Spans.Add(noteSpan);

                var noteLabel = new Label
                {
                    Style = FindResource<Style>("MediumLabelStyle"),
                    Margin = new Thickness(3, 0, 0, 0),
                    FormattedText = formattedText
                };
                frmItem.Children.Add(noteLabel);

                cardGrid.Children.Add(frmItem);
                card.Content = cardGrid;
                itemGrid.Children.Add(card);

                // Quantity buttons
                var extraGrid = new Grid();
                Grid.SetRow(extraGrid, 1);
                // The quantity controls appear only for items whose IsDisplayExtra is true.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                var buttonGrid = new Grid();
                // The columns are auto, star, auto, star, auto. Delete sits at 0, decrease at 2,
                // the entry at 3 and increase at 4. Empty column 1 pushes decrease away from
                // delete, and the entry's star column takes the remaining width.
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var deleteButton = new Button
                {
                    Style = FindResource<Style>("IconButtonPrimary19"),
                    TextColor = Color.Red
                };
                Grid.SetColumn(deleteButton, 0);
                // A binding with a Source and no path resolves to the source itself, so the button
                // text is the fixed Delete glyph.
                deleteButton.SetBinding(Button.TextProperty, new Binding { Source = IconFont.Delete });
                // The command path starts at ItemsListView because the button's own context is the
                // row item, which is where DeleteItemCommand is not looked for.
                deleteButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DeleteItemCommand", source: ItemsListView));
                // Binding to orderItem's BindingContext passes the whole row item to the command.
                deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                buttonGrid.Children.Add(deleteButton);

                var decreaseButton = new Button { Style = FindResource<Style>("IconButtonPrimary19") };
                Grid.SetColumn(decreaseButton, 2);
                decreaseButton.SetBinding(Button.TextProperty, new Binding { Source = IconFont.MinusBox });
                decreaseButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DecreaseCommand", source: ItemsListView));
                decreaseButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                buttonGrid.Children.Add(decreaseButton);

                // The telephone keyboard limits typing to a numeric-style pad. Entry.Text binds
                // two-way by default, so typed text is written back into QuantityEx, the same
                // property the gray quantity label shows.
                var quantityEntry = new Entry
                {
                    Style = FindResource<Style>("MediumEntryStyle"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = Keyboard.Telephone
                };
                Grid.SetColumn(quantityEntry, 3);
                quantityEntry.SetBinding(Entry.TextProperty, "QuantityEx");
                buttonGrid.Children.Add(quantityEntry);

                var increaseButton = new Button { Style = FindResource<Style>("IconButtonPrimary19") };
                Grid.SetColumn(increaseButton, 4);
                increaseButton.SetBinding(Button.TextProperty, new Binding { Source = IconFont.PlusBox });
                // Decrease and increase use the same pattern as delete: a model command with the
                // row item as parameter.
                increaseButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.IncreaseCommand", source: ItemsListView));
                increaseButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                buttonGrid.Children.Add(increaseButton);

                extraGrid.Children.Add(buttonGrid);
                itemGrid.Children.Add(extraGrid);
                orderItem.Children.Add(itemGrid);

                // A one-unit light gray line under each row acts as the separator between items.
                orderItem.Children.Add(new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.LightGray,
                    Margin = new Thickness(3, 3, 0, 0)
                });

                // The gesture view wraps the whole row, so taps anywhere on it, including over the
                // card, are reported to the handler.
                itemView.Content = orderItem;
                return itemView;
            });
        }
    }
}
