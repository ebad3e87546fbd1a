/*
 * Builds, in code, the visual tree for one product-part list item: a gesture-aware container
 * around a card whose labels bind to the item's Id, Code, Name and Note, with edit and delete
 * action frames below it that show only when the item's IsDisplayExtra is true.
 * LoadProductPartTemplate assembles the tree and hands the repeated pieces to helpers for gesture
 * interests, caption/value rows and tappable action frames. Every styled element gets its Style
 * from GetResourceStyle, which checks the page's resources before the application's. The action
 * taps resolve their commands on ProductPartListView's binding context, not on the item's, while
 * gestures on the container go to GesturesContentView_GestureRecognized.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Favorite;
using sApp.Models;

namespace sApp.Views
{
    public partial class JalmeBex_ProductPartView : ContentPage
    {
        /// <summary>
        /// Each call builds a new tree and subscribes the handler on that tree's own container, so
        /// no elements or subscriptions are shared between items.
        /// </summary>
        private object LoadProductPartTemplate()
        {
            // All three gesture types reach the one handler, which therefore has to tell long
            // press, double tap and single tap apart.
            var interests = new GestureCollection();
            interests.Add(CreateGestureInterest(GestureType.LongPress));
            interests.Add(CreateGestureInterest(GestureType.DoubleTap));
            interests.Add(CreateGestureInterest(GestureType.SingleTap));

            var gesturesView = new GesturesContentView();
            gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
            gesturesView.GestureRecognized += GesturesContentView_GestureRecognized;
            gesturesView.SetValue(Gestures.InterestsProperty, interests);

            // Row 0 holds the card and takes the remaining height, and row 1 holds the action area
            // sized to its content.
            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var cardFrame = new Frame { Style = GetResourceStyle("FrameCardViewStyleNoColor") };
            Grid.SetRow(cardFrame, 0);
            // The card's background follows the item's ChosenColor, so changing that property
            // recolors the card.
            cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

            var detailsLayout = new StackLayout { Style = GetResourceStyle("CardViewStackLayoutStyle") };

            var idLabel = new Label();
            idLabel.SetBinding(Label.TextProperty, "Id");
            idLabel.Style = GetResourceStyle("MediumLabelStyle");
            // The Id is bound into the tree but never shown.
            idLabel.IsVisible = false;
            detailsLayout.Children.Add(idLabel);

            // Each row pairs a fixed caption with a binding path on the item, so the value label
            // updates with the item.
            detailsLayout.Children.Add(CreateDetailRow("Mã linh kiện", "Code"));
            detailsLayout.Children.Add(CreateDetailRow("Tên linh kiện", "Name"));
            detailsLayout.Children.Add(CreateDetailRow("Ghi chú", "Note"));

            var cardLayout = new StackLayout();
            cardLayout.Children.Add(detailsLayout);
            cardFrame.Content = cardLayout;
            mainGrid.Children.Add(cardFrame);

            var actionsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(actionsGrid, 1);
            // The whole action area, both frames included, is hidden unless the item's
            // IsDisplayExtra is true.
            actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

            // Passing null leaves the edit icon in its style's color, while delete passes red.
            var editFrame = CreateActionFrame(IconFont.Pen, "Chỉnh sửa", "BindingContext.EditCommand", null);
            Grid.SetRow(editFrame, 0);
            actionsGrid.Children.Add(editFrame);

            var deleteFrame = CreateActionFrame(IconFont.Delete, "Xóa", "BindingContext.DeleteCommand", Color.Red);
            Grid.SetRow(deleteFrame, 1);
            actionsGrid.Children.Add(deleteFrame);

            mainGrid.Children.Add(actionsGrid);

            var itemLayout = new StackLayout();
            itemLayout.Children.Add(mainGrid);
            // A one-unit light-gray separator sits under each item, inset 3 units on the left.
            itemLayout.Children.Add(new BoxView
            {
                HeightRequest = 1d,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(3d, 0d, 0d, 0d)
            });

            gesturesView.Content = itemLayout;
            return gesturesView;
        }

        private static GestureInterest CreateGestureInterest(GestureType gestureType)
        {
            var interest = new GestureInterest();
            interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
            return interest;
        }

        private Grid CreateDetailRow(string caption, string valuePath)
        {
            // The auto column fits the caption and the star column takes the rest, and the value
            // aligns to the end so values line up on the right edge.
            var grid = new Grid
            {
                Margin = new Thickness(3d),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var captionLabel = new Label
            {
                Text = caption,
                Style = GetResourceStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(captionLabel, 0);
            grid.Children.Add(captionLabel);

            var valueLabel = new Label();
            Grid.SetColumn(valueLabel, 1);
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            valueLabel.Style = GetResourceStyle("MediumBlackLabelStyle");
            valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            valueLabel.HorizontalTextAlignment = TextAlignment.End;
            valueLabel.VerticalOptions = LayoutOptions.End;
            grid.Children.Add(valueLabel);

            return grid;
        }

        private Frame CreateActionFrame(string icon, string caption, string commandPath, Color? iconColor)
        {
            var frame = new Frame
            {
                Style = GetResourceStyle("FrameCardViewStyleNoColor"),
                Margin = new Thickness(3d)
            };

            var tapRecognizer = new TapGestureRecognizer();
            // The source is the ProductPartListView reference as it is when this runs, so that
            // field must be assigned before the template is built, and the path then resolves
            // EditCommand or DeleteCommand on its BindingContext.
            tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ProductPartListView));
            frame.GestureRecognizers.Add(tapRecognizer);

            var actionLayout = new StackLayout
            {
                Style = GetResourceStyle("CardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };

            var iconLabel = new Label
            {
                Text = icon,
                Style = GetResourceStyle("IconLabel14")
            };
            // Only a supplied color overrides the color from IconLabel14.
            if (iconColor.HasValue)
            {
                iconLabel.TextColor = iconColor.Value;
            }
            iconLabel.HorizontalOptions = LayoutOptions.Center;
            iconLabel.VerticalOptions = LayoutOptions.Center;
            actionLayout.Children.Add(iconLabel);

            actionLayout.Children.Add(new Label
            {
                Text = caption,
                Style = GetResourceStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            });

            var frameLayout = new StackLayout();
            frameLayout.Children.Add(actionLayout);
            frame.Content = frameLayout;
            return frame;
        }

        private Style GetResourceStyle(string key)
        {
            // Page resources take priority, so a key defined in both dictionaries yields the
            // page's style. A key found nowhere makes the application indexer throw, and a value
            // that is not a Style fails the cast.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return (Style)value;
            }
            return (Style)Application.Current.Resources[key];
        }
    }
}
