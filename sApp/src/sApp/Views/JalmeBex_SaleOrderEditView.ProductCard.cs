/*
 * Builds in code the row template for the sale order's cart list. Each row is a gesture-aware
 * container that holds a colored card, an optional row of quantity controls and a thin divider.
 * The card shows a square product image beside stacked text lines. Every visual binds to the row's
 * item by property name. The delete, decrease and increase buttons instead take their commands
 * from the BindingContext of ProductCartListView and pass the row's own item as the parameter.
 * Styles and colors come through FindTemplateResource, and every row reports its gestures to the
 * one handler ProductCartListView_GestureRecognized.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;

namespace sApp.Views
{
    public partial class JalmeBex_SaleOrderEditView : ContentPage
    {
        #region LoadDataTemplate
        /// <summary>
        /// Returns a DataTemplate whose factory lambda runs each time the template is instantiated,
        /// so each instance gets its own new controls, name scope and event subscription.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // Declares the single tap, long press and double tap gestures for the row, so the
                // shared handler can tell them apart through the recognized gesture type.
                var gestureCollection = new XLabs.Forms.Behaviors.GestureCollection()
                {
                    new XLabs.Forms.Behaviors.GestureInterest() { GestureType = XLabs.Forms.Controls.GestureType.SingleTap },
                    new XLabs.Forms.Behaviors.GestureInterest() { GestureType = XLabs.Forms.Controls.GestureType.LongPress },
                    new XLabs.Forms.Behaviors.GestureInterest() { GestureType = XLabs.Forms.Controls.GestureType.DoubleTap },
                };

                var gestureView = new XLabs.Forms.Controls.GesturesContentView();
                StackLayout orderItem = new StackLayout();
                StackLayout stkLeft = new StackLayout();

                // Gives the row its own name scope so that "OrderItem" and "frmItem" resolve
                // within that row. The StyleId is set only while it is still null, which on these
                // newly created layouts is always the case.
                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(gestureView, nameScope);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("OrderItem", orderItem);
                if (orderItem.StyleId == null)
                    orderItem.StyleId = "OrderItem";
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("frmItem", stkLeft);
                if (stkLeft.StyleId == null)
                    stkLeft.StyleId = "frmItem";

                gestureView.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
                // Every row subscribes the same page handler, so that handler has to find out
                // which item was touched from the sender or its context.
                gestureView.GestureRecognized += ProductCartListView_GestureRecognized;
                gestureView.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, gestureCollection);
                orderItem.SetValue(View.MarginProperty, new Thickness(3));

                // Row 0 (star) holds the card and row 1 (auto) holds the quantity controls. When
                // those controls are hidden, the auto row shrinks to zero and the card alone fills
                // the row.
                Grid grd = new Grid()
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition{ Height = GridLength.Star },
                        new RowDefinition{ Height = GridLength.Auto },
                    }
                };

                #region frm + stacklayout + image + deleteButton

                Frame frmCard = new Frame()
                {
                    Style = (Style)FindTemplateResource("FrameCardViewStyleNoColorNoMargin"),
                };
                Grid.SetRow(frmCard, 0);
                // The card color follows the item's ChosenColor, so changing that property on the
                // item recolors the card without rebuilding the row.
                frmCard.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));

                // Column 0 sizes to the image and column 1 takes the remaining width for the text
                // stack.
                Grid grdItem = new Grid()
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{Width=GridLength.Auto},
                        new ColumnDefinition{Width=GridLength.Star}
                    }
                };

                CachedImage img = new CachedImage()
                {
                    LoadingPlaceholder = "nopicture.png",
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill,
                };
                img.SetBinding(CachedImage.SourceProperty, new Binding("ImageURI"));
                // Height and width both track stkLeft's rendered Height, which makes the thumbnail
                // a square as tall as the text. For example, a text stack 90 tall gives a 90 by 90
                // image. Before layout, Height is -1, which leaves the request unset.
                img.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkLeft));
                img.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: stkLeft));
                // No column is set here, so the image stays in the default column 0.
                grdItem.Children.Add(img);

                Grid.SetColumn(stkLeft, 1);
                stkLeft.Style = (Style)FindTemplateResource("CardViewStackLayoutStyle");

                // Carries the item Id in the visual tree while hidden. An invisible label takes up
                // no space in the stack.
                Label _productIdentificationLabel = new Label()
                {
                    Style = (Style)FindTemplateResource("MediumLabelStyle"),
                    IsVisible = false,
                };
                _productIdentificationLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                stkLeft.Children.Add(_productIdentificationLabel);

                // The name, price and quantity grids each place their label in column 1 and leave
                // the auto column 0 empty, so that column collapses to zero width.
                Grid grdName = new Grid()
                {
                    ColumnDefinitions ={
                        new ColumnDefinition{Width=GridLength.Auto},
                        new ColumnDefinition{Width=GridLength.Star}
                    }
                };
                Label _nameLabel = new Label()
                {
                    Style = (Style)FindTemplateResource("MediumBlackLabelStyle"),
                };
                Grid.SetColumn(_nameLabel, 1);
                _nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grdName.Children.Add(_nameLabel);
                stkLeft.Children.Add(grdName);

                Grid grdSellPrice = new Grid()
                {
                    ColumnDefinitions ={
                        new ColumnDefinition{Width=GridLength.Auto},
                        new ColumnDefinition{Width=GridLength.Star}
                    }
                };
                Label _sellPriceLabel = new Label()
                {
                    Style = (Style)FindTemplateResource("MediumGrayLabelStyle"),
                };
                Grid.SetColumn(_sellPriceLabel, 1);
                _sellPriceLabel.SetBinding(Label.TextProperty, new Binding("PriceOutEx"));
                grdSellPrice.Children.Add(_sellPriceLabel);
                stkLeft.Children.Add(grdSellPrice);

                Grid grdQuantity = new Grid()
                {
                    ColumnDefinitions ={
                        new ColumnDefinition{Width=GridLength.Auto},
                        new ColumnDefinition{Width=GridLength.Star}
                    }
                };
                Label _quantityExtraLabel = new Label()
                {
                    Style = (Style)FindTemplateResource("MediumGrayLabelStyle"),
                };
                Grid.SetColumn(_quantityExtraLabel, 1);
                // Shows the same QuantityEx value that the entry below edits, so the card text
                // reflects edits made there.
                _quantityExtraLabel.SetBinding(Label.TextProperty, new Binding("QuantityEx"));
                grdQuantity.Children.Add(_quantityExtraLabel);
                stkLeft.Children.Add(grdQuantity);

                Label _noteLabel = new Label()
                {
                    Style = (Style)FindTemplateResource("MediumLabelStyle"),
                    Margin = new Thickness(3, 0, 0, 0),
                };
                // The note line joins three spans: the bound ChosenCaption in the icon style, a
                // literal space, and the bound Note, both bound spans in gray.
                FormattedString noteText = new FormattedString();
                Span captionSpan = new Span()
                {
                    Style = (Style)FindTemplateResource("IconLabel14"),
                    TextColor = (Color)FindTemplateResource("GrayColor"),
                };
                captionSpan.SetBinding(Span.TextProperty, new Binding("ChosenCaption"));
                noteText.Spans.Add(captionSpan);
                noteText.Spans.Add(new Span() { Text = " " });
                Span noteSpan = new Span()
                {
                    TextColor = (Color)FindTemplateResource("GrayColor"),
                };
                noteSpan.SetBinding(Span.TextProperty, new Binding("Note"));
                noteText.Spans.Add(noteSpan);
                _noteLabel.FormattedText = noteText;
                stkLeft.Children.Add(_noteLabel);

                grdItem.Children.Add(stkLeft);
                frmCard.Content = grdItem;
                grd.Children.Add(frmCard);

                #endregion


                #region  grdRight

                // The whole control row appears only when the item's IsDisplayExtra is true.
                Grid grdExtra = new Grid();
                Grid.SetRow(grdExtra, 1);
                grdExtra.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra"));

                // Columns are: 0 delete, 1 spacer, 2 decrease, 3 quantity entry, 4 increase. The
                // two star columns split the leftover width equally between the spacer and the
                // entry.
                Grid grdEditeAdd = new Grid()
                {
                    ColumnDefinitions =
                                {
                                    new ColumnDefinition{Width=GridLength.Auto},
                                    new ColumnDefinition{Width=GridLength.Star},
                                    new ColumnDefinition{Width=GridLength.Auto},
                                    new ColumnDefinition{Width=GridLength.Star},
                                    new ColumnDefinition{Width=GridLength.Auto},
                                }
                };

                Button btnDelete = new Button()
                {
                    Style = (Style)FindTemplateResource("IconButtonPrimary19"),
                    TextColor = Color.Red,
                };
                Grid.SetColumn(btnDelete, 0);
                // A "." binding with an explicit source makes the button text the icon glyph value
                // itself.
                btnDelete.SetBinding(Button.TextProperty, new Binding(".", source: sApp.Favorite.IconFont.Delete));
                // Commands come from ProductCartListView's BindingContext because the row's own
                // BindingContext is the item. The parameter is orderItem's BindingContext, so the
                // command receives the item of this row.
                btnDelete.SetBinding(Button.CommandProperty, new Binding("BindingContext.DeleteItemCommand", source: ProductCartListView));
                btnDelete.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                grdEditeAdd.Children.Add(btnDelete);

                Button btnDec = new Button()
                {
                    Style = (Style)FindTemplateResource("IconButtonPrimary19"),
                };
                Grid.SetColumn(btnDec, 2);
                btnDec.SetBinding(Button.TextProperty, new Binding(".", source: sApp.Favorite.IconFont.MinusBox));
                btnDec.SetBinding(Button.CommandProperty, new Binding("BindingContext.DecreaseCommand", source: ProductCartListView));
                btnDec.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                grdEditeAdd.Children.Add(btnDec);

                // Uses the telephone keyboard to offer a numeric-style pad for typing the
                // quantity.
                Entry entQty = new Entry()
                {
                    Style = (Style)FindTemplateResource("MediumEntryStyle"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = Keyboard.Telephone,
                };
                Grid.SetColumn(entQty, 3);
                // Entry.Text binds two-way by default, so typed text is written back to the item's
                // QuantityEx, the same property the decrease and increase commands act on.
                entQty.SetBinding(Entry.TextProperty, new Binding("QuantityEx"));
                grdEditeAdd.Children.Add(entQty);

                Button btnInc = new Button()
                {
                    Style = (Style)FindTemplateResource("IconButtonPrimary19"),
                };
                Grid.SetColumn(btnInc, 4);
                btnInc.SetBinding(Button.TextProperty, new Binding(".", source: sApp.Favorite.IconFont.PlusBox));
                btnInc.SetBinding(Button.CommandProperty, new Binding("BindingContext.IncreaseCommand", source: ProductCartListView));
                btnInc.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
                grdEditeAdd.Children.Add(btnInc);

                grdExtra.Children.Add(grdEditeAdd);
                grd.Children.Add(grdExtra);
                orderItem.Children.Add(grd);
                #endregion

                // A one-unit light gray line that separates this row from the next.
                BoxView lineView = new BoxView()
                {

                    HeightRequest = 1,
                    BackgroundColor = Color.LightGray,
                    Margin = new Thickness(3, 3, 0, 0)
                };
                orderItem.Children.Add(lineView);
                // orderItem becomes the content of the gesture view, and the gesture view is the
                // root that the template returns.
                gestureView.Content = orderItem;
                return gestureView;
            });
        }

        /// <summary>
        /// Looks up the page's own Resources first, so a page-level entry takes precedence over an
        /// application-level one with the same key. Otherwise it reads the application dictionary
        /// through its indexer, which throws KeyNotFoundException when the key is missing there as
        /// well. Callers cast the result straight to Style or Color.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
        #endregion

    }
}
