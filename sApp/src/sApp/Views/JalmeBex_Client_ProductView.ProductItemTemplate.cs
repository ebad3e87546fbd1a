/*
 * Builds the per-item template for the product list: a card showing one product's name, unit, kind
 * and model beside its image, plus a hidden edit/delete row. Each card's bindings read from the
 * product item the list assigns as its BindingContext. The two command frames instead bind to the
 * BindingContext of ItemsListView, so their commands come from the page rather than the product.
 * The whole card sits inside a gesture view that reports single taps, long presses and double taps
 * to GesturesContentView_GestureRecognized, which is what ties a card back to page logic.
 */
using Syncfusion.DataSource;
using sApp.Models;
using ItemInfoModel = sApp.Models.JalmeBex_T_Product;
using sApp.Views;
using sListViewModels = Syncfusion.ListView.XForms;
using XLabs.Forms.Controls;
using XLabs.Forms.Behaviors;
using Xamarin.Essentials;
using Xamarin.Forms;
using FFImageLoading.Forms;
using Syncfusion.ListView.XForms;
using Rg.Plugins.Popup.Extensions;

namespace sApp.Views
{
    public partial class JalmeBex_Client_ProductView : ContentPage
    {
        #region METHODS
        /// <summary>
        /// SetBinding returns void, so it cannot be used inside object or collection initializers;
        /// this wrapper applies the binding and hands back the same instance so a bound view can be
        /// declared inline as a child.
        /// </summary>
        private static T Bound<T>(T target, BindableProperty property, BindingBase binding) where T : BindableObject
        {
            // The binding resolves against whatever BindingContext the target later inherits, so
            // nothing is read from the item at this point.
            target.SetBinding(property, binding);
            // Returning the typed target lets a call like Bound(new Label(), ...) stay a Label
            // inside a Children initializer.
            return target;
        }

        /// <summary>
        /// Every call to the factory lambda builds a fresh, unshared view tree, so no view or
        /// gesture collection is reused between cards. ItemsListView is captured by the closure and
        /// read each time a card is built, not when the template is created.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            // Styles and colours are looked up in the application's resources while the factory runs.
            // A missing key throws when a card is created, not when the page is built.
            return new DataTemplate(() =>
            {
                // Text column of the card: a hidden label holding Id, four label/value rows, and a
                // caption bound to ChosenCaption. Each row uses an Auto column for the gray
                // caption and a Star column for the value, so the caption takes only its own width
                // and the value is pushed to the right edge by EndAndExpand. This stack's rendered
                // Height is later reused to size the image.
                var frmItem = new StackLayout
                {
                    Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"],
                    Children =
                    {
                        // ID
                        Bound(new Label() { Style = (Style)Application.Current.Resources["MediumLabelStyle"], IsVisible = false }, Label.TextProperty, new Binding(nameof(ItemInfoModel.Id)))
                        // Tên SP
                        , new Grid()
                        {
                          Margin = 3,
                          ColumnDefinitions =
                          {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) } // Tiêu đề
                            ,new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                          },
                          Children =
                          {
                            { new Label() { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Tên SP", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }, 0, 0 }
                            ,{ Bound(new Label() { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End }, Label.TextProperty, new Binding(nameof(ItemInfoModel.Name))), 1, 0 }
                          }
                        }
                        // Đơn vị
                        , new Grid()
                        {
                          Margin = 3,
                          ColumnDefinitions =
                          {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) } // Tiêu đề
                            ,new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                          },
                          Children =
                          {
                              { new Label() { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Đơn vị", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }, 0, 0 }
                              ,{ Bound(new Label() { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End }, Label.TextProperty, new Binding(nameof(ItemInfoModel.UnitName))), 1, 0 }
                          }
                        }
                        // Chủng loại
                        , new Grid()
                        {
                          Margin = 3,
                          ColumnDefinitions =
                          {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) } // Tiêu đề
                            ,new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                          },
                          Children =
                          {
                              { new Label() { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Chủng loại", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }, 0, 0 }
                              ,{ Bound(new Label() { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End }, Label.TextProperty, new Binding(nameof(ItemInfoModel.ProductKindName))), 1, 0 }
                          }
                        }
                        // Dòng máy
                        , new Grid()
                        {
                          Margin = 3,
                          ColumnDefinitions =
                          {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) } // Tiêu đề
                            ,new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                          },
                          Children =
                          {
                              { new Label() { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Dòng máy", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.End }, 0, 0 }
                              ,{ Bound(new Label() { Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End }, Label.TextProperty, new Binding(nameof(ItemInfoModel.ProductModelName))), 1, 0 }
                          }
                        }
                        , Bound(new Label() { Style = (Style)Application.Current.Resources["IconLabel14"], TextColor = (Color)Application.Current.Resources["GrayColor"], Margin = 3 }, Label.TextProperty, new Binding(nameof(ItemInfoModel.ChosenCaption)))
                    }
                };

                // Hình ảnh
                var imgItem = new CachedImage()
                {
                    LoadingPlaceholder = "nopicture.png",
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                // The path is given as a literal string rather than nameof, so a renamed model
                // property would not be caught at compile time and the image would just keep its
                // placeholder.
                imgItem.SetBinding(CachedImage.SourceProperty, new Binding("ImageURI"));
                // The image is sized from the text column's laid-out Height rather than a fixed
                // value. Before layout Height is -1, which Xamarin.Forms treats as no size
                // request. Once the stack is, say, 120 units tall, the image requests 120 by 120.
                imgItem.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: frmItem));
                // Width is also bound to Height, not Width, which keeps the image square. Because
                // the image is added without a position it lands in column 0 of the card grid,
                // whose Auto width then follows this request.
                imgItem.SetBinding(VisualElement.WidthRequestProperty, new Binding("Height", source: frmItem));

                // The gesture view wraps the whole card, including the command frames, so the
                // gesture interests registered below cover every part of it.
                var itemView = new GesturesContentView()
                {
                    ExcludeChildren = false,
                    Content = new StackLayout { Margin = 3, Children = {
                      new Grid()
                      {
                        // Row 0 is Star and holds the main card; row 1 is Auto and holds the
                        // command grid. When IsDisplayExtra hides that grid, row 1 collapses and
                        // the card keeps the full height.
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                            ,new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                        },
                        Children =
                        {
                          // Card view 1
                          { Bound(new Frame()
                            {
                              Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColorNoMargin"],
                              Content = new Grid()
                              {
                                ColumnDefinitions =
                                {
                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                                    ,new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                },
                                Children =
                                {
                                    { frmItem, 1, 0 }
                                    ,imgItem
                                }
                              }
                            }, VisualElement.BackgroundColorProperty, new Binding(nameof(ItemInfoModel.ChosenColor))), 0, 0 }
                          // Card view 2
                          ,{ Bound(new Grid()
                            {
                              RowDefinitions =
                              {
                                  new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                                  ,new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                                  ,new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                              },
                              Children =
                              {
                                  // Edit command
                                  { new Frame()
                                    {
                                      // The tap command is bound through ItemsListView with the
                                      // path BindingContext.EditCommand. This is needed because
                                      // the frame's own BindingContext is the product item, which
                                      // has no such command. No CommandParameter is set on the
                                      // recognizer. The frame is placed in row 1 of a grid with
                                      // three Auto rows; row 0 holds nothing and so takes no
                                      // height.
                                      Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"],
                                      Margin = 3,
                                      Content = new StackLayout() {
                                        Children =
                                        {
                                          new StackLayout() { Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"], Orientation = StackOrientation.Horizontal, Children =
                                          {
                                            new Label() { Style = (Style)Application.Current.Resources["IconLabel14"], Text = Favorite.IconFont.Pen
                                                , HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center }
                                            ,new Label() { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Chỉnh sửa", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.Center }
                                          }}
                                        }
                                      },
                                      GestureRecognizers = { Bound(new TapGestureRecognizer(), TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditCommand", source : ItemsListView)) }
                                    }, 0, 1 }
                                  // Delete command
                                  ,{ new Frame()
                                    {
                                      // Same lookup as the edit frame, but with DeleteCommand, a
                                      // red icon, and row 2 of the command grid. The visibility of
                                      // both frames follows the single IsDisplayExtra binding on
                                      // their parent grid.
                                      Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"],
                                      Margin = 3,
                                      Content = new StackLayout() {
                                        Children =
                                        {
                                          new StackLayout() { Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"], Orientation = StackOrientation.Horizontal, Children =
                                          {
                                            new Label() { Style = (Style)Application.Current.Resources["IconLabel14"], Text = Favorite.IconFont.Delete, TextColor = Color.Red
                                                , HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center }
                                            ,new Label() { Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"], Text = "Xóa", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.Center }
                                          }}
                                        }
                                      },
                                      GestureRecognizers = { Bound(new TapGestureRecognizer(), TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCommand", source : ItemsListView)) }
                                    }, 0, 2 }
                              }
                            }, VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra")), 0, 1 }
                        }
                      }
                      // Custom divider
                      ,
                      new BoxView() { HeightRequest = 1, BackgroundColor = Color.LightGray, Margin = new Thickness(3, 3, 0, 0) }
                    }}
                  };
                // The gesture view only reports gesture types listed in its interests collection.
                // A fresh collection is built for each card and holds three entries: single tap,
                // long press and double tap.
                GestureInterest pt_on_gi = new GestureInterest();
                pt_on_gi.GestureType = GestureType.SingleTap;
                var items_gcoll = new GestureCollection { pt_on_gi };
                // The long-press interest is added to the same collection after it is created,
                // giving it a second entry.
                GestureInterest pt_off_gi = new GestureInterest();
                pt_off_gi.GestureType = GestureType.LongPress;
                items_gcoll.Add(pt_off_gi);
                // The double-tap interest is the third and last entry; any gesture type not added
                // here is not reported for this card.
                GestureInterest dbl_tap_gi = new GestureInterest();
                dbl_tap_gi.GestureType = GestureType.DoubleTap;
                items_gcoll.Add(dbl_tap_gi);
                // The collection is attached as a value of the Gestures.InterestsProperty attached
                // property on this card's view, so each card carries its own list of interests.
                itemView.SetValue(Gestures.InterestsProperty, items_gcoll);
                // Every card created subscribes the same page handler, which receives this card's
                // view as sender; the handler is never unsubscribed here, so each subscription
                // lasts as long as the view it belongs to.
                itemView.GestureRecognized += GesturesContentView_GestureRecognized;

                // The gesture wrapper, not the inner frame, is the template's root, so the list
                // assigns the product item as its BindingContext and every binding above inherits
                // it.
                return itemView;
            });
        }
        #endregion METHODS
    }
}
