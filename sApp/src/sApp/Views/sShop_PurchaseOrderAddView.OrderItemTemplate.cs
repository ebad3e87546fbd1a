/*
 * Builds in code the list cell for one purchase-order item: a gesture-aware card with the item's
 * image and bound details, above a row of delete, decrease, quantity and increase controls shown
 * only when the item's IsDisplayExtra is true. LoadOrderItemTemplate assembles the cell, using
 * CreateDetailRow for caption/value rows and CreateItemButton for icon buttons. Button commands
 * resolve on the BindingContext of ItemsListView, while each button's parameter is the cell's own
 * item. FindStyle resolves every style key, checking page resources before application resources,
 * and recognized gestures go to GesturesContentView_GestureRecognized.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Services;
using XLabs.Ioc;
using sApp.Models;
using ZXing.Net.Mobile.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace sApp.Views
{
    public partial class sShop_PurchaseOrderAddView : ContentPage
    {
        /// <summary>
        /// Creates a new cell on each call, and every binding is a property path, so it resolves
        /// against whichever item the list sets as the cell's BindingContext. The star row holds
        /// the card and the auto row holds the extra controls.
        /// </summary>
        private ViewCell LoadOrderItemTemplate()
        {
            var OrderItem = new Grid
            {
                Padding = new Thickness(3),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            OrderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            OrderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var gesturesView = new XLabs.Forms.Controls.GesturesContentView();
            Grid.SetRow(gesturesView, 0);
            gesturesView.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
            gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;

            // Single tap, long press and double tap are the only gesture types registered, so
            // these are what reach the GestureRecognized handler.
            var interests = new XLabs.Forms.Behaviors.GestureCollection();
            interests.Add(CreateGestureInterest(XLabs.Forms.Controls.GestureType.SingleTap));
            interests.Add(CreateGestureInterest(XLabs.Forms.Controls.GestureType.LongPress));
            interests.Add(CreateGestureInterest(XLabs.Forms.Controls.GestureType.DoubleTap));
            gesturesView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

            var frame = new Frame { Style = FindStyle("FrameCardViewStyle") };
            // The card's background comes from the item's ChosenColor property.
            frame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

            var cardGrid = new Grid();
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var frmItem = new StackLayout { Style = FindStyle("itemsCardViewStackLayoutStyle") };
            Grid.SetColumn(frmItem, 1);

            var image = new Image();
            Grid.SetColumn(image, 0);
            image.SetBinding(Image.SourceProperty, "ImageURI");
            // Height and width both follow the details stack's laid-out Height, so the image is a
            // square as tall as the text column; a stack 120 units tall gives a 120 by 120 image.
            image.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
            image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));
            cardGrid.Children.Add(image);

            // Keeps the item's Id bound inside the card without displaying it.
            var idLabel = new Label
            {
                Style = FindStyle("SmallLabelStyle"),
                IsVisible = false
            };
            idLabel.SetBinding(Label.TextProperty, "Id");
            frmItem.Children.Add(idLabel);

            // The third argument sets visibility: the PriceOutEx and Status rows are built and
            // bound but hidden, while Name, PriceIn and Quantity are shown.
            frmItem.Children.Add(CreateDetailRow("Tên sản phẩm", "Name", true));
            frmItem.Children.Add(CreateDetailRow("Giá nhập", "PriceIn", true));
            frmItem.Children.Add(CreateDetailRow("Giá bán", "PriceOutEx", false));
            frmItem.Children.Add(CreateDetailRow("Số lượng", "Quantity", true));
            frmItem.Children.Add(CreateDetailRow("Trạng thái", "Status", false));

            cardGrid.Children.Add(frmItem);
            frame.Content = cardGrid;
            gesturesView.Content = frame;
            OrderItem.Children.Add(gesturesView);

            var extraGrid = new Grid();
            Grid.SetRow(extraGrid, 1);
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

            // Buttons go in the auto columns 0, 2 and 4 and the entry in column 3. The empty star
            // column 1 is a spacer that pushes delete apart from the quantity controls.
            var actionsGrid = new Grid();
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Passing OrderItem makes the delete command receive this cell's item as its
            // parameter.
            var deleteButton = CreateItemButton(sApp.Favorite.IconFont.Delete, "BindingContext.DeleteItemCommand", 0, OrderItem);
            deleteButton.TextColor = Color.Red;
            actionsGrid.Children.Add(deleteButton);

            actionsGrid.Children.Add(CreateItemButton(sApp.Favorite.IconFont.MinusBox, "BindingContext.DecreaseCommand", 2, OrderItem));

            var quantityEntry = new Xamarin.Forms.Entry
            {
                Style = FindStyle("SmallEntryStyle"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Numeric
            };
            Grid.SetColumn(quantityEntry, 3);
            // Binds to the same Quantity property as the card's Quantity row, so the typed text
            // and the displayed value share one source.
            quantityEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, "Quantity");
            actionsGrid.Children.Add(quantityEntry);

            actionsGrid.Children.Add(CreateItemButton(sApp.Favorite.IconFont.PlusBox, "BindingContext.IncreaseCommand", 4, OrderItem));

            extraGrid.Children.Add(actionsGrid);
            OrderItem.Children.Add(extraGrid);

            return new ViewCell { View = OrderItem };
        }

        /// <summary>
        /// Wraps a gesture type in a GestureInterest by setting its bindable GestureTypeProperty.
        /// </summary>
        private static XLabs.Forms.Behaviors.GestureInterest CreateGestureInterest(XLabs.Forms.Controls.GestureType gestureType)
        {
            var interest = new XLabs.Forms.Behaviors.GestureInterest();
            interest.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, gestureType);
            return interest;
        }

        /// <summary>
        /// When isVisible is false the whole row is hidden; when true its default visibility is
        /// left unchanged. The caption column sizes to its text and the value column takes the
        /// remaining width, with the value right-aligned.
        /// </summary>
        private Grid CreateDetailRow(string caption, string valuePath, bool isVisible)
        {
            var row = new Grid();
            if (!isVisible)
                row.IsVisible = false;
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
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            row.Children.Add(valueLabel);

            return row;
        }

        private Button CreateItemButton(string icon, string commandPath, int column, Grid orderItem)
        {
            var button = new Button { Style = FindStyle("IconButtonRed19") };
            Grid.SetColumn(button, column);
            // Binding to "." with the icon string as source makes the button's text the icon
            // string itself.
            button.SetBinding(Button.TextProperty, new Binding(".", source: icon));
            // A path such as "BindingContext.DeleteItemCommand" resolves on ItemsListView, so the
            // commands come from the list's binding context, not from the item.
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: ItemsListView));
            // Binds to the grid's BindingContext, so the parameter follows the item the cell
            // currently shows.
            button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
            return button;
        }

        /// <summary>
        /// Page resources are searched first, so a page-level key shadows an application key of the
        /// same name. Returns null when the key is in neither dictionary or its value is not a
        /// Style, and callers assign the result as is.
        /// </summary>
        private Style FindStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
