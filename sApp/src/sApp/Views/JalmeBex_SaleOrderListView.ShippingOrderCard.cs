/*
 * Builds, in code rather than XAML, the view tree for one shipping order row of the page's list.
 * The tree is a gesture-aware wrapper holding three things: a colored summary card, a panel of
 * three action buttons whose visibility is bound, and a thin separator line. The nested template
 * class reaches back to the page through its root field for two things: it hooks up the page's
 * gesture handler, and it looks up named elements whose binding contexts supply the tap commands.
 * Item values come from the row's own binding context: order number, date, customer name, card
 * color and panel visibility. The three button commands come from the named elements' contexts
 * instead. The WithBinding helper attaches each binding inline inside the object initializers, so
 * the whole layout is one nested expression returned by LoadDataTemplate.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Corcav.Behaviors;
using Newtonsoft.Json;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using Grid = Xamarin.Forms.Grid;
using Syncfusion.ListView.XForms;
using XLabs.Forms.Extensions;
using NavigationPage = Xamarin.Forms.NavigationPage;
using XLabs.Forms.Controls;
using XLabs.Forms.Behaviors;
using GestureType = XLabs.Forms.Controls.GestureType;
using Syncfusion.Data.Extensions;

namespace sApp.Views
{
	public partial class JalmeBex_SaleOrderListView : ContentPage
	{
        private sealed partial class ShippingOrderCardTemplate
        {
            /// <summary>
            /// The owning page. It must be assigned before LoadDataTemplate runs, because the
            /// template dereferences it to subscribe the gesture handler and to call FindByName. A
            /// null here throws a NullReferenceException at the subscription step, before any
            /// layout is built.
            /// </summary>
            internal JalmeBex_SaleOrderListView root;
            /// <summary>
            /// Creates a brand-new view tree on every call, so each row gets its own controls,
            /// gesture subscription, recognizers and Binding objects. Nothing built here is cached
            /// or reused between calls. Only the page's handler method and the Style objects read
            /// from the application resources are shared by every row. The result is returned as
            /// object, and it is the GesturesContentView root with the whole row layout already set
            /// as its Content.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The wrapper is the root of the returned tree. Everything else, the card, the
                // action panel and the separator, is assigned to its Content further down, so it
                // sits beneath the wrapper.
                var gesturesView = new GesturesContentView();
                // ExcludeChildren is set explicitly through its bindable property rather than left
                // at whatever default the control has. This fixes, in this template, how the
                // wrapper treats gestures that happen over its child views.
                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // Every row's wrapper is wired to the same page-level handler. Three gesture kinds
                // are registered just below, so that one handler receives long presses, double
                // taps and single taps from every row and must tell them apart from its event
                // arguments. The subscription is never removed here, so it lasts as long as the
                // wrapper itself.
                gesturesView.GestureRecognized += root.Order4ShippingListView_GestureRecognized;
                // The interests collection states which gesture types the wrapper is asked to
                // report. It holds three entries: long press, double tap and single tap. Adding or
                // removing an entry changes which gestures can reach the page handler subscribed
                // above.
                gesturesView.SetValue(Gestures.InterestsProperty, new GestureCollection
                {
                    new GestureInterest
                    {
                        // Each GestureInterest sets only its GestureType. No other option is set
                        // on any of the three entries, so each keeps the library's defaults for
                        // everything else.
                        GestureType = GestureType.LongPress,
                    },
                    new GestureInterest
                    {
                        GestureType = GestureType.DoubleTap
                    },
                    new GestureInterest
                    {
                        GestureType = GestureType.SingleTap
                    }
                });

                // The row content is a vertical stack with exactly two children. The first is the
                // two-row grid holding the card and the action panel. The second is a 1-unit-high
                // light gray BoxView that acts as the separator under each row.
                gesturesView.Content = new StackLayout
                {
                    Children =
                    {
                        new Grid
                        {
                            // EndAndExpand aligns the grid to the end of the stack while letting
                            // it claim spare space. Row 0 is star-sized and holds the summary
                            // card, whose Frame background is bound to the item's ChosenColor. Row
                            // 1 is auto-sized and holds the action panel, whose IsVisible is bound
                            // to IsDisplayExtra. The brace initializers call
                            // Grid.Children.Add(view, left, top), so each trailing pair is column
                            // then row. For example, "0, 1" puts the action panel in column 0, row
                            // 1.
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            RowDefinitions = {
                                                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                                new RowDefinition { Height = GridLength.Auto},
                                            },
                            Children =
                            {
                                {
                                    WithBinding(new Frame
                                    {
                                        Style = Application.Current.Resources["FrameCardViewStyleNoColor"] as Style,

                                        Content = new StackLayout
                                        {
                                            Children =
                                            {
                                                new StackLayout
                                                {
                                                    // The card's inner stack starts with a label bound
                                                    // to Id that is never shown, since IsVisible is
                                                    // false. Three caption/value grids follow. In each
                                                    // grid the fixed caption sits in the auto-width
                                                    // column 0, and the bound value sits in the star
                                                    // column 1, right-aligned, so a long value takes the
                                                    // remaining width. Every Style is read from
                                                    // Application.Current.Resources by key. A missing
                                                    // key makes the indexer throw KeyNotFoundException
                                                    // while the template is built. A resource of another
                                                    // type becomes a null Style through the as cast.
                                                    Style = Application.Current.Resources["CardViewStackLayoutStyle"] as Style,
                                                    Children =
                                                    {
                                                        WithBinding(new Label
                                                        {
                                                            Style = Application.Current.Resources["MediumLabelStyle"] as Style,
                                                            IsVisible = false,
                                                        }, Label.TextProperty, new Binding("Id")),
                                                        new Grid
                                                        {
                                                            Margin = new Thickness(3),
                                                            ColumnDefinitions =
                                                            {
                                                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                                            },
                                                            Children =
                                                            {
                                                                {
                                                                    new Label
                                                                    {
                                                                        // Caption for the OrderNo value placed beside it in
                                                                        // column 1. The caption is a literal string, not a
                                                                        // binding, so it is identical on every row, while
                                                                        // only the value label changes with the item.
                                                                        Text = "Số đơn hàng",
                                                                        Style = Application.Current.Resources["MediumGrayLabelStyle"] as Style,
                                                                        HorizontalOptions = LayoutOptions.Start,
                                                                        HorizontalTextAlignment = TextAlignment.Start,
                                                                        VerticalOptions = LayoutOptions.End,
                                                                    },
                                                                    0, 0
                                                                },
                                                                {
                                                                    WithBinding(new Label
                                                                    {
                                                                        Style = Application.Current.Resources["MediumBlackLabelStyle"] as Style,
                                                                        HorizontalOptions = LayoutOptions.EndAndExpand,
                                                                        HorizontalTextAlignment = TextAlignment.End,
                                                                        VerticalOptions = LayoutOptions.End,
                                                                    }, Label.TextProperty, new Binding("OrderNo")),
                                                                    1, 0
                                                                },
                                                            }
                                                        },
                                                        new Grid
                                                        {
                                                            Margin = new Thickness(3),
                                                            ColumnDefinitions =
                                                            {
                                                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                                            },
                                                            Children =
                                                            {
                                                                {
                                                                    new Label
                                                                    {
                                                                        // Caption for OrderDateEx. The value label's binding
                                                                        // has no converter and no string format, so it shows
                                                                        // the property's value exactly as the item supplies
                                                                        // it. Any date formatting has to already be in that
                                                                        // property.
                                                                        Text = "Ngày đơn hàng",
                                                                        Style = Application.Current.Resources["MediumGrayLabelStyle"] as Style,
                                                                        HorizontalOptions = LayoutOptions.Start,
                                                                        HorizontalTextAlignment = TextAlignment.Start,
                                                                        VerticalOptions = LayoutOptions.End,
                                                                    },
                                                                    0, 0
                                                                },
                                                                {
                                                                    WithBinding(new Label
                                                                    {
                                                                        Style = Application.Current.Resources["MediumBlackLabelStyle"] as Style,
                                                                        HorizontalOptions = LayoutOptions.EndAndExpand,
                                                                        HorizontalTextAlignment = TextAlignment.End,
                                                                        VerticalOptions = LayoutOptions.End,
                                                                    }, Label.TextProperty, new Binding("OrderDateEx")),
                                                                    1, 0
                                                                },
                                                            }
                                                        },
                                                        new Grid
                                                        {
                                                            Margin = new Thickness(3),
                                                            ColumnDefinitions =
                                                            {
                                                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                                            },
                                                            Children =
                                                            {
                                                                {
                                                                    new Label
                                                                    {
                                                                        // Caption for CustomerName. Like the other two value
                                                                        // bindings, this one has no explicit source, so it
                                                                        // resolves against the row's own binding context,
                                                                        // which is the order item for that row.
                                                                        Text = "Khách hàng",
                                                                        Style = Application.Current.Resources["MediumGrayLabelStyle"] as Style,
                                                                        HorizontalOptions = LayoutOptions.Start,
                                                                        HorizontalTextAlignment = TextAlignment.Start,
                                                                        VerticalOptions = LayoutOptions.End,
                                                                    },
                                                                    0, 0
                                                                },
                                                                {
                                                                    WithBinding(new Label
                                                                    {
                                                                        Style = Application.Current.Resources["MediumBlackLabelStyle"] as Style,
                                                                        HorizontalOptions = LayoutOptions.EndAndExpand,
                                                                        HorizontalTextAlignment = TextAlignment.End,
                                                                        VerticalOptions = LayoutOptions.End,
                                                                    }, Label.TextProperty, new Binding("CustomerName")),
                                                                    1, 0
                                                                },
                                                            }
                                                        },
                                                    }
                                                },
                                            }
                                        },
                                    }, VisualElement.BackgroundColorProperty, new Binding("ChosenColor")),
                                    0, 0
                                },
                                // Thao t├бc
                                {
                                    WithBinding(new Grid
                                    {
                                        RowDefinitions =
                                        {
                                            new RowDefinition { Height = GridLength.Auto },
                                            new RowDefinition { Height = GridLength.Auto },
                                            new RowDefinition { Height = GridLength.Auto },
                                        },
                                        BackgroundColor = Color.Transparent,
                                        Children =
                                        {
                                            // Chi tiß║┐t ─С╞бn h├аng
                                            {
                                                new Frame
                                                {
                                                    // Detail button, row 0 of the action panel. Its tap
                                                    // command binds to the path
                                                    // BindingContext.ViewDetailCommand, with the element
                                                    // named Order4ShippingListView as the binding
                                                    // source. That element is found through FindByName
                                                    // on the page each time a row is built. Because the
                                                    // source is explicit, the path is looked up on that
                                                    // element's context rather than on the order item.
                                                    // No CommandParameter is set, so the binding passes
                                                    // no reference to this row's item along with the
                                                    // tap.
                                                    Style = Application.Current.Resources["FrameCardViewStyleNoColor"] as Style,
                                                    Margin = new Thickness(3),
                                                    GestureRecognizers =
                                                    {
                                                        WithBinding(new TapGestureRecognizer(), TapGestureRecognizer.CommandProperty,
                                                            new Binding("BindingContext.ViewDetailCommand", source: root.FindByName<object>("Order4ShippingListView")))
                                                    },
                                                    Content = new StackLayout
                                                    {
                                                        Children =
                                                        {
                                                            new StackLayout
                                                            {
                                                                // A horizontal stack puts the icon glyph to the left
                                                                // of the caption, both vertically centered. The edit
                                                                // and delete buttons repeat this same
                                                                // icon-plus-caption shape, so a change to one
                                                                // usually needs the same change in the other two.
                                                                Style = Application.Current.Resources["CardViewStackLayoutStyle"] as Style,
                                                                Orientation = StackOrientation.Horizontal,
                                                                Children =
                                                                {
                                                                    new Label
                                                                    {
                                                                        // The glyph text is the BagPersonal constant from
                                                                        // sApp.Favorite.IconFont. How it is drawn depends on
                                                                        // the IconLabel14 style applied just above, which
                                                                        // all three action icons share.
                                                                        Style = Application.Current.Resources["IconLabel14"] as Style,
                                                                        Text = sApp.Favorite.IconFont.BagPersonal,
                                                                        HorizontalOptions = LayoutOptions.Center,
                                                                        VerticalOptions = LayoutOptions.Center,
                                                                    },
                                                                    new Label
                                                                    {
                                                                        Style = Application.Current.Resources["MediumGrayLabelStyle"] as Style,
                                                                        Text = "Chi tiết đơn hàng",
                                                                        HorizontalOptions = LayoutOptions.Start,
                                                                        HorizontalTextAlignment = TextAlignment.Start,
                                                                        VerticalOptions = LayoutOptions.Center,
                                                                    },
                                                                }
                                                            },
                                                        },
                                                    },
                                                },
                                                0, 0
                                            },
                                            // Chß╗Лnh sß╗нa ─С╞бn h├аng
                                            {
                                                new Frame
                                                {
                                                    // Edit button, row 1 of the action panel. Its
                                                    // command path is BindingContext.EditCommand, and
                                                    // its source is the element FindByName returns for
                                                    // the name OrderWait4ShipListView. That name string
                                                    // must match an element registered on the page for
                                                    // the binding to resolve. Like the other buttons, it
                                                    // sets no CommandParameter.
                                                    Style = Application.Current.Resources["FrameCardViewStyleNoColor"] as Style,
                                                    Margin = new Thickness(3),
                                                    GestureRecognizers =
                                                    {
                                                        WithBinding(new TapGestureRecognizer(), TapGestureRecognizer.CommandProperty,
                                                            new Binding("BindingContext.EditCommand", source: root.FindByName<object>("OrderWait4ShipListView")))
                                                    },
                                                    Content = new StackLayout
                                                    {
                                                        Children =
                                                        {
                                                            new StackLayout
                                                            {
                                                                // Same horizontal icon-and-caption layout as the
                                                                // detail button, with the same stack style. Only the
                                                                // glyph and the caption literal differ.
                                                                Style = Application.Current.Resources["CardViewStackLayoutStyle"] as Style,
                                                                Orientation = StackOrientation.Horizontal,
                                                                Children =
                                                                {
                                                                    new Label
                                                                    {
                                                                        // The Pen glyph takes all of its appearance from the
                                                                        // IconLabel14 style, with no color override, unlike
                                                                        // the delete icon further down.
                                                                        Style = Application.Current.Resources["IconLabel14"] as Style,
                                                                        Text = sApp.Favorite.IconFont.Pen,
                                                                        HorizontalOptions = LayoutOptions.Center,
                                                                        VerticalOptions = LayoutOptions.Center,
                                                                    },
                                                                    new Label
                                                                    {
                                                                        Style = Application.Current.Resources["MediumGrayLabelStyle"] as Style,
                                                                        Text = "Chỉnh sửa đơn hàng",
                                                                        HorizontalOptions = LayoutOptions.Start,
                                                                        HorizontalTextAlignment = TextAlignment.Start,
                                                                        VerticalOptions = LayoutOptions.Center,
                                                                    },
                                                                }
                                                            },
                                                        },
                                                    },
                                                },
                                                0, 1
                                            },
                                            // Hß╗зy ─С╞бn h├аng
                                            {
                                                new Frame
                                                {
                                                    // Delete button. It takes its DeleteCommand from the
                                                    // context of the same named element,
                                                    // Order4ShippingListView, that the detail button
                                                    // uses. It also sets no CommandParameter, so the
                                                    // command gets no reference to this row's item from
                                                    // the binding.
                                                    Style = Application.Current.Resources["FrameCardViewStyleNoColor"] as Style,
                                                    Margin = new Thickness(3),
                                                    GestureRecognizers =
                                                    {
                                                        WithBinding(new TapGestureRecognizer(), TapGestureRecognizer.CommandProperty,
                                                            new Binding("BindingContext.DeleteCommand", source: root.FindByName<object>("Order4ShippingListView")))
                                                    },
                                                    Content = new StackLayout
                                                    {
                                                        Children =
                                                        {
                                                            new StackLayout
                                                            {
                                                                // Same horizontal icon-and-caption layout and stack
                                                                // style as the other two action buttons.
                                                                Style = Application.Current.Resources["CardViewStackLayoutStyle"] as Style,
                                                                Orientation = StackOrientation.Horizontal,
                                                                Children =
                                                                {
                                                                    new Label
                                                                    {
                                                                        // TextColor is set directly next to Style. A locally
                                                                        // set value takes precedence over a style setter, so
                                                                        // this icon is red whatever color IconLabel14
                                                                        // specifies, and it is the only icon of the three
                                                                        // that differs in color.
                                                                        Style = Application.Current.Resources["IconLabel14"] as Style,
                                                                        Text = sApp.Favorite.IconFont.Delete,
                                                                        TextColor = Color.Red,
                                                                        HorizontalOptions = LayoutOptions.Center,
                                                                        VerticalOptions = LayoutOptions.Center,
                                                                    },
                                                                    new Label
                                                                    {
                                                                        Style = Application.Current.Resources["MediumGrayLabelStyle"] as Style,
                                                                        Text = "Hủy đơn hàng",
                                                                        HorizontalOptions = LayoutOptions.Start,
                                                                        HorizontalTextAlignment = TextAlignment.Start,
                                                                        VerticalOptions = LayoutOptions.Center,
                                                                    },
                                                                }
                                                            },
                                                        },
                                                    },
                                                },
                                                0, 3
                                            },
                                        }
                                    }, VisualElement.IsVisibleProperty, new Binding("IsDisplayExtra")),
                                    0, 1
                                },
                            },
                        },
                        new BoxView {HeightRequest = 1,BackgroundColor = Color.LightGray}
                    },
                };

                // The wrapper is returned rather than the inner stack. This way the gesture
                // subscription and interests stay on the object the caller receives, with the
                // whole layout inside it.
                return gesturesView;
            }

            /// <summary>
            /// Attaches a binding and hands back the same instance typed as T. This lets a control
            /// or recognizer be created, bound and dropped into a Children or GestureRecognizers
            /// initializer in a single expression. The T : BindableObject constraint is what makes
            /// SetBinding callable on every kind of target used above: frames, labels, grids and
            /// tap recognizers.
            /// </summary>
            private static T WithBinding<T>(T target, BindableProperty property, BindingBase binding) where T : BindableObject
            {
                // SetBinding throws ArgumentNullException if the property or binding is null.
                // Every call in this template passes a static BindableProperty and a freshly
                // created Binding, so neither is null here.
                target.SetBinding(property, binding);
                // The same target is returned with its new binding, so a WithBinding result can
                // itself be passed to another WithBinding call if a second property needs binding.
                return target;
            }
        }
    }
}
