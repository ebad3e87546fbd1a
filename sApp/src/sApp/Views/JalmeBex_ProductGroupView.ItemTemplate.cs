/*
 * Builds the per-item view for the product group list in code and binds it to each item.
 * LoadDataTemplate's factory assembles a fresh tree on every instantiation. The tree is a
 * gesture-aware wrapper around a card that shows the item's Code, Name and Note, then an
 * edit/delete panel whose visibility follows the item's IsDisplayExtra, then a thin separator.
 * Tap, long-press and double-tap gestures go to the page's GesturesContentView_GestureRecognized
 * handler. The edit and delete taps call commands on ItemsListView's binding context, not on the
 * item. Every binding is made through the fluent Bind helper at the bottom, so setup can stay
 * inside object initializers.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Corcav.Behaviors;
using System;
using sApp.Models;
using sApp.ViewModels;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_ProductGroupView : ContentPage
    {
        /// <summary>
        /// Returns a template rather than a view so that each item gets its own controls; instances
        /// are never shared between items, because all construction happens inside the factory
        /// lambda.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // The factory runs once per instantiation, so every step below, including creating the
            // gesture collection and subscribing the event, is repeated for each materialised
            // item.
            return new DataTemplate(() =>
            {
                // A new GestureInterest list is built per item, so changing the gesture set here
                // changes it for every row, and gestures missing from this list are not reported
                // to the handler.
                GestureInterest interesttap = new GestureInterest();
                interesttap.GestureType = GestureType.Tap;

                GestureInterest interestLongPress = new GestureInterest();
                interestLongPress.GestureType = GestureType.LongPress;

                GestureInterest interestDoubleTap = new GestureInterest();
                interestDoubleTap.GestureType = GestureType.DoubleTap;

                // The collection holds three interests: tap, long press and double tap, in that
                // order.
                var interestscollection = new GestureCollection();
                interestscollection.Add(interesttap);
                interestscollection.Add(interestLongPress);
                interestscollection.Add(interestDoubleTap);

                // The wrapper is the template's root, so the event's sender is the specific row's
                // view, and its BindingContext is that row's item.
                GesturesContentView GesturesContentView = new GesturesContentView
                {
                    ExcludeChildren = false,
                };

                // The handler is attached once per created row view; if rows are recreated, each
                // new instance gets its own subscription.
                GesturesContentView.GestureRecognized += GesturesContentView_GestureRecognized;
                // Set through the attached Gestures.InterestsProperty rather than a CLR property,
                // so the gesture layer reads this collection from the bindable property store.
                GesturesContentView.SetValue(Gestures.InterestsProperty, interestscollection);

                // The vertical stack has three parts: the two-row grid (card above, actions below)
                // and a 1-unit gray BoxView separator with a left margin of 3.
                GesturesContentView.Content = new StackLayout
                {
                    Children =
                    {
                        new Grid
                        {
                            // The outer grid's row 0 is Star and holds the card. Row 1 is Auto and
                            // holds the action panel, so it takes space only while that panel is
                            // visible.
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            RowDefinitions = new RowDefinitionCollection
                            {
                                new RowDefinition{ Height = new GridLength(1, GridUnitType.Star) },//1
                                new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },//2
                            },
                            Children =
                            {
                                {
                                    new Frame // Card
                                    {
                                        // The `as Style` cast yields null if the resource is not a
                                        // Style, while the `(Style)` casts used elsewhere throw
                                        // InvalidCastException. A missing key throws from the
                                        // ResourceDictionary indexer in both forms. The card's
                                        // BackgroundColor is bound to the item's ChosenColor, as a
                                        // local value that takes precedence over any colour the
                                        // style sets.
                                        Style = Application.Current.Resources["FrameCardViewStyleNoColor"] as Style,
                                        Content = new StackLayout
                                        {
                                            Children =
                                            {
                                                new StackLayout
                                                {
                                                    // The inner stack holds a hidden label bound to Id,
                                                    // plus three two-column grids. In each grid, column
                                                    // 0 (Auto) has a fixed caption and column 1 (Star)
                                                    // has the right-aligned bound value.
                                                    // Grid.Children.Add(view, left, top) takes the
                                                    // column first, so (1, 0) is column 1, row 0.
                                                    Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"],
                                                    Children =
                                                    {
                                                        new Label { Style =  Application.Current.Resources["MediumLabelStyle"] as Style , IsVisible = false}
                                                            .Bind(Label.TextProperty, "Id"),
                                                        new Grid
                                                        {
                                                            Margin = new Thickness(3),
                                                            ColumnDefinitions = {
                                                                new ColumnDefinition{Width  = new GridLength(1, GridUnitType.Auto)},
                                                                new ColumnDefinition{Width  = new GridLength(1, GridUnitType.Star)},
                                                            },
                                                            Children = {
                                                                { new Label { Text = "Mã nhóm", Style =  Application.Current.Resources["MediumGrayLabelStyle"] as Style , HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start , VerticalOptions = LayoutOptions.End   }, 0, 0 },
                                                                { new Label { Style =  Application.Current.Resources["MediumBlackLabelStyle"] as Style  , HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End   , VerticalOptions = LayoutOptions.End   }.Bind(Label.TextProperty, "Code"), 1, 0 },
                                                            }
                                                        },
                                                        new Grid
                                                        {
                                                            Margin = new Thickness(3),
                                                            ColumnDefinitions = {
                                                                new ColumnDefinition{Width  = new GridLength(1, GridUnitType.Auto)},
                                                                new ColumnDefinition{Width  = new GridLength(1, GridUnitType.Star)},
                                                            },
                                                            Children = {
                                                                { new Label { Text = "Tên nhóm", Style =  Application.Current.Resources["MediumGrayLabelStyle"] as Style  , HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start , VerticalOptions = LayoutOptions.End }, 0, 0 },
                                                                { new Label { Style =  Application.Current.Resources["MediumBlackLabelStyle"] as Style   , HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End   , VerticalOptions = LayoutOptions.End  }.Bind(Label.TextProperty, "Name"), 1, 0 },
                                                            }
                                                        },
                                                        new Grid
                                                        {
                                                            Margin = new Thickness(3),
                                                            ColumnDefinitions = {
                                                                new ColumnDefinition{Width  = new GridLength(1, GridUnitType.Auto)},
                                                                new ColumnDefinition{Width  = new GridLength(1, GridUnitType.Star)},
                                                            },
                                                            Children = {
                                                                { new Label { Text = "Ghi chú"    , Style =  Application.Current.Resources["MediumGrayLabelStyle"] as Style   , HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start , VerticalOptions = LayoutOptions.End   }, 0, 0 },
                                                                { new Label { Style =  Application.Current.Resources["MediumBlackLabelStyle"] as Style    , HorizontalOptions = LayoutOptions.EndAndExpand, HorizontalTextAlignment = TextAlignment.End   , VerticalOptions = LayoutOptions.End  }.Bind(Label.TextProperty, "Note"), 1, 0 },
                                                            }
                                                        },
                                                    }
                                                },
                                            }
                                        },
                                    }.Bind(VisualElement.BackgroundColorProperty, "ChosenColor"), 0, 0
                                },// Card
                                {
                                    new Grid
                                    {
                                        // The two Auto rows stack the edit frame at column 0, row
                                        // 0 and the delete frame at column 0, row 1, so the
                                        // actions sit vertically, not side by side. The grid's
                                        // IsVisible is bound to the item's IsDisplayExtra, and
                                        // hiding it collapses the outer Auto row.
                                        RowDefinitions = new RowDefinitionCollection
                                        {
                                            new RowDefinition{Height = new GridLength(1, GridUnitType.Auto)},
                                            new RowDefinition{Height = new GridLength(1, GridUnitType.Auto)}
                                        },
                                        BackgroundColor = Color.Transparent,
                                        Children =
                                        {
                                            {
                                                new Frame // Left Action
                                                {
                                                    Style = Application.Current.Resources["FrameCardViewStyleNoColor"] as Style,
                                                    Margin = new Thickness(3),
                                                    GestureRecognizers =
                                                    {
                                                        new TapGestureRecognizer
                                                        {
                                                            // The Command binding uses source ItemsListView with
                                                            // the path "BindingContext.EditCommand". The command
                                                            // therefore comes from whatever object is the list
                                                            // view's binding context, and it updates when that
                                                            // context changes. The row item is not the source of
                                                            // this binding.
                                                            NumberOfTapsRequired = 1,
                                                        }.Bind(TapGestureRecognizer.CommandProperty, "BindingContext.EditCommand", source: ItemsListView)
                                                    },
                                                    Content = new StackLayout
                                                    {
                                                        Children = {
                                                            new StackLayout {
                                                                // Horizontal orientation places the icon glyph to
                                                                // the left of its caption.
                                                                Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"],
                                                                Orientation = StackOrientation.Horizontal,
                                                                Children = {
                                                                    new Label{
                                                                        // Bind is called with the default path "." and an
                                                                        // explicit source, so the label's Text comes from
                                                                        // the value Favorite.IconFont.Pen itself, not from
                                                                        // the item. For example, with source Pen, the
                                                                        // binding resolves "." to Pen and the label shows
                                                                        // that value.
                                                                        Style       = (Style)Application.Current.Resources["IconLabel14"],
                                                                        VerticalOptions = LayoutOptions.Center ,
                                                                        HorizontalOptions = LayoutOptions.Center,
                                                                    }.Bind(Label.TextProperty, source: Favorite.IconFont.Pen),
                                                                    new Label { Text = "Chỉnh sửa",
                                                                        Style =  Application.Current.Resources["MediumGrayLabelStyle"] as Style , HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start,   VerticalOptions = LayoutOptions.Center   },
                                                                }
                                                            }
                                                        }
                                                    }
                                                }, 0, 0
                                            },
                                            {
                                                new Frame // Card
                                                {
                                                    // The delete frame uses the same style and margin as
                                                    // the edit frame. Its recognizer is declared after
                                                    // Content, and the order within the initializer does
                                                    // not change the result.
                                                    Style = Application.Current.Resources["FrameCardViewStyleNoColor"] as Style,
                                                    Margin = new Thickness(3),
                                                    Content = new StackLayout
                                                    {
                                                        Children = {
                                                            new StackLayout {
                                                                Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"],
                                                                Orientation = StackOrientation.Horizontal,
                                                                Children = {
                                                                    new Label{
                                                                        // Red is set as a local value, so it wins over any
                                                                        // TextColor setter in IconLabel14, even though Style
                                                                        // is assigned on the next line.
                                                                        TextColor = Color.Red,
                                                                        Style       = (Style)Application.Current.Resources["IconLabel14"],
                                                                        VerticalOptions = LayoutOptions.Center ,
                                                                        HorizontalOptions = LayoutOptions.Center,
                                                                    }.Bind(Label.TextProperty, source: Favorite.IconFont.Delete),
                                                                    new Label { Text = "Xóa",
                                                                        Style =  Application.Current.Resources["MediumGrayLabelStyle"] as Style , HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start,   VerticalOptions = LayoutOptions.Center   },
                                                                }
                                                            }
                                                        },
                                                    },
                                                    GestureRecognizers =
                                                    {
                                                        new TapGestureRecognizer
                                                        {
                                                            // This binding mirrors the edit button, resolving
                                                            // DeleteCommand through ItemsListView's
                                                            // BindingContext, with one tap required.
                                                            NumberOfTapsRequired = 1,
                                                        }.Bind(TapGestureRecognizer.CommandProperty, "BindingContext.DeleteCommand", source: ItemsListView)
                                                    },
                                                }, 0, 1
                                            },// Card
                                        }
                                    }.Bind(Grid.IsVisibleProperty, "IsDisplayExtra"), 0, 1
                                },
                            },
                        },
                        new BoxView { HeightRequest =1, BackgroundColor = Color.LightGray, Margin = new Thickness(3,0,0,0)},
                    }
                };

                // The returned wrapper is the template's root element, and the item's
                // BindingContext flows down from it to every bound label, frame and grid.
                return GesturesContentView;
            });
        }
    }

    /// <summary>
    /// Holds the Bind helper that lets bindings be attached inline inside object and collection
    /// initializers.
    /// </summary>
    internal static class ProductGroupViewBindingExtensions
    {
        /// <summary>
        /// With the defaults, path "." and source null, the target binds to its own BindingContext.
        /// A non-null source replaces the BindingContext as the path's root, as in the icon labels
        /// and the ItemsListView command bindings.
        /// </summary>
        public static T Bind<T>(this T bindable, BindableProperty property, string path = ".", object source = null) where T : BindableObject
        {
            // A new Binding is created on each call, so chained Bind calls on different properties
            // never share a Binding instance.
            bindable.SetBinding(property, new Binding(path, source: source));
            // Returning the same object (typed as T) is what allows `new Label{...}.Bind(...)` to
            // be used directly as a child or collection entry.
            return bindable;
        }
    }
}
