/*
 * Builds the list cell for one order item on the sale order edit page. The cell is a two-row grid:
 * the top row is a gesture-aware card with the picture and caption/value rows, and the bottom row
 * holds delete, minus, quantity entry and plus controls. Bindings without an explicit source
 * resolve against the cell's binding context, the item being shown. The buttons instead take their
 * commands from ItemsListView's binding context and pass the item as their parameter, so the
 * page's model acts on the right item. GetStyle looks up every style, first in page resources and
 * then in application resources.
 */
using sApp.Models;
using sApp.Favorite;
using FFImageLoading.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class sShop_Shop_SaleOrderEditView : ContentPage
    {
        /// <summary>
        /// Each call builds a fresh tree of views, so no control is shared between cells.
        /// </summary>
        private ViewCell CreateOrderItemCell()
        {
            var orderItem = new Grid
            {
                StyleId = "OrderItem",
                Padding = new Thickness(3),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // The star row takes the card's height, while the auto row sizes to the button strip
            // and takes no space while that strip is hidden.
            orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Card with the product picture and details
            var gesturesView = new GesturesContentView();
            Grid.SetRow(gesturesView, 0);
            gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
            // One handler receives all three gesture kinds registered below and must tell them
            // apart itself.
            gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;

            var singleTap = new GestureInterest();
            singleTap.SetValue(GestureInterest.GestureTypeProperty, GestureType.SingleTap);
            var longPress = new GestureInterest();
            longPress.SetValue(GestureInterest.GestureTypeProperty, GestureType.LongPress);
            var doubleTap = new GestureInterest();
            doubleTap.SetValue(GestureInterest.GestureTypeProperty, GestureType.DoubleTap);
            var interests = new GestureCollection { singleTap, longPress, doubleTap };
            gesturesView.SetValue(Gestures.InterestsProperty, interests);

            var frame = new Frame { Style = GetStyle("FrameCardViewStyle") };
            // The card background follows the item's ChosenColor, so changing that property
            // recolours the card without rebuilding the cell.
            frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));

            var cardGrid = new Grid();
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var frmItem = new StackLayout { StyleId = "frmItem" };

            // DownsampleWidth caps the decoded bitmap at 320 wide, and AspectFill crops the
            // picture rather than letterboxing it in the square slot.
            var image = new CachedImage
            {
                DownsampleWidth = 320d,
                Aspect = Aspect.AspectFill
            };
            Grid.SetColumn(image, 0);
            image.SetBinding(CachedImage.SourceProperty, new Binding("ImageURI"));
            // Width and height both bind to the details stack's Height, which keeps the picture
            // square and level with the text; a stack laid out 120 high requests a 120 by 120
            // image.
            image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
            image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
            cardGrid.Children.Add(image);

            Grid.SetColumn(frmItem, 1);
            frmItem.Style = GetStyle("itemsCardViewStackLayoutStyle");

            var idLabel = new Label();
            idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
            idLabel.Style = GetStyle("SmallLabelStyle");
            // The label keeps the item's Id bound in the cell without showing it.
            idLabel.IsVisible = false;
            frmItem.Children.Add(idLabel);

            frmItem.Children.Add(CreateInfoRow("Tên sản phẩm", "Name", true));
            // Passing false hides the PriceIn row, though its value label is still bound.
            frmItem.Children.Add(CreateInfoRow("Giá nhập", "PriceIn", false));
            frmItem.Children.Add(CreateInfoRow("Giá bán", "PriceOutEx", true));
            frmItem.Children.Add(CreateInfoRow("Số lượng", "Quantity", true));
            frmItem.Children.Add(CreateInfoRow("Trạng thái", "Status", true));

            cardGrid.Children.Add(frmItem);
            frame.Content = cardGrid;
            gesturesView.Content = frame;
            orderItem.Children.Add(gesturesView);

            // Extra row with delete and quantity buttons
            var extraGrid = new Grid();
            Grid.SetRow(extraGrid, 1);
            // Toggling IsDisplayExtra on the item shows or hides the whole button strip.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));

            var buttonsGrid = new Grid();
            // There are five columns: delete at 0, plus at 4 and minus at 2, all auto-sized, with
            // the quantity entry sharing the star space with the empty spacer column 1.
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var deleteButton = CreateIconButton(0, IconFont.Delete, "BindingContext.DeleteItemCommand", orderItem);
            deleteButton.TextColor = Color.Red;
            buttonsGrid.Children.Add(deleteButton);

            buttonsGrid.Children.Add(CreateIconButton(2, IconFont.MinusBox, "BindingContext.DecreaseCommand", orderItem));

            var quantityEntry = new Entry();
            Grid.SetColumn(quantityEntry, 3);
            // Entry.Text binds two-way by default, so typed text writes back to Quantity; the
            // numeric keyboard only shapes input and does not restrict it.
            quantityEntry.SetBinding(Entry.TextProperty, new Binding("Quantity"));
            quantityEntry.Style = GetStyle("SmallEntryStyle");
            quantityEntry.VerticalOptions = LayoutOptions.FillAndExpand;
            quantityEntry.VerticalTextAlignment = TextAlignment.Center;
            quantityEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
            quantityEntry.Keyboard = Keyboard.Numeric;
            buttonsGrid.Children.Add(quantityEntry);

            buttonsGrid.Children.Add(CreateIconButton(4, IconFont.PlusBox, "BindingContext.IncreaseCommand", orderItem));

            extraGrid.Children.Add(buttonsGrid);
            orderItem.Children.Add(extraGrid);

            return new ViewCell { View = orderItem };
        }

        /// <summary>
        /// When isVisible is false the whole row collapses; otherwise it keeps the default visible
        /// state.
        /// </summary>
        private Grid CreateInfoRow(string caption, string valuePath, bool isVisible)
        {
            var row = new Grid();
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
            valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
            valueLabel.Style = GetStyle("SmallLabelStyle");
            valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            valueLabel.HorizontalTextAlignment = TextAlignment.End;
            valueLabel.VerticalOptions = LayoutOptions.End;
            row.Children.Add(valueLabel);

            return row;
        }

        private Button CreateIconButton(int column, string icon, string commandPath, Grid orderItem)
        {
            var button = new Button();
            Grid.SetColumn(button, column);
            // The "." path binds to the source itself, so the button text is the icon string
            // unchanged.
            button.SetBinding(Button.TextProperty, new Binding(".", source: icon));
            button.Style = GetStyle("IconButtonRed19");
            // The path is resolved from ItemsListView, so it reaches commands on the list's
            // context rather than on the item.
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: ItemsListView));
            // The parameter tracks the grid's current binding context, so a reused cell passes the
            // item it now shows, not the one it was built for.
            button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            return button;
        }

        private Style GetStyle(string key)
        {
            // Resources local to the page take precedence over application-wide entries with the
            // same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Style)value;
            }
            // The cast throws if the found resource is not a Style.
            return (Style)Application.Current.Resources[key];
        }
    }
}
