/*
 * Builds, in code, the visual tree for one promotion row: a gesture-aware container holding a card
 * of bound detail rows and a toggle, a panel of edit and cancel actions whose visibility is bound,
 * and a thin divider. LoadDataTemplate assembles the tree from small factory helpers, and every
 * helper gets its styles through FindStyle, which looks in the page's resources before the
 * application's. The owning page must be assigned to root before LoadDataTemplate runs, because
 * the gesture handler, the action commands' binding source and the style lookup all go through it.
 * Bindings given without a source resolve against each row's own item.
 */
using sApp.CustomRenderer;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_PromotionView : ContentPage
    {
        private sealed partial class PromotionItemTemplate
        {
            /// <summary>
            /// Owning page; if it is still null, LoadDataTemplate fails at the gesture handler
            /// subscription before any view is built.
            /// </summary>
            internal JalmeBex_PromotionView root;
            /// <summary>
            /// Each call creates a fresh tree, so no control is shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var content = new GesturesContentView();
                content.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // All rows report to one handler on the page, which receives the gesture kinds
                // listed in the collection below.
                content.GestureRecognized += root.PromtionListView_GestureRecognized;

                var gestures = new GestureCollection();
                gestures.Add(CreateInterest(GestureType.SingleTap));
                gestures.Add(CreateInterest(GestureType.LongPress));
                gestures.Add(CreateInterest(GestureType.DoubleTap));
                content.SetValue(Gestures.InterestsProperty, gestures);

                // Row 0 (star) holds the card and row 1 (auto) holds the actions, so hiding the
                // actions gives no extra height to the auto row.
                var itemGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var cardFrame = new Frame();
                Grid.SetRow(cardFrame, 0);
                cardFrame.Style = FindStyle("FrameCardViewStyleNoColor");
                // A binding is a local value, so it takes precedence over any background color the
                // style sets.
                cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var details = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };
                details.Children.Add(CreateDetailRow("Mã chương trình", CreateValueLabel("Code")));
                details.Children.Add(CreateDetailRow("Tên chương trình", CreateValueLabel("Name")));
                details.Children.Add(CreateDetailRow("Ngày bắt đầu", CreateValueLabel("StartDateEx")));
                details.Children.Add(CreateDetailRow("Ngày kết thúc", CreateValueLabel("FinishDateEx")));

                var availableSwitch = new Switch();
                // Switch.IsToggled binds two-way by default, so flipping the switch writes back to
                // the item's IsAvailable.
                availableSwitch.SetBinding(Switch.IsToggledProperty, "IsAvailable");
                availableSwitch.Style = FindStyle("MediumBlackLabelStyle");
                availableSwitch.HorizontalOptions = LayoutOptions.EndAndExpand;
                availableSwitch.VerticalOptions = LayoutOptions.End;
                details.Children.Add(CreateDetailRow("Đang áp dụng", availableSwitch));

                var cardLayout = new StackLayout();
                cardLayout.Children.Add(details);
                cardFrame.Content = cardLayout;
                itemGrid.Children.Add(cardFrame);

                // The actions use rows 1 and 3; rows 0 and 2 hold no child, so as Auto rows they
                // add no content height, only the grid's row spacing.
                var actionsGrid = new Grid();
                Grid.SetRow(actionsGrid, 1);
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.BackgroundColor = Color.Transparent;
                // The whole action panel is shown or hidden per item through IsDisplayExtra.
                actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
                // Passing null keeps the icon color from IconLabel14; the cancel action overrides
                // it with red.
                actionsGrid.Children.Add(CreateActionFrame(1, "BindingContext.EditCommand", IconFont.Pen, "Chỉnh sửa chương trình", null));
                actionsGrid.Children.Add(CreateActionFrame(3, "BindingContext.DeleteCommand", IconFont.Delete, "Hủy khuyến mãi", Color.Red));
                itemGrid.Children.Add(actionsGrid);

                var layout = new StackLayout();
                layout.Children.Add(itemGrid);
                // One-unit-high divider below each row.
                layout.Children.Add(new BoxView { HeightRequest = 1d, BackgroundColor = Color.LightGray });

                content.Content = layout;
                return content;
            }

            private static GestureInterest CreateInterest(GestureType type)
            {
                var interest = new GestureInterest();
                interest.SetValue(GestureInterest.GestureTypeProperty, type);
                return interest;
            }

            /// <summary>
            /// The caption column is Auto-sized to its text and the value column (star) takes the
            /// rest; any View can be the value, as the switch row shows.
            /// </summary>
            private Grid CreateDetailRow(string caption, View value)
            {
                var row = new Grid { Margin = new Thickness(3d) };
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var captionLabel = new Label();
                Grid.SetColumn(captionLabel, 0);
                captionLabel.Text = caption;
                captionLabel.Style = FindStyle("MediumGrayLabelStyle");
                captionLabel.HorizontalOptions = LayoutOptions.Start;
                captionLabel.HorizontalTextAlignment = TextAlignment.Start;
                captionLabel.VerticalOptions = LayoutOptions.End;
                row.Children.Add(captionLabel);

                Grid.SetColumn(value, 1);
                row.Children.Add(value);
                return row;
            }

            /// <summary>
            /// The path is resolved against the row item, for example "Code" reads the item's Code
            /// property.
            /// </summary>
            private Label CreateValueLabel(string path)
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, path);
                label.Style = FindStyle("MediumBlackLabelStyle");
                label.HorizontalOptions = LayoutOptions.EndAndExpand;
                label.HorizontalTextAlignment = TextAlignment.End;
                label.VerticalOptions = LayoutOptions.End;
                return label;
            }

            /// <summary>
            /// The row argument is the row index inside the actions grid. commandPath is resolved
            /// against the page's list view rather than the row item, so
            /// "BindingContext.EditCommand" reads a command from the list view's binding context.
            /// No CommandParameter is set, so the command is not given the tapped item by this
            /// binding.
            /// </summary>
            private Frame CreateActionFrame(int row, string commandPath, string icon, string text, Color? iconColor)
            {
                var frame = new Frame();
                Grid.SetRow(frame, row);
                frame.Style = FindStyle("FrameCardViewStyleNoColor");
                frame.Margin = new Thickness(3d);

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: root.PromtionListView));
                frame.GestureRecognizers.Add(tap);

                var actionLayout = new StackLayout
                {
                    Style = FindStyle("CardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label();
                // A binding with path "." and a constant string as its source yields that string
                // itself, so the label shows the icon glyph passed in.
                iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
                iconLabel.Style = FindStyle("IconLabel14");
                if (iconColor.HasValue)
                    iconLabel.TextColor = iconColor.Value;
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                iconLabel.VerticalOptions = LayoutOptions.Center;
                actionLayout.Children.Add(iconLabel);

                var textLabel = new Label();
                textLabel.Text = text;
                textLabel.Style = FindStyle("MediumGrayLabelStyle");
                textLabel.HorizontalOptions = LayoutOptions.Start;
                textLabel.HorizontalTextAlignment = TextAlignment.Start;
                textLabel.VerticalOptions = LayoutOptions.Center;
                actionLayout.Children.Add(textLabel);

                var outerLayout = new StackLayout();
                outerLayout.Children.Add(actionLayout);
                frame.Content = outerLayout;
                return frame;
            }

            /// <summary>
            /// Looks in the page's resources first, then in the application's. If neither has the
            /// key, the application dictionary's indexer throws KeyNotFoundException, and a value
            /// that is not a Style makes the cast throw.
            /// </summary>
            private Style FindStyle(string key)
            {
                if (root.Resources.TryGetValue(key, out object value))
                    return (Style)value;
                return (Style)Application.Current.Resources[key];
            }
        }
    }
}
