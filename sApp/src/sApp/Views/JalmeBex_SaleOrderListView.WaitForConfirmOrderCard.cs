/*
 * Builds in code the visual tree for one card in the list of orders awaiting confirmation. The
 * card is a gesture-aware wrapper around a framed order summary and an action panel whose
 * visibility follows the item's IsDisplayExtra value. LoadDataTemplate assembles the tree, calling
 * CreateInfoGrid for each caption/value row and CreateActionFrame for each action button. Every
 * style is resolved through FindStyle, which searches parentValues first and then the application
 * resources. Both root and parentValues must be set before LoadDataTemplate runs, because the
 * gesture handler, the command sources and the style lookups all read them.
 */
using Xamarin.Forms;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Favorite;

namespace sApp.Views
{
    public partial class JalmeBex_SaleOrderListView : ContentPage
    {
        private sealed partial class WaitForConfirmOrderCardTemplate
        {
            /// <summary>
            /// Elements searched in array order by FindStyle, so the first one whose resources hold
            /// a key takes precedence; a null array makes the foreach throw.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Owning page; it supplies the gesture handler and the named list views used as
            /// command binding sources.
            /// </summary>
            internal JalmeBex_SaleOrderListView root;
            internal object LoadDataTemplate()
            {
                // Tap, long press and double tap are all declared as interests, so the single
                // handler attached below is raised for each of these gesture kinds.
                var tapInterest = new GestureInterest();
                tapInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.Tap);
                var longPressInterest = new GestureInterest();
                longPressInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.LongPress);
                var doubleTapInterest = new GestureInterest();
                doubleTapInterest.SetValue(GestureInterest.GestureTypeProperty, GestureType.DoubleTap);
                var interests = new GestureCollection { tapInterest, longPressInterest, doubleTapInterest };

                var gesturesView = new GesturesContentView();
                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                // Reads root, so a null root throws here before any of the card is built.
                gesturesView.GestureRecognized += root.OrderWait4ConfirmListView_GestureRecognized;
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                // Keeps the item's Id bound in the tree without displaying it.
                var idLabel = new Label
                {
                    Style = FindStyle("MediumLabelStyle"),
                    IsVisible = false
                };
                idLabel.SetBinding(Label.TextProperty, "Id");

                var cardContent = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };
                cardContent.Children.Add(idLabel);
                // Each row pairs a fixed Vietnamese caption with a value bound by property path on
                // the card's binding context.
                cardContent.Children.Add(CreateInfoGrid("Số đơn hàng", "OrderNo"));
                cardContent.Children.Add(CreateInfoGrid("Ngày đơn hàng", "OrderDateEx"));
                cardContent.Children.Add(CreateInfoGrid("Khách hàng", "CustomerName"));

                var cardWrapper = new StackLayout();
                cardWrapper.Children.Add(cardContent);

                var orderFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor") };
                Grid.SetRow(orderFrame, 0);
                // The bound item decides the summary frame's background, so the colour changes per
                // item without rebuilding the card.
                orderFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
                orderFrame.Content = cardWrapper;

                // Rows are filled by the index passed to CreateActionFrame; the Detail, Edit and
                // Cancel actions use rows 0, 1 and 3.
                var actionsGrid = new Grid { BackgroundColor = Color.Transparent };
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Grid.SetRow(actionsGrid, 1);
                actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
                // The command path starts with BindingContext, so the command is read from the
                // named list view's binding context rather than from the card's item.
                actionsGrid.Children.Add(CreateActionFrame(0, "OrderWait4ConfirmListView", "BindingContext.ViewDetailCommand", IconFont.BagPersonal, "Chi tiết đơn hàng", null));
                actionsGrid.Children.Add(CreateActionFrame(1, "OrderWait4ShipListView", "BindingContext.EditCommand", IconFont.Pen, "Chỉnh sửa đơn hàng", null));
                actionsGrid.Children.Add(CreateActionFrame(3, "OrderWait4ConfirmListView", "BindingContext.DeleteCommand", IconFont.Delete, "Hủy đơn hàng", Color.Red));

                // The summary takes the star row and the actions take an auto row beneath it, so
                // the actions add height only when they are visible.
                var mainGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                mainGrid.Children.Add(orderFrame);
                mainGrid.Children.Add(actionsGrid);

                // A 1-unit light gray line separates consecutive cards.
                var separator = new BoxView
                {
                    HeightRequest = 1d,
                    BackgroundColor = Color.LightGray
                };

                var container = new StackLayout();
                container.Children.Add(mainGrid);
                container.Children.Add(separator);

                gesturesView.Content = container;
                return gesturesView;
            }

            /// <summary>
            /// The caption sits in an Auto column sized to its text, and the bound value fills the
            /// remaining star column, right-aligned; for example, "Số đơn hàng" on the left with
            /// OrderNo on the right.
            /// </summary>
            private Grid CreateInfoGrid(string caption, string valuePath)
            {
                var grid = new Grid { Margin = new Thickness(3d) };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var captionLabel = new Label
                {
                    Text = caption,
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(captionLabel, 0);
                grid.Children.Add(captionLabel);

                var valueLabel = new Label
                {
                    Style = FindStyle("MediumBlackLabelStyle"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                grid.Children.Add(valueLabel);

                return grid;
            }

            /// <summary>
            /// Builds one tappable action: a framed row of an icon glyph and a caption, placed in
            /// the given grid row, with an optional icon colour that only the cancel action passes.
            /// </summary>
            private Frame CreateActionFrame(int row, string listViewName, string commandPath, string icon, string caption, Color? iconColor)
            {
                var frame = new Frame
                {
                    Style = FindStyle("FrameCardViewStyleNoColor"),
                    Margin = new Thickness(3d)
                };
                Grid.SetRow(frame, row);

                var tapRecognizer = new TapGestureRecognizer();
                // The list view is looked up by name in root's name scope, so the binding tracks
                // that view's binding context.
                tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: root.FindByName<object>(listViewName)));
                frame.GestureRecognizers.Add(tapRecognizer);

                var actionRow = new StackLayout
                {
                    Style = FindStyle("CardViewStackLayoutStyle"),
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label
                {
                    Style = FindStyle("IconLabel14"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // A "." path against a string source yields the string itself, so the label shows
                // the icon glyph unchanged.
                iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
                // When no colour is passed, the label keeps the colour given by the IconLabel14
                // style.
                if (iconColor.HasValue)
                {
                    iconLabel.TextColor = iconColor.Value;
                }
                actionRow.Children.Add(iconLabel);

                var captionLabel = new Label
                {
                    Text = caption,
                    Style = FindStyle("MediumGrayLabelStyle"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                actionRow.Children.Add(captionLabel);

                var wrapper = new StackLayout();
                wrapper.Children.Add(actionRow);
                frame.Content = wrapper;

                return frame;
            }

            /// <summary>
            /// Resolves a style by key, preferring local resources on the elements in parentValues
            /// over the application-wide dictionary.
            /// </summary>
            private Style FindStyle(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Elements without resources or without the key are skipped; a matching
                    // resource that is not a Style makes the cast throw.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        return (Style)value;
                    }
                }
                // The fallback indexer throws when the application resources lack the key, so
                // every key used must be defined somewhere.
                return (Style)Application.Current.Resources[key];
            }
        }
    }
}
