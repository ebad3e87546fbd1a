/*
 * Builds, in code, the view for one order line in the product chooser. The view is a gesture-aware
 * container holding a card with a product image, bound text rows and a caption-plus-note label.
 * Below the card is a row of delete, decrease, quantity and increase controls, shown only while
 * the item's IsDisplayExtra is true. Text, colours and visibility bind to the row item itself.
 * Each button's command binds through ItemsListView's BindingContext and passes the row item as
 * its parameter, so the list's view model acts on that specific item. Styles and colours come from
 * GetResource.
 */
using sApp.Favorite;
using System;
using FFImageLoading.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
	public partial class JalmeBex_ProductChooseView : ContentPage
	{
        /// <summary>
        /// Looks in the page's own Resources first and falls back to the application dictionary
        /// when the key is absent there. Callers cast the result, so a resource of the wrong type
        /// raises InvalidCastException at build time.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Each call creates a fresh control tree with its own handler subscription, so no controls
        /// are shared between rows.
        /// </summary>
        private object LoadOrderItemTemplate()
        {
            var orderItemView = new GesturesContentView();
            orderItemView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
            orderItemView.GestureRecognized += GesturesContentView_GestureRecognized;

            // Only these three gesture types are registered, so these are what the handler
            // subscribed above receives.
            var interests = new GestureCollection();
            interests.Add(new GestureInterest { GestureType = GestureType.SingleTap });
            interests.Add(new GestureInterest { GestureType = GestureType.LongPress });
            interests.Add(new GestureInterest { GestureType = GestureType.DoubleTap });
            orderItemView.SetValue(Gestures.InterestsProperty, interests);

            // This layout is created before the buttons because CreateItemButton captures it to
            // read the row item as the command parameter.
            var OrderItem = new StackLayout { StyleId = "OrderItem" };

            var itemGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(3)
            };
            // Row 0 is the card, taking star space; row 1 holds the quantity controls and is sized
            // to their content, collapsing when they are hidden.
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var cardFrame = new Frame();
            Grid.SetRow(cardFrame, 0);
            cardFrame.Style = (Style)GetResource("FrameCardViewStyleNoColorNoMargin");
            // The card's background follows the item's ChosenColor, so changing that property
            // recolours the row without rebuilding it.
            cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

            var cardGrid = new Grid();
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // This is created ahead of the image because the image's size bindings use it as their
            // source.
            var frmItem = new StackLayout { StyleId = "frmItem" };

            var productImage = new CachedImage
            {
                LoadingPlaceholder = "nopicture.png",
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFill
            };
            productImage.SetBinding(CachedImage.SourceProperty, "ImageURI");
            // Width and height both track the text stack's height, keeping the image square. For
            // example, a stack that lays out 90 units tall gives a 90 by 90 image.
            productImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
            productImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
            // No column is set, so the image sits in the auto-sized column 0, next to the text in
            // column 1.
            cardGrid.Children.Add(productImage);

            Grid.SetColumn(frmItem, 1);
            frmItem.Style = (Style)GetResource("CardViewStackLayoutStyle");

            var idLabel = new Label();
            idLabel.SetBinding(Label.TextProperty, "Id");
            idLabel.Style = (Style)GetResource("MediumLabelStyle");
            // The Id is bound but never shown.
            idLabel.IsVisible = false;
            frmItem.Children.Add(idLabel);

            frmItem.Children.Add(CreateTextRow("Name", "MediumBlackLabelStyle"));
            frmItem.Children.Add(CreateTextRow("ProductGroupName", "MediumGrayLabelStyle"));
            frmItem.Children.Add(CreateTextRow("UnitName", "MediumGrayLabelStyle"));

            var noteLabel = new Label();
            noteLabel.Style = (Style)GetResource("MediumLabelStyle");
            noteLabel.Margin = new Thickness(3, 0, 0, 0);
            // The caption, a literal space and the note are combined into one label so they wrap
            // as a single line of text.
            var formattedNote = new FormattedString();
            var captionSpan = new Span();
            captionSpan.SetBinding(Span.TextProperty, "ChosenCaption");
            captionSpan.Style = (Style)GetResource("IconLabel14");
            captionSpan.TextColor = (Color)GetResource("GrayColor");
            formattedNote.Spans.Add(captionSpan);
            formattedNote.Spans.Add(new Span { Text = " " });
            var noteSpan = new Span();
            noteSpan.SetBinding(Span.TextProperty, "Note");
            noteSpan.TextColor = (Color)GetResource("GrayColor");
            formattedNote.Spans.Add(noteSpan);
            noteLabel.FormattedText = formattedNote;
            frmItem.Children.Add(noteLabel);

            cardGrid.Children.Add(frmItem);
            cardFrame.Content = cardGrid;
            itemGrid.Children.Add(cardFrame);

            var extraGrid = new Grid();
            Grid.SetRow(extraGrid, 1);
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

            var buttonsGrid = new Grid();
            // Decrease and increase sit in auto columns 2 and 4. The quantity entry in column 3
            // shares the star space equally with the empty column 1.
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Star) });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // The command path is resolved against ItemsListView, so DeleteItemCommand must live
            // on the list's BindingContext, not on the row item.
            var deleteButton = CreateItemButton(IconFont.Delete, "BindingContext.DeleteItemCommand", OrderItem);
            Grid.SetColumn(deleteButton, 0);
            deleteButton.TextColor = Color.Red;
            buttonsGrid.Children.Add(deleteButton);

            var decreaseButton = CreateItemButton(IconFont.MinusBox, "BindingContext.DecreaseCommand", OrderItem);
            Grid.SetColumn(decreaseButton, 2);
            buttonsGrid.Children.Add(decreaseButton);

            var quantityEntry = new Entry();
            Grid.SetColumn(quantityEntry, 3);
            // The entry edits QuantityEx as text. The telephone keyboard limits on-screen input to
            // digits and phone symbols, but pasted text is not filtered here.
            quantityEntry.SetBinding(Entry.TextProperty, "QuantityEx");
            quantityEntry.Style = (Style)GetResource("MediumEntryStyle");
            quantityEntry.VerticalOptions = LayoutOptions.FillAndExpand;
            quantityEntry.VerticalTextAlignment = TextAlignment.Center;
            quantityEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
            quantityEntry.Keyboard = Keyboard.Telephone;
            buttonsGrid.Children.Add(quantityEntry);

            var increaseButton = CreateItemButton(IconFont.PlusBox, "BindingContext.IncreaseCommand", OrderItem);
            Grid.SetColumn(increaseButton, 4);
            buttonsGrid.Children.Add(increaseButton);

            extraGrid.Children.Add(buttonsGrid);
            itemGrid.Children.Add(extraGrid);
            OrderItem.Children.Add(itemGrid);

            // A one-unit light gray rule separates consecutive rows.
            OrderItem.Children.Add(new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(3, 0, 0, 0)
            });

            orderItemView.Content = OrderItem;
            return orderItemView;
        }

        /// <summary>
        /// Column 0 is left empty and auto-sized, so the label fills the star column. The result is
        /// added as one child of the text stack.
        /// </summary>
        private Grid CreateTextRow(string path, string styleKey)
        {
            var row = new Grid();
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var label = new Label();
            Grid.SetColumn(label, 1);
            label.SetBinding(Label.TextProperty, path);
            label.Style = (Style)GetResource(styleKey);
            row.Children.Add(label);
            return row;
        }

        /// <summary>
        /// The command binds to ItemsListView's BindingContext, and the parameter binds to the row
        /// layout's BindingContext. If either context changes, both values update.
        /// </summary>
        private Button CreateItemButton(string icon, string commandPath, StackLayout orderItem)
        {
            var button = new Button { Text = icon };
            button.Style = (Style)GetResource("IconButtonPrimary19");
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: ItemsListView));
            button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            return button;
        }
    }
}
