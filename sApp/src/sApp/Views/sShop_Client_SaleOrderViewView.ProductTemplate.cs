/*
 * Builds the row template for a sale-order product list. Each row is a card with a square image
 * beside a stack of labels bound to the row's item: name, sale price, quantity and status, plus an
 * Id label and a purchase-price row that are both hidden. Below the card sits a hidden bar with
 * delete, decrease, quantity-entry and increase controls. The card's labels resolve against the
 * row's item. The bar's commands resolve against the ItemsListView's binding context and receive
 * the row's item as their parameter. Long-press, double-tap and single-tap gestures on the card
 * all go to one page-level handler.
 */
using FFImageLoading.Forms;
using sApp.Favorite;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Markup;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class sShop_Client_SaleOrderViewView : ContentPage
    {
        /// <summary>
        /// The style keys read from Application.Current.Resources must exist before a cell is
        /// built, since a missing key makes the indexer throw at template creation time.
        /// </summary>
        private DataTemplate CreateProductTemplate()
        {
            // The action buttons bind to ItemsListView, so the page must be built first; each call
            // of this factory builds one independent cell tree.
            return new DataTemplate(() =>
            {
                // Outer container of the cell. Row 0 takes the remaining height and holds the
                // gesture card, while row 1 is Auto and holds the action bar. This grid's
                // BindingContext is the row's item inherited from the ViewCell, which is why the
                // buttons below use it as their command parameter.
                Grid g_load = new Grid
                {
                    Padding = new Thickness(3),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                // Text column of the card. It is created before the card because the image binds
                // its size to this stack's Height. Each field row is a two-column grid: a fixed
                // caption in an Auto column, and a right-aligned value in a star column that takes
                // the remaining width. The Id label and the PriceIn row are bound but have
                // IsVisible set to false.
                StackLayout frmItem = new StackLayout
                {
                    Style = (Style)Application.Current.Resources["itemsCardViewStackLayoutStyle"],
                    Children =
                    {
                        new Label {Style = (Style)Application.Current.Resources["SmallLabelStyle"], IsVisible =  false}
                        .Bind(Label.TextProperty, "Id"),
                        new Grid
                        {
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Auto},
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                            Children =
                            {
                                new Label { Text = "Tên sản phẩm", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }
                                .Column(0),
                                new Label { Style = (Style)Application.Current.Resources["SmallLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End }
                                .Column(1)
                                .Bind(Label.TextProperty, "Name"),
                            }
                        },
                        new Grid
                        {
                            IsVisible = false,
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Auto},
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                            Children =
                            {
                                new Label { Text = "Giá nhập", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }
                                .Column(0),
                                new Label { Style = (Style)Application.Current.Resources["SmallLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End }
                                .Column(1)
                                .Bind(Label.TextProperty, "PriceIn"),
                            }
                        },
                        new Grid
                        {
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Auto},
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                            Children =
                            {
                                new Label { Text = "Giá bán", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }
                                 .Column(0),
                                new Label { Style = (Style)Application.Current.Resources["SmallLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End }
                                .Column(1)
                                .Bind(Label.TextProperty, "PriceOutEx"),
                            }
                        },
                        new Grid
                        {
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Auto},
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                            Children =
                            {
                                new Label { Text = "Số lượng", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }
                                .Column(0),
                                new Label { Style = (Style)Application.Current.Resources["SmallLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End }
                                .Column(1)
                                .Bind(Label.TextProperty, "Quantity"),
                            }
                        },
                        new Grid
                        {
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Auto},
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                            Children =
                            {
                                new Label { Text = "Trạng thái", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }
                                           .Column(0),
                                new Label { Style = (Style)Application.Current.Resources["SmallLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End }
                                .Column(1)
                                .Bind(Label.TextProperty, "Status"),
                            }
                        }
                    }
                }
                .Column(1);

                // ExcludeChildren is false, and the Frame with the card style is the gesture
                // target. The ChosenColor binding is on the Frame rather than on the gesture view,
                // so the item's ChosenColor value paints the card behind both the image and the
                // text. Inside, the image sits in the Auto column and frmItem in the star column.
                GesturesContentView gesturesView = new GesturesContentView
                {
                    ExcludeChildren = false,
                    Content = new Frame
                    {
                        Style = (Style)Application.Current.Resources["FrameCardViewStyle"],
                        Content = new Grid
                        {
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Auto},
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                            Children =
                            {
                                new CachedImage { DownsampleWidth = 320, Aspect = Aspect.AspectFill }
                                .Column(0)
                                .Bind(CachedImage.SourceProperty, "ImageURI")
                                .Bind(VisualElement.HeightRequestProperty, "Height", source: frmItem)
                                .Bind(VisualElement.WidthRequestProperty, "Height", source: frmItem),
                                frmItem
                            }
                        }
                    }
                    .Bind(VisualElement.BackgroundColorProperty, "ChosenColor")
                }
                .Row(0);
                // Every cell the factory builds subscribes the same page handler. All rows
                // therefore report gestures through one method, which must identify the row from
                // the event itself rather than from any per-cell state.
                gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;
                // The interests are attached through the Gestures.InterestsProperty attached
                // property on this view. The collection lists the three gesture kinds registered
                // for the card: long press, double tap and single tap.
                gesturesView.SetValue(Gestures.InterestsProperty, new GestureCollection
                {
                    new GestureInterest { GestureType = GestureType.LongPress},
                    new GestureInterest { GestureType = GestureType.DoubleTap},
                    new GestureInterest { GestureType = GestureType.SingleTap}
                });
                // The gesture view goes into row 0, as set by its Row(0) call. Row 0 is the star
                // row, so the card takes whatever height is left after the Auto action-bar row.
                g_load.Children.Add(gesturesView);

                // The action bar starts hidden in row 1. Its buttons bind Command through
                // ItemsListView, so the commands come from the list's view model, while
                // CommandParameter binds to g_load's BindingContext, so each command receives this
                // row's item. Button text binds with a source and no path, so each button shows
                // the IconFont value itself as its glyph.
                g_load.Children.Add(new Grid
                {
                    IsVisible = false,
                    Children =
                    {
                        new Grid
                        {
                            // There are five columns: delete in column 0, an empty star column 1,
                            // decrease in column 2, the entry in star column 3 and increase in
                            // column 4. The empty star column pushes delete to the left edge and
                            // the other controls to the right. The two star columns split the
                            // spare width equally, so the entry gets half of it.
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Auto},
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                new ColumnDefinition { Width = GridLength.Auto},
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                new ColumnDefinition { Width = GridLength.Auto}
                            },
                            Children =
                            {
                                new Button { Style = (Style)Application.Current.Resources["IconButtonRed19"], TextColor = Color.Red }
                                     .Column(0)
                                     .Bind(Button.TextProperty, source: IconFont.Delete)
                                     .Bind(Button.CommandProperty, "BindingContext.DeleteItemCommand", source: ItemsListView)
                                     .Bind(Button.CommandParameterProperty, "BindingContext", source: g_load),

                                new Button { Style = (Style)Application.Current.Resources["IconButtonRed19"] }
                                     .Column(2)
                                     .Bind(Button.TextProperty, source: IconFont.MinusBox)
                                     .Bind(Button.CommandProperty, "BindingContext.DecreaseCommand", source: ItemsListView)
                                     .Bind(Button.CommandParameterProperty, "BindingContext", source: g_load),

                                new Entry { Style = (Style)Application.Current.Resources["SmallEntryStyle"], VerticalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = TextAlignment.Center,  HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center, Keyboard = Keyboard.Numeric }
                                     .Column(3)
                                     .Bind(Entry.TextProperty, "Quantity"),

                                new Button { Style = (Style)Application.Current.Resources["IconButtonRed19"] }
                                     .Column(4)
                                     .Bind(Button.TextProperty, source: IconFont.PlusBox)
                                     .Bind(Button.CommandProperty, "BindingContext.IncreaseCommand", source: ItemsListView)
                                     .Bind(Button.CommandParameterProperty, "BindingContext", source: g_load),
                            }
                        }
                    }
                }
                .Row(1));

                // The ListView sets each cell's BindingContext to its item, and that value flows
                // down to g_load and every child. As a result, all path bindings above, such as
                // Name, Quantity and ChosenColor, resolve against that item. The exceptions are
                // bindings with an explicit source: the ItemsListView commands, the g_load
                // parameter, the frmItem Height and the IconFont glyphs. The Quantity entry and
                // the Quantity label share the same item property.
                return new ViewCell
                {
                    View = g_load
                };
            });
        }
    }
}
