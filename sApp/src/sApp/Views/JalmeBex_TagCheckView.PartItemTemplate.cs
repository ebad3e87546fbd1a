/*
 * Builds, in code, the visual tree for one product-part row in the page's list. The row is a
 * tinted card with a tappable picture beside the part name, serial number and warranty end date,
 * and below it an optional pair of update and delete buttons. Each call to LoadDataTemplate makes
 * a fresh tree whose root, orderItem, carries its own name scope. Data labels bind to the row's
 * BindingContext. Every tap command binds through the page's ItemsListView to the list's
 * BindingContext and receives the row item as its parameter. parentValues must be set before the
 * call, or the page, and so the list, cannot be found.
 */
using System.Linq;
using Xamarin.Forms;
using sApp.Favorite;

namespace sApp.Views
{
    public partial class JalmeBex_TagCheckView : ContentPage
    {
        private sealed partial class PartItemTemplate
        {
            /// <summary>
            /// Ancestor objects that LoadDataTemplate scans for the owning JalmeBex_TagCheckView.
            /// If this is null, or holds no such page, both page and itemsListView end up null, and
            /// the command bindings then have no ItemsListView source.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Returns the root StackLayout typed as object. Children are nested inside out: labels
            /// into rows, rows into frmItem, frmItem into the gestures view, that into the card
            /// grid and frame, and the card plus the extra actions into mainGrid, which goes into
            /// the root.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // orderItem is the row root and the source of every CommandParameter binding.
                // frmItem is created this early so the picture can bind to its Height before it is
                // filled.
                var orderItem = new StackLayout();
                var frmItem = new StackLayout();

                // A new NameScope per call keeps the names OrderItem and frmItem local to this
                // row, so rows in the same list do not clash. It is attached to the root before
                // any name is registered in it.
                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(orderItem, nameScope);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("OrderItem", orderItem);
                // StyleId takes the registered name only when none is set yet, so an existing
                // value is left untouched.
                if (orderItem.StyleId == null)
                    orderItem.StyleId = "OrderItem";
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("frmItem", frmItem);
                if (frmItem.StyleId == null)
                    frmItem.StyleId = "frmItem";

                // Takes the first ancestor of the page type. The null-conditional operators turn a
                // missing parentValues or page into null rather than an exception.
                var page = parentValues?.OfType<JalmeBex_TagCheckView>().FirstOrDefault();
                // Looks the named element up in the page's name scope. It is typed as object
                // because it is only used as a binding source.
                object itemsListView = page?.FindByName<object>("ItemsListView");

                // Row 0 (star) holds the card and row 1 (auto) holds the extra actions, so the
                // actions take only the height they need.
                var mainGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Part card
                var cardFrame = new Frame();
                Grid.SetRow(cardFrame, 0);
                // The style comes from a dynamic resource, so a later resource change restyles
                // existing cards. The background is bound separately to the item's ChosenColor,
                // and that bound local value takes precedence over any setter the style has for
                // the same property.
                cardFrame.SetDynamicResource(VisualElement.StyleProperty, "FrameCardViewStyleNoColor");
                cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var cardGrid = new Grid();
                // Column 0 sizes to the picture, and column 1 takes the remaining width for the
                // text block.
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var partImage = new FFImageLoading.Forms.CachedImage
                {
                    LoadingPlaceholder = "nopicture.png",
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                Grid.SetColumn(partImage, 0);
                partImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageURI");
                // Height and width both follow frmItem's rendered Height, which keeps the picture
                // square and as tall as the text beside it. For example, a text block 120 units
                // tall gives a 120 by 120 picture, and DownsampleToViewSize lets the loader decode
                // at that size.
                partImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                partImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));

                var pictureTap = new TapGestureRecognizer();
                // The command is read from the list's BindingContext, not from the row item. The
                // parameter is the row's own BindingContext, so the handler receives the part
                // whose picture was tapped.
                pictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakeAndUploadPartPictureCommand", source: itemsListView));
                pictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                partImage.GestureRecognizers.Add(pictureTap);
                cardGrid.Children.Add(partImage);

                // Wraps the text block so it carries tap, swipe and long-press interests. No
                // handler for them is attached in this method.
                var gesturesView = new XLabs.Forms.Controls.GesturesContentView();
                Grid.SetColumn(gesturesView, 1);
                gesturesView.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);

                var tapInterest = new XLabs.Forms.Behaviors.GestureInterest();
                tapInterest.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.Tapped);
                var swipeInterest = new XLabs.Forms.Behaviors.GestureInterest();
                swipeInterest.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.Swipe);
                var longPressInterest = new XLabs.Forms.Behaviors.GestureInterest();
                longPressInterest.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, XLabs.Forms.Controls.GestureType.LongPress);

                // The three interests go into one collection, which is set on the gestures view
                // through the attached Gestures.InterestsProperty.
                var interests = new XLabs.Forms.Behaviors.GestureCollection();
                interests.Add(tapInterest);
                interests.Add(swipeInterest);
                interests.Add(longPressInterest);
                gesturesView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

                frmItem.SetDynamicResource(VisualElement.StyleProperty, "CardViewStackLayoutStyle");
                frmItem.SetBinding(VisualElement.HeightRequestProperty, new Binding("abc", BindingMode.OneWayToSource));

                // Hidden label that keeps the item's Id in the tree without showing it.
                var idLabel = new Label { IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                idLabel.SetDynamicResource(VisualElement.StyleProperty, "MediumLabelStyle");
                frmItem.Children.Add(idLabel);

                // Part name
                var partRow = new Grid { Margin = new Thickness(3) };
                partRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                partRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var partCaption = new Label
                {
                    Text = "Linh kiện",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(partCaption, 0);
                partCaption.SetDynamicResource(VisualElement.StyleProperty, "MediumGrayLabelStyle");
                partRow.Children.Add(partCaption);

                var partValue = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(partValue, 1);
                // Shows the item's ProductPartName as given; no converter or format is applied.
                partValue.SetBinding(Label.TextProperty, "ProductPartName");
                partValue.SetDynamicResource(VisualElement.StyleProperty, "MediumBlackLabelStyle");
                partRow.Children.Add(partValue);
                frmItem.Children.Add(partRow);

                // Serial number
                var serialRow = new Grid { Margin = new Thickness(3) };
                serialRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                serialRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var serialCaption = new Label
                {
                    Text = "Số series",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(serialCaption, 0);
                serialCaption.SetDynamicResource(VisualElement.StyleProperty, "MediumGrayLabelStyle");
                serialRow.Children.Add(serialCaption);

                var serialValue = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(serialValue, 1);
                serialValue.SetBinding(Label.TextProperty, "SerialNumber");
                serialValue.SetDynamicResource(VisualElement.StyleProperty, "MediumBlackLabelStyle");
                serialRow.Children.Add(serialValue);
                frmItem.Children.Add(serialRow);

                // Warranty end date
                var warrantyRow = new Grid { Margin = new Thickness(3) };
                warrantyRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                warrantyRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var warrantyCaption = new Label
                {
                    Text = "Hạn bảo hành",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(warrantyCaption, 0);
                warrantyCaption.SetDynamicResource(VisualElement.StyleProperty, "MediumGrayLabelStyle");
                warrantyRow.Children.Add(warrantyCaption);

                var warrantyValue = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(warrantyValue, 1);
                // The label shows whatever WarrantyEndDateEx yields; no string format or converter
                // is applied here.
                warrantyValue.SetBinding(Label.TextProperty, "WarrantyEndDateEx");
                warrantyValue.SetDynamicResource(VisualElement.StyleProperty, "MediumBlackLabelStyle");
                warrantyRow.Children.Add(warrantyValue);
                frmItem.Children.Add(warrantyRow);

                // frmItem goes into the gestures view only after all three detail rows are added,
                // and the card is then assembled bottom-up into row 0 of mainGrid.
                gesturesView.Content = frmItem;
                cardGrid.Children.Add(gesturesView);
                cardFrame.Content = cardGrid;
                mainGrid.Children.Add(cardFrame);

                // Extra actions
                var extraGrid = new Grid { BackgroundColor = Color.Transparent };
                Grid.SetRow(extraGrid, 1);
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                extraGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Shown only while the item's IsDisplayExtra is true; the card above stays visible
                // either way.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                var editFrame = new Frame { Margin = new Thickness(3) };
                Grid.SetRow(editFrame, 0);
                editFrame.SetDynamicResource(VisualElement.StyleProperty, "FrameCardViewStyleNoColor");

                // Same route as the picture tap: the command comes from the list's BindingContext
                // and the row item is the parameter, so the parameter follows whatever
                // BindingContext the row is given.
                var editTap = new TapGestureRecognizer();
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditProductPartOnTagCommand", source: itemsListView));
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                editFrame.GestureRecognizers.Add(editTap);

                var editOuter = new StackLayout();
                var editInner = new StackLayout { Orientation = StackOrientation.Horizontal };
                editInner.SetDynamicResource(VisualElement.StyleProperty, "CardViewStackLayoutStyle");

                var editIcon = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The binding path "." with a fixed source shows the IconFont.Pen value itself,
                // styled by IconLabel14.
                editIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Pen));
                editIcon.SetDynamicResource(VisualElement.StyleProperty, "IconLabel14");
                editInner.Children.Add(editIcon);

                var editText = new Label
                {
                    Text = "Cập nhật",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                editText.SetDynamicResource(VisualElement.StyleProperty, "MediumGrayLabelStyle");
                editInner.Children.Add(editText);

                editOuter.Children.Add(editInner);
                editFrame.Content = editOuter;
                extraGrid.Children.Add(editFrame);

                var deleteFrame = new Frame { Margin = new Thickness(3) };
                Grid.SetRow(deleteFrame, 1);
                deleteFrame.SetDynamicResource(VisualElement.StyleProperty, "FrameCardViewStyleNoColor");

                // Delete uses the same command route as update, with DeleteProductPartOnTagCommand
                // on the list's BindingContext and the row item as parameter.
                var deleteTap = new TapGestureRecognizer();
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteProductPartOnTagCommand", source: itemsListView));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                deleteFrame.GestureRecognizers.Add(deleteTap);

                var deleteOuter = new StackLayout();
                var deleteInner = new StackLayout { Orientation = StackOrientation.Horizontal };
                deleteInner.SetDynamicResource(VisualElement.StyleProperty, "CardViewStackLayoutStyle");

                // TextColor is set locally to red, which sets the delete icon apart from the
                // update icon.
                var deleteIcon = new Label
                {
                    TextColor = Color.Red,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                deleteIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.Delete));
                deleteIcon.SetDynamicResource(VisualElement.StyleProperty, "IconLabel14");
                deleteInner.Children.Add(deleteIcon);

                var deleteText = new Label
                {
                    Text = "Xóa",
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                deleteText.SetDynamicResource(VisualElement.StyleProperty, "MediumGrayLabelStyle");
                deleteInner.Children.Add(deleteText);

                deleteOuter.Children.Add(deleteInner);
                deleteFrame.Content = deleteOuter;
                extraGrid.Children.Add(deleteFrame);

                mainGrid.Children.Add(extraGrid);
                // mainGrid is the root's only child. The returned orderItem is the whole view for
                // one list item, and its BindingContext is supplied from outside this method.
                orderItem.Children.Add(mainGrid);
                return orderItem;
            }
        }
    }
}
