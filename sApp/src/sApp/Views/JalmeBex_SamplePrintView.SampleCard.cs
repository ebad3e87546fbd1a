/*
 * Builds the item template for a list of sample print records. Each item is a card with six
 * title/value rows bound to the item, plus a panel with edit and delete buttons that the item
 * shows or hides. LoadDataTemplate assembles the card from CreateInfoRow grids and binds the
 * card's background and the panel's visibility to the item. It sends edit and delete taps to
 * commands found on the binding context of SamplePrintListView, not on the item. The item is
 * wrapped in a GesturesContentView that passes long press, double tap and single tap to the page's
 * SamplePrintListView_GestureRecognized handler.
 */
using Xamarin.Forms;
using Syncfusion.SfPicker.XForms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.ViewModels;

namespace sApp.Views
{
    public partial class JalmeBex_SamplePrintView : ContentPage
    {
        /// <summary>
        /// The lambda runs each time the list makes a view for an item, so every item gets its own
        /// control tree. All bindings inside it resolve against that item's data. Style lookups
        /// through Application.Current.Resources use the dictionary indexer, so a missing key
        /// throws when a view is built.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                //ID
                var idLabel = new Label { IsVisible = false, Style = (Style)Application.Current.Resources["MediumLabelStyle"] };
                // The label is invisible, so Id is bound into each item's view but never shown on
                // screen.
                idLabel.SetBinding(Label.TextProperty, "Id");

                //CARD VIEW
                var cardFrame = new Frame
                {
                    Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"],
                    Content = new StackLayout
                    {
                        Children =
                        {
                            new StackLayout
                            {
                                // Row order here sets the top-to-bottom order on the card. The
                                // title strings are fixed text, and only the second argument is a
                                // binding path on the item.
                                Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"],
                                Children =
                                {
                                    idLabel,

                                    //                      row chung loai
                                    CreateInfoRow("Chủng loại", "ProductKindName"),

                                    //                      row san pham
                                    CreateInfoRow("Sản phẩm", "ProductName"),

                                    //                      row khach hang
                                    CreateInfoRow("Khách hàng", "CustomerName"),

                                    //                      row ngay in mau
                                    CreateInfoRow("Ngày in mẫu", "PrintDateEx"),

                                    //                      row người đánh giá
                                    CreateInfoRow("Người đánh giá", "EvaluatePersonName"),

                                    CreateInfoRow("Kết quả đánh giá", "Evaluation"),
                                }
                            },
                        }
                    }
                };
                // The card's background comes from the item's ChosenColor property, so the item,
                // not this template, decides the card colour.
                cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var editTap = new TapGestureRecognizer();
                // The binding source is the list view itself, so the path
                // BindingContext.EditCommand finds the command on the list's binding context. A
                // bare "EditCommand" path would look for it on the item. CommandParameter is never
                // set, so this binding passes no item to the command.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditCommand", source: SamplePrintListView));

                // The whole frame is the tap target, so a tap on either the pen icon or the text
                // fires editTap.
                var editFrame = new Frame
                {
                    Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"],
                    Margin = new Thickness(3, 3, 3, 3),
                    GestureRecognizers = { editTap },
                    Content = new StackLayout
                    {
                        Children =
                        {
                            new StackLayout
                            {
                                Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"],
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        // The glyph comes from the app's icon font, and the
                                        // IconLabel14 style must supply the matching font for it
                                        // to render.
                                        Text = sApp.Favorite.IconFont.Pen,
                                        Style = (Style)Application.Current.Resources["IconLabel14"],
                                        HorizontalOptions = LayoutOptions.Center,
                                        VerticalOptions = LayoutOptions.Center
                                    },
                                    new Label
                                    {
                                        Text = "Chỉnh sửa",
                                        Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
                                        HorizontalOptions = LayoutOptions.Start,
                                        HorizontalTextAlignment = TextAlignment.Start,
                                        VerticalOptions = LayoutOptions.Center
                                    },
                                }
                            },
                        }
                    }
                };

                var deleteTap = new TapGestureRecognizer();
                // This uses the same list-level lookup as the edit command, with DeleteCommand in
                // place of EditCommand. It also sets no CommandParameter.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCommand", source: SamplePrintListView));

                var deleteFrame = new Frame
                {
                    Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"],
                    Margin = new Thickness(3, 3, 3, 3),
                    GestureRecognizers = { deleteTap },
                    Content = new StackLayout
                    {
                        Children =
                        {
                            new StackLayout
                            {
                                Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"],
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        // The delete icon alone is coloured red, while its caption
                                        // keeps the gray style used for the edit caption.
                                        Text = sApp.Favorite.IconFont.Delete,
                                        Style = (Style)Application.Current.Resources["IconLabel14"],
                                        TextColor = Color.Red,
                                        HorizontalOptions = LayoutOptions.Center,
                                        VerticalOptions = LayoutOptions.Center
                                    },
                                    new Label
                                    {
                                        Text = "Xóa",
                                        Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
                                        HorizontalOptions = LayoutOptions.Start,
                                        HorizontalTextAlignment = TextAlignment.Start,
                                        VerticalOptions = LayoutOptions.Center
                                    },
                                }
                            },
                        }
                    }
                };

                // There are three Auto rows, but only rows 1 and 2 get children. Row 0 holds
                // nothing, so with Auto height it takes no space.
                var extraGrid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    RowDefinitions = new RowDefinitionCollection {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                    },
                };
                // The item's IsDisplayExtra property shows or hides the edit and delete panel.
                // When it is hidden, the grid is not laid out and adds no height.
                extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
                extraGrid.Children.Add(editFrame, 0, 1);
                extraGrid.Children.Add(deleteFrame, 0, 2);

                // Row 0 (star) holds the card and row 1 (Auto) holds the action panel. The panel
                // therefore adds height only while it is visible.
                var contentGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    RowDefinitions = new RowDefinitionCollection {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                        new RowDefinition { Height = new GridLength(0, GridUnitType.Auto)},
                    },
                };
                contentGrid.Children.Add(cardFrame, 0, 0);
                contentGrid.Children.Add(extraGrid, 0, 1);

                // The StackLayout puts a 1-unit light gray BoxView under each item, which acts as
                // a separator between list entries.
                var gestureContentView = new GesturesContentView
                {
                    ExcludeChildren = false,
                    Content = new StackLayout
                    {
                        Children =
                        {
                            contentGrid,
                            new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray },
                        }
                    }
                };
                // The handler is subscribed on every view the template creates, so all items
                // report to the same page method.
                gestureContentView.GestureRecognized += SamplePrintListView_GestureRecognized;

                // Only the three gesture types listed here are reported to the handler; other
                // gestures get no interest entry.
                gestureContentView.SetValue(Gestures.InterestsProperty, new GestureCollection
                {
                    new GestureInterest
                    {
                        GestureType = GestureType.LongPress
                    },
                    new GestureInterest
                    {
                        GestureType = GestureType.DoubleTap
                    },
                    new GestureInterest
                    {
                        GestureType = GestureType.SingleTap
                    },
                });
                // The gesture wrapper, not the card frame, is the root view the list shows for
                // each item.
                return gestureContentView;
            });
        }

        /// <summary>
        /// This builds one two-column row. The title sits in an Auto column sized to its text, and
        /// the value fills the remaining star column, right-aligned. For example,
        /// CreateInfoRow("Sản phẩm", "ProductName") shows that fixed title on the left and the
        /// item's ProductName on the right. The method is static and depends only on the
        /// application resources.
        /// </summary>
        private static Grid CreateInfoRow(string title, string bindingPath)
        {
            var titleLabel = new Label
            {
                Text = title,
                Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End
            };
            var valueLabel = new Label
            {
                Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"],
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End
            };
            // The path is relative to the BindingContext the row inherits, which is the list item
            // the template is building for.
            valueLabel.SetBinding(Label.TextProperty, bindingPath);

            var grid = new Grid
            {
                Margin = new Thickness(3),
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(0,GridUnitType.Auto) },
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                },
            };
            // The title and value share row 0 and sit in columns 0 and 1, so each call produces
            // exactly one visual line.
            grid.Children.Add(titleLabel, 0, 0);
            grid.Children.Add(valueLabel, 1, 0);
            return grid;
        }
    }
}
