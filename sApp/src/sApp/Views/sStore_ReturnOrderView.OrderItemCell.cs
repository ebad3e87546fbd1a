/*
 * Builds each row of the return-order list in code as a ViewCell, with no XAML template.
 * CreateOrderItemCell nests the parts from the inside out. An info stack and a square product
 * image go into a coloured card frame, and a hidden row of action controls sits below the card. A
 * gesture wrapper encloses the whole item. The helper methods give every info row, action button
 * and gesture interest the same setup, and FindStyle resolves each named style. Every binding path
 * is resolved against the cell's item, except the button commands, which come from the
 * ItemsListView's own BindingContext.
 */
using FFImageLoading.Forms;
using Newtonsoft.Json;
using sApp.Favorite;
using sApp.Models;
using Syncfusion.SfDataGrid.XForms;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class sStore_ReturnOrderView : ContentPage
    {
        private ViewCell CreateOrderItemCell()
        {
            // The text column goes in grid column 1. Its height also sets the image size further
            // down.
            var itemStack = new StackLayout
            {
                StyleId = "frmItem",
                Style = FindStyle("itemsCardViewStackLayoutStyle")
            };
            Grid.SetColumn(itemStack, 1);

            // The label is never shown, but it still carries the item's Id binding inside the
            // card.
            var idLabel = new Label { Style = FindStyle("SmallLabelStyle") };
            idLabel.SetBinding(Label.TextProperty, "Id");
            idLabel.IsVisible = false;
            itemStack.Children.Add(idLabel);
            itemStack.Children.Add(CreateInfoRow("Mã sản phẩm", "Code", true));
            itemStack.Children.Add(CreateInfoRow("Tên sản phẩm", "Name", true));
            itemStack.Children.Add(CreateInfoRow("Giá bán", "PriceOutEx", true));
            itemStack.Children.Add(CreateInfoRow("Số lượng", "QuantityEx", true));
            // The Status row is built but hidden, because its isVisible argument is false.
            itemStack.Children.Add(CreateInfoRow("Trạng thái", "Status", false));

            var itemImage = new CachedImage
            {
                DownsampleWidth = 320d,
                Aspect = Aspect.AspectFill
            };
            Grid.SetColumn(itemImage, 0);
            itemImage.SetBinding(CachedImage.SourceProperty, "ImageURI");
            // Height and width both bind to the info stack's Height, so the image stays square and
            // as tall as the text. A 120-unit stack gives a 120×120 image.
            itemImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: itemStack));
            itemImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: itemStack));

            var cardGrid = new Grid();
            // Column 0 sizes to the image, so column 1 takes all of the remaining width.
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cardGrid.Children.Add(itemImage);
            cardGrid.Children.Add(itemStack);

            var cardFrame = new Frame { Style = FindStyle("FrameCardViewStyle") };
            // The card's colour follows the item's ChosenColor, so a change to that property
            // recolours the card at once.
            cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
            cardFrame.Content = cardGrid;

            var orderItem = new Grid
            {
                StyleId = "OrderItem",
                Padding = new Thickness(3),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // The card fills row 0, and row 1 sizes to the action bar. When that bar is hidden,
            // row 1 takes no space.
            orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            orderItem.Children.Add(cardFrame);

            var actionGrid = new Grid();
            // The three buttons go in the Auto columns 0, 2 and 4. The two Star columns share the
            // leftover width equally. Column 1 stays empty as a spacer between Delete and the
            // quantity controls, and column 3 holds the quantity entry.
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var deleteButton = CreateActionButton(IconFont.Delete, "BindingContext.DeleteItemCommand", orderItem);
            deleteButton.TextColor = Color.Red;
            Grid.SetColumn(deleteButton, 0);
            actionGrid.Children.Add(deleteButton);

            var decreaseButton = CreateActionButton(IconFont.MinusBox, "BindingContext.DecreaseCommand", orderItem);
            Grid.SetColumn(decreaseButton, 2);
            actionGrid.Children.Add(decreaseButton);

            var quantityEntry = new Entry();
            Grid.SetColumn(quantityEntry, 3);
            // The entry binds to the same QuantityEx value that the Số lượng info row shows, so
            // both display the current quantity.
            quantityEntry.SetBinding(Entry.TextProperty, "QuantityEx");
            quantityEntry.Style = FindStyle("SmallEntryStyle");
            quantityEntry.VerticalOptions = LayoutOptions.FillAndExpand;
            quantityEntry.VerticalTextAlignment = TextAlignment.Center;
            quantityEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
            quantityEntry.Keyboard = Keyboard.Default;
            actionGrid.Children.Add(quantityEntry);

            var increaseButton = CreateActionButton(IconFont.PlusBox, "BindingContext.IncreaseCommand", orderItem);
            Grid.SetColumn(increaseButton, 4);
            actionGrid.Children.Add(increaseButton);

            var extraGrid = new Grid();
            Grid.SetRow(extraGrid, 1);
            // The whole action bar appears only while the item's IsDisplayExtra is true.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
            extraGrid.Children.Add(actionGrid);
            orderItem.Children.Add(extraGrid);

            var gesturesView = new XLabs.Forms.Controls.GesturesContentView();
            Grid.SetRow(gesturesView, 0);
            // ExcludeChildren is set to false. The child controls inside the wrapper are not
            // excluded from the wrapper's gesture handling.
            gesturesView.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
            // Single taps, long presses and double taps on the item all go to
            // GesturesContentView_GestureRecognized. That handler has to tell the gesture types
            // apart.
            gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;
            var interests = new XLabs.Forms.Behaviors.GestureCollection
            {
                CreateGestureInterest(XLabs.Forms.Controls.GestureType.SingleTap),
                CreateGestureInterest(XLabs.Forms.Controls.GestureType.LongPress),
                CreateGestureInterest(XLabs.Forms.Controls.GestureType.DoubleTap)
            };
            gesturesView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);
            gesturesView.Content = orderItem;

            return new ViewCell { View = gesturesView };
        }

        private Grid CreateInfoRow(string caption, string valuePath, bool isVisible)
        {
            var row = new Grid();
            // Rows start visible, so only a false argument needs to change anything.
            if (!isVisible)
            {
                row.IsVisible = false;
            }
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

            var valueLabel = new Label();
            Grid.SetColumn(valueLabel, 1);
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            valueLabel.Style = FindStyle("SmallLabelStyle");
            // The caption sits on the left and the bound value is pushed to the right edge. Both
            // align to the bottom, so captions and values of different heights share a baseline.
            valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            valueLabel.HorizontalTextAlignment = TextAlignment.End;
            valueLabel.VerticalOptions = LayoutOptions.End;
            row.Children.Add(valueLabel);

            return row;
        }

        private Button CreateActionButton(string icon, string commandPath, Grid orderItem)
        {
            var button = new Button
            {
                Text = icon,
                Style = FindStyle("IconButtonRed19")
            };
            // The command is looked up on the list view's BindingContext, which is the page-level
            // model, and not on the row's item. The path passed in must therefore start with
            // "BindingContext.".
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: ItemsListView));
            // The parameter is the item bound to this card, passed on through orderItem. The
            // shared command can then tell which row was acted on.
            button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            return button;
        }

        private static XLabs.Forms.Behaviors.GestureInterest CreateGestureInterest(XLabs.Forms.Controls.GestureType gestureType)
        {
            var interest = new XLabs.Forms.Behaviors.GestureInterest();
            // Each interest is set up for exactly one gesture type. CreateOrderItemCell builds one
            // for each gesture it wants to receive.
            interest.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, gestureType);
            return interest;
        }

        private Style FindStyle(string key)
        {
            // Page-level resources take priority over application resources with the same key. The
            // cast assumes the resource stored under that key is a Style.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return (Style)value;
            }
            return (Style)Application.Current.Resources[key];
        }
    }
}
