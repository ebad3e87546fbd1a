/*
 * Builds the row template for a customer list in code. Each row shows a card with four captioned,
 * bound fields, a strip of three action buttons that can be hidden, and a thin divider line.
 * CreateCustomerItemTemplate wraps CreateCustomerItemView in a DataTemplate, and that method
 * assembles each row from CreateInfoRow and CreateActionFrame. Item properties bind against the
 * row's own context, while the action buttons bind their commands through ItemsListView. Tap,
 * long-press and double-tap on a row all reach ItemsListView_GestureRecognized.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_CustomerChooseView : ContentPage
    {
        /// <summary>
        /// Icon glyph strings are read once into static fields and shared by every row the template
        /// creates.
        /// </summary>
        private static readonly string SELECT_GROUP = Favorite.IconFont.SelectGroup;
        private static readonly string DELETE = Favorite.IconFont.Delete;
        private static readonly string EDIT = Favorite.IconFont.Pen;

        private DataTemplate CreateCustomerItemTemplate()
        {
            // Passing the method rather than a finished view lets the DataTemplate call it again
            // for each item it realizes, so no view instance is shared between rows.
            return new DataTemplate(CreateCustomerItemView);
        }

        private View CreateCustomerItemView()
        {
            Frame infoFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"],
                Content = new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle"],
                            Children =
                            {
                                CreateInfoRow("Mã khách hàng", "Code"),
                                CreateInfoRow("Tên khách hàng", "Name"),
                                CreateInfoRow("Số điện thoại", "Phone"),
                                CreateInfoRow("Tỉnh thành", "ProvinceName")
                            }
                        }
                    }
                }
            };
            // The card background follows the item's ChosenColor, so the item decides how the row
            // is marked.
            infoFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

            // Each action goes in column 0 of its own row, stacked in the order Select, Edit,
            // Delete. Only Delete passes true, which draws its icon in red.
            Grid extraGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    { CreateActionFrame(SELECT_GROUP, "Chọn", "BindingContext.ChooseCustomerCommand", false), 0, 0 },
                    { CreateActionFrame(EDIT, "Chỉnh sửa", "BindingContext.EditCommand", false), 0, 1 },
                    { CreateActionFrame(DELETE, "Xóa", "BindingContext.DeleteCommand", true), 0, 2 }
                }
            };
            // The whole action strip is shown or hidden by the item's IsDisplayExtra, so actions
            // appear only on rows whose item sets it to true.
            extraGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

            // The card's row takes the remaining height, and the action strip's row is sized to
            // its content.
            Grid grid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    { infoFrame, 0, 0 },
                    { extraGrid, 0, 1 }
                }
            };

            GesturesContentView itemView = new GesturesContentView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        grid,
                        new BoxView
                        {
                            HeightRequest = 1,
                            BackgroundColor = Color.LightGray
                        }
                    }
                }
            };
            itemView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
            // Each row subscribes the page's handler. All three gesture kinds raise the same
            // event, so the handler must tell them apart by gesture type.
            itemView.GestureRecognized += ItemsListView_GestureRecognized;
            itemView.SetValue(Gestures.InterestsProperty, new GestureCollection
            {
                new GestureInterest { GestureType = GestureType.Tap },
                new GestureInterest { GestureType = GestureType.LongPress },
                new GestureInterest { GestureType = GestureType.DoubleTap }
            });

            return itemView;
        }

        /// <summary>
        /// The caption sits in an auto-width left column and the value label fills the rest,
        /// right-aligned. The method is static because it uses no instance state. For example, path
        /// "Phone" shows the item's Phone property as the value.
        /// </summary>
        private static View CreateInfoRow(string caption, string path)
        {
            Label valueLabel = new Label
            {
                Style = (Style)Application.Current.Resources["MediumBlackLabelStyle"],
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End
            };
            valueLabel.SetBinding(Label.TextProperty, path);

            return new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children =
                {
                    {
                        new Label
                        {
                            Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
                            Text = caption,
                            HorizontalOptions = LayoutOptions.Start,
                            HorizontalTextAlignment = TextAlignment.Start,
                            VerticalOptions = LayoutOptions.End
                        }, 0, 0
                    },
                    { valueLabel, 1, 0 }
                }
            };
        }

        /// <summary>
        /// commandPath is resolved against ItemsListView rather than the row item, so
        /// "BindingContext.DeleteCommand" reads DeleteCommand from the list's binding context. The
        /// ItemsListView value present when the row is built becomes the binding source.
        /// </summary>
        private View CreateActionFrame(string icon, string caption, string commandPath, bool highlightIcon)
        {
            Label iconLabel = new Label
            {
                Style = (Style)Application.Current.Resources["IconLabel14"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            if (highlightIcon)
            {
                iconLabel.TextColor = Color.Red;
            }
            // Binding to "." with the icon string as its source makes the label's text the glyph
            // string itself.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));

            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));

            Frame actionFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameCardViewStyleNoColor"],
                Margin = new Thickness(3),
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
                                iconLabel,
                                new Label
                                {
                                    Style = (Style)Application.Current.Resources["MediumGrayLabelStyle"],
                                    Text = caption,
                                    HorizontalOptions = LayoutOptions.Start,
                                    HorizontalTextAlignment = TextAlignment.Start,
                                    VerticalOptions = LayoutOptions.Center
                                }
                            }
                        }
                    }
                }
            };
            // The recognizer is attached to the whole frame, so a tap on either the icon or the
            // caption runs the command.
            actionFrame.GestureRecognizers.Add(tapGesture);

            return actionFrame;
        }
    }
}
