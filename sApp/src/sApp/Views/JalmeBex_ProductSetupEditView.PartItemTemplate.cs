/*
 * Builds the ListView row template for product parts each time the page appears. Each row is a
 * card with a square picture beside the part name, serial number and warranty end date, with an
 * update button and a delete button below it. Displayed values bind to the row item. The picture
 * tap, update tap and delete tap bind to commands on the list's own BindingContext and pass the
 * row item as the command parameter. Presses and taps on the text area go through XLabs gesture
 * detection to ProductPartOnTag_GestureRecognized. The update and delete buttons are visible only
 * while the item's IsDisplayExtra is true.
 */
using Xamarin.Forms;
using XLabs.Forms.Controls;
using XLabs.Forms.Behaviors;
using FFImageLoading.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductSetupEditView : ContentPage
    {
        #region Load Data
        /// <summary>
        /// The template is replaced on every appearance, so rows created after returning to the
        /// page come from a fresh template. The list's BindingContext must expose the three
        /// commands named below, because the command bindings resolve against it.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The factory lambda runs once for each row the list creates, so every row gets its
            // own controls and gesture recognizers.
            this.ItemsListView.ItemTemplate = new DataTemplate(() =>
            {
                #region Main Grid
                // oOrderItem is the row's root. Its BindingContext is the row item, and every
                // command parameter below reads it by Source, so the item reaches the view model
                // no matter how deep the tapped control sits.
                StackLayout oOrderItem = new StackLayout();

                // Row 0 is star-sized and holds the card. Row 1 is auto-sized and holds the
                // update/delete grid, so it takes only as much height as that grid needs.
                Grid oViewCell = new Grid() { HorizontalOptions = LayoutOptions.EndAndExpand };
                oViewCell.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                oViewCell.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                Frame frmCard = new Frame
                {
                    Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"],
                };
                // The card colour comes from the item's ChosenColor, so the item controls its own
                // card colour.
                frmCard.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                #endregion

                #region Nội dung bên trong

                Grid oStack = new Grid();
                // Column 0 is auto-sized to fit the picture, and column 1 takes the rest of the
                // width for the text rows.
                oStack.ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Star } };
                // The placeholder shows while ImageURI loads. DownsampleToViewSize decodes the
                // bitmap at the view's requested size rather than the full image size.
                CachedImage oImage = new CachedImage
                {
                    LoadingPlaceholder = "nopicture.png",
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                oImage.SetValue(Grid.ColumnProperty, 0);

                oImage.SetBinding(CachedImage.SourceProperty, "ImageURI");
                TapGestureRecognizer oGestureImage = new TapGestureRecognizer();
                // The Source is the ListView because the row's own context is the item, not the
                // view model. The path "BindingContext.TakeAndUploadPartPictureCommand" then
                // reaches the command on the list's context.
                oGestureImage.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = this.ItemsListView, Path = "BindingContext.TakeAndUploadPartPictureCommand" });
                oGestureImage.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Source = oOrderItem, Path = "BindingContext" });
                oImage.GestureRecognizers.Add(oGestureImage);
                oStack.Children.Add(oImage);

                GesturesContentView oImageContainer = new GesturesContentView
                {
                    ExcludeChildren = false
                };
                oImageContainer.SetValue(Grid.ColumnProperty, 1);
                // The container wraps the text stack, so presses anywhere on the three text rows
                // reach the handler.
                oImageContainer.GestureRecognized += ProductPartOnTag_GestureRecognized;

                // Only the gesture types listed here are reported to the handler: long press,
                // double tap and single tap.
                GestureCollection oInterests = new GestureCollection();
                oInterests.Add(new GestureInterest
                {
                    GestureType = GestureType.LongPress,
                });
                oInterests.Add(new GestureInterest
                {
                    GestureType = GestureType.DoubleTap,
                });
                oInterests.Add(new GestureInterest
                {
                    GestureType = GestureType.SingleTap,
                });
                oImageContainer.SetValue(Gestures.InterestsProperty, oInterests);

                // Row 0 takes the update frame and row 1 the delete frame, stacking the two
                // buttons vertically.
                Grid oGridContent = new Grid
                {
                    RowDefinitions = new RowDefinitionCollection() { new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }, new RowDefinition { Height = GridLength.Auto } },
                    BackgroundColor = Color.Transparent
                };

                StackLayout oEFRStack = new StackLayout { Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"] };
                oEFRStack.SetBinding(VisualElement.HeightRequestProperty, new Binding("abc", BindingMode.OneWayToSource));
                // Width and height both follow the text stack's laid-out height, which keeps the
                // picture square and matched to the text. For example, a text stack 90 units tall
                // gives a 90 by 90 picture.
                oImage.SetBinding(CachedImage.HeightRequestProperty, new Binding { Source = oEFRStack, Path = "Height" });
                oImage.SetBinding(CachedImage.WidthRequestProperty, new Binding { Source = oEFRStack, Path = "Height" });

                // This label is bound to Id but hidden, so it adds no visible line to the card.
                Label lblLanguage = new Label
                {
                    Style = (Style)Application.Current.Resources["MediumLabelStyle"],
                    IsVisible = false
                };
                lblLanguage.SetBinding(Label.TextProperty, "Id");
                oEFRStack.Children.Add(lblLanguage);

                // Each detail row uses the same two-column grid: an auto-width gray caption on the
                // left and a star-width black value on the right.
                Grid oLeftStack = new Grid { Margin = new Thickness(3), ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } } };
                Label lblWarrantyStatus0 = new Label { Text = "Linh kiện", Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"] };
                lblWarrantyStatus0.SetValue(Grid.ColumnProperty, 0);
                lblWarrantyStatus0.SetValue(Label.HorizontalOptionsProperty, LayoutOptions.Start);
                lblWarrantyStatus0.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                lblWarrantyStatus0.SetValue(Label.VerticalOptionsProperty, LayoutOptions.End);

                Label lblProductPart = new Label { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"] };
                lblProductPart.SetValue(Grid.ColumnProperty, 1);
                lblProductPart.SetBinding(Label.TextProperty, "ProductPartName");
                // EndAndExpand together with end text alignment pushes the value to the right
                // edge, while the caption stays left-aligned.
                lblProductPart.SetValue(Label.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                lblProductPart.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
                lblProductPart.SetValue(Label.VerticalOptionsProperty, LayoutOptions.End);

                oLeftStack.Children.Add(lblWarrantyStatus0);
                oLeftStack.Children.Add(lblProductPart);

                Grid oRightStack = new Grid { Margin = new Thickness(3), ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } } };
                //Serial
                Label lblWarrantyStatus = new Label { Text = "Số series", Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"] };
                lblWarrantyStatus.SetValue(Grid.ColumnProperty, 0);
                lblWarrantyStatus.SetValue(Label.HorizontalOptionsProperty, LayoutOptions.Start);
                lblWarrantyStatus.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                lblWarrantyStatus.SetValue(Label.VerticalOptionsProperty, LayoutOptions.End);
                Label lblWarrantyStatus2 = new Label { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"] };
                lblWarrantyStatus2.SetValue(Grid.ColumnProperty, 1);
                // The value column of the serial-number row binds to the item's SerialNumber.
                lblWarrantyStatus2.SetBinding(Label.TextProperty, "SerialNumber");
                lblWarrantyStatus2.SetValue(Label.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                lblWarrantyStatus2.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
                lblWarrantyStatus2.SetValue(Label.VerticalOptionsProperty, LayoutOptions.End);
                oRightStack.Children.Add(lblWarrantyStatus);
                oRightStack.Children.Add(lblWarrantyStatus2);

                Grid oLeftWarrantyEndDateStack = new Grid { Margin = new Thickness(3), ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } } };
                //Hạn bảo hành
                Label lblWarrantyStatus3 = new Label { Text = "Hạn bảo hành", Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"] };
                lblWarrantyStatus3.SetValue(Grid.ColumnProperty, 0);
                lblWarrantyStatus3.SetValue(Label.HorizontalOptionsProperty, LayoutOptions.Start);
                lblWarrantyStatus3.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                lblWarrantyStatus3.SetValue(Label.VerticalOptionsProperty, LayoutOptions.End);
                Label lblWarrantyEndDate = new Label { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"] };
                lblWarrantyEndDate.SetValue(Grid.ColumnProperty, 1);
                // No StringFormat is set, so the label shows WarrantyEndDateEx as the binding
                // converts it, with no formatting done in this template.
                lblWarrantyEndDate.SetBinding(Label.TextProperty, "WarrantyEndDateEx");

                lblWarrantyEndDate.SetValue(Label.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                lblWarrantyEndDate.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
                lblWarrantyEndDate.SetValue(Label.VerticalOptionsProperty, LayoutOptions.End);
                oLeftWarrantyEndDateStack.Children.Add(lblWarrantyStatus3);
                oLeftWarrantyEndDateStack.Children.Add(lblWarrantyEndDate);

                // The order in which the rows are added sets their top-to-bottom order: part name,
                // then serial number, then warranty end date.
                oEFRStack.Children.Add(oLeftStack);
                oEFRStack.Children.Add(oRightStack);
                oEFRStack.Children.Add(oLeftWarrantyEndDateStack);

                oImageContainer.Content = oEFRStack;
                oStack.Children.Add(oImageContainer);
                frmCard.Content = oStack;
                // IsDisplayExtra on the item shows or hides the whole update/delete grid together.
                oGridContent.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

                Frame frmCardColor = new Frame
                {
                    Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"],
                    Margin = 3,
                };

                StackLayout oContainer = new StackLayout();
                TapGestureRecognizer oTapRecognizer = new TapGestureRecognizer();
                // Tapping anywhere on the update frame runs EditProductPartOnTagCommand with the
                // row item as its parameter.
                oTapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = this.ItemsListView, Path = "BindingContext.EditProductPartOnTagCommand" });
                oTapRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Source = oOrderItem, Path = "BindingContext" });
                frmCardColor.GestureRecognizers.Add(oTapRecognizer);

                StackLayout oStackLayout = new StackLayout
                {
                    Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"],
                    Orientation = StackOrientation.Horizontal
                };

                // The pen glyph comes from the icon-font label style IconLabel14 and is centred
                // next to the caption.
                Label lblUpdateIconFont = new Label
                {
                    Text = sApp.Favorite.IconFont.Pen,
                    Style = (Style)Application.Current.Resources["IconLabel14"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                oStackLayout.Children.Add(lblUpdateIconFont);

                Label lblUpdate = new Label
                {
                    Text = "Cập nhật",
                    Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };

                oStackLayout.Children.Add(lblUpdate);
                oContainer.Children.Add(oStackLayout);
                frmCardColor.Content = oContainer;
                #endregion

                #region Nội dung bên trong

                StackLayout oContainerDelete = new StackLayout();
                TapGestureRecognizer oTapRecognizerDelete = new TapGestureRecognizer();
                // Built the same way as the update button, but it runs
                // DeleteProductPartOnTagCommand with the row item as its parameter.
                oTapRecognizerDelete.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = this.ItemsListView, Path = "BindingContext.DeleteProductPartOnTagCommand" });
                oTapRecognizerDelete.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Source = oOrderItem, Path = "BindingContext" });

                StackLayout oStackLayoutDelete = new StackLayout
                {
                    Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"],
                    Orientation = StackOrientation.Horizontal
                };

                // The delete glyph is drawn in red, which sets it apart from the update button's
                // icon.
                Label lblUpdateIconFontDelete = new Label
                {
                    Text = sApp.Favorite.IconFont.Delete,
                    Style = (Style)Application.Current.Resources["IconLabel14"],
                    TextColor = Color.Red
                };
                lblUpdateIconFontDelete.HorizontalOptions = LayoutOptions.Center;
                lblUpdateIconFontDelete.VerticalOptions = LayoutOptions.Center;
                oStackLayoutDelete.Children.Add(lblUpdateIconFontDelete);

                Label lblUpdateDelete = new Label
                {
                    Text = "Xóa",
                    Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };

                oStackLayoutDelete.Children.Add(lblUpdateDelete);
                oContainerDelete.Children.Add(oStackLayoutDelete);

                #endregion

                Frame frmIconDelete = new Frame
                {
                    Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"],
                    Margin = 3,
                };

                // The recognizer sits on the frame rather than the label, so the whole delete
                // frame responds to a tap.
                frmIconDelete.GestureRecognizers.Add(oTapRecognizerDelete);
                frmIconDelete.Content = oContainerDelete;

                // Children.Add(view, column, row) places the card at column 0, row 0, the
                // star-sized row.
                oViewCell.Children.Add(frmCard, 0, 0);
                oGridContent.Children.Add(frmCardColor, 0, 0);
                oGridContent.Children.Add(frmIconDelete, 0, 1);
                // The update/delete grid goes into the auto-sized row 1 below the card.
                oViewCell.Children.Add(oGridContent, 0, 1);
                oOrderItem.Children.Add(oViewCell);

                // The root StackLayout is returned as the row's content, with the view-cell grid
                // as its only child.
                return oOrderItem;
            });
        }
        #endregion
    }
}
