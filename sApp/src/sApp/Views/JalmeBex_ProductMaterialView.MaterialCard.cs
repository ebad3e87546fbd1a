/*
 * Builds, in code, the visual tree for one material card in a list: a gesture-aware wrapper that
 * reports taps, long presses and double taps to the page's GesturesContentView_GestureRecognized
 * handler. Inside it sit a card frame of bound detail rows, an edit/delete action area shown per
 * item, and a thin separator line. LoadDataTemplate assembles the tree, CreateDetailRow builds
 * each caption/value pair, and CreateActionFrame builds each action button. The root field must be
 * set before LoadDataTemplate runs, because both the handler hookup and the command bindings read
 * it.
 */
using Xamarin.Forms;
using sApp.Models;
using sApp.ViewModels;
using sApp.Favorite;
using XLabs.Forms.Controls;
using XLabs.Forms.Behaviors;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_ProductMaterialView : ContentPage
    {
        private sealed partial class MaterialCardTemplate
        {
            /// <summary>
            /// Owning page; dereferenced in LoadDataTemplate and CreateActionFrame, so a null here
            /// fails when the template is loaded.
            /// </summary>
            internal JalmeBex_ProductMaterialView root;
            /// <summary>
            /// Creates a new tree on every call, so each list item gets its own controls; data
            /// bindings without an explicit source resolve against that item's binding context.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var gesturesView = new GesturesContentView();
                gesturesView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
                gesturesView.GestureRecognized += root.GesturesContentView_GestureRecognized;

                // Only these three gesture types are registered as interests, and all three go to
                // the same page handler.
                var interests = new GestureCollection
                {
                    CreateInterest(XLabs.Forms.Controls.GestureType.SingleTap),
                    CreateInterest(XLabs.Forms.Controls.GestureType.LongPress),
                    CreateInterest(XLabs.Forms.Controls.GestureType.DoubleTap)
                };
                gesturesView.SetValue(Gestures.InterestsProperty, interests);

                var container = new StackLayout();

                // Row 0 (star) holds the card and row 1 (auto) holds the actions, so the action
                // row takes only the height it needs.
                var cardGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var detailsStack = new StackLayout();
                detailsStack.SetDynamicResource(VisualElement.StyleProperty, "CardViewStackLayoutStyle");

                // Keeps the item's Id bound inside the tree without showing it.
                var idLabel = new Label { IsVisible = false };
                idLabel.SetBinding(Label.TextProperty, "Id");
                idLabel.SetDynamicResource(VisualElement.StyleProperty, "MediumLabelStyle");
                detailsStack.Children.Add(idLabel);

                detailsStack.Children.Add(CreateDetailRow("Mã nguyên liệu", "Code"));
                detailsStack.Children.Add(CreateDetailRow("Tên nguyên liệu", "Name"));
                detailsStack.Children.Add(CreateDetailRow("Loại nguyên liệu", "MaterialKindName"));
                detailsStack.Children.Add(CreateDetailRow("Ghi chú", "Note"));

                var cardContent = new StackLayout();
                cardContent.Children.Add(detailsStack);

                var cardFrame = new Frame { Content = cardContent };
                cardFrame.SetDynamicResource(VisualElement.StyleProperty, "FrameCardViewStyleNoColor");
                // A binding is a local value, so ChosenColor takes precedence over any background
                // color the frame style sets.
                cardFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
                Grid.SetRow(cardFrame, 0);
                cardGrid.Children.Add(cardFrame);

                var actionsGrid = new Grid { BackgroundColor = Color.Transparent };
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Shows or hides the whole action area per item from its IsDisplayExtra value.
                actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
                Grid.SetRow(actionsGrid, 1);
                // Passes rows 0 and 1, so edit sits above delete; edit passes no color and keeps
                // the icon style's color.
                actionsGrid.Children.Add(CreateActionFrame(0, "BindingContext.EditCommand", IconFont.Pen, null, "Chỉnh sửa"));
                actionsGrid.Children.Add(CreateActionFrame(1, "BindingContext.DeleteCommand", IconFont.Delete, Color.Red, "Xóa"));
                cardGrid.Children.Add(actionsGrid);

                container.Children.Add(cardGrid);
                // A 1-unit light gray line under each card, inset 3 units on the left.
                container.Children.Add(new BoxView
                {
                    HeightRequest = 1d,
                    BackgroundColor = Color.LightGray,
                    Margin = new Thickness(3d, 0d, 0d, 0d)
                });

                gesturesView.Content = container;
                return gesturesView;
            }

            /// <summary>
            /// Sets the gesture type through its bindable property instead of a CLR property.
            /// </summary>
            private static GestureInterest CreateInterest(XLabs.Forms.Controls.GestureType gestureType)
            {
                var interest = new GestureInterest();
                interest.SetValue(GestureInterest.GestureTypeProperty, gestureType);
                return interest;
            }

            /// <summary>
            /// The Auto column sizes to the caption, and the Star column takes the remaining width
            /// with the value right-aligned; for example, the "Code" path puts the item's Code at
            /// the far right of its row.
            /// </summary>
            private static Grid CreateDetailRow(string caption, string valuePath)
            {
                var row = new Grid { Margin = new Thickness(3d) };
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var captionLabel = new Label
                {
                    Text = caption,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End
                };
                captionLabel.SetDynamicResource(VisualElement.StyleProperty, "MediumGrayLabelStyle");
                Grid.SetColumn(captionLabel, 0);
                row.Children.Add(captionLabel);

                var valueLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                // The value path is relative to the item's binding context.
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                valueLabel.SetDynamicResource(VisualElement.StyleProperty, "MediumBlackLabelStyle");
                Grid.SetColumn(valueLabel, 1);
                row.Children.Add(valueLabel);

                return row;
            }

            /// <summary>
            /// The row argument is the grid row this button takes in the action grid.
            /// </summary>
            private Frame CreateActionFrame(int row, string commandPath, string icon, Color? iconColor, string caption)
            {
                var iconLabel = new Label
                {
                    Text = icon,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                iconLabel.SetDynamicResource(VisualElement.StyleProperty, "IconLabel14");
                // Recolors only when a color is given; delete passes red.
                if (iconColor.HasValue)
                    iconLabel.TextColor = iconColor.Value;

                var captionLabel = new Label
                {
                    Text = caption,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                captionLabel.SetDynamicResource(VisualElement.StyleProperty, "MediumGrayLabelStyle");

                var buttonStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                buttonStack.SetDynamicResource(VisualElement.StyleProperty, "CardViewStackLayoutStyle");
                buttonStack.Children.Add(iconLabel);
                buttonStack.Children.Add(captionLabel);

                var content = new StackLayout();
                content.Children.Add(buttonStack);

                var tap = new TapGestureRecognizer();
                // The source is the named list view, so "BindingContext.EditCommand" reads the
                // command from the list view's own binding context rather than from the list
                // item's context; the lookup runs once for each LoadDataTemplate call.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding(commandPath, source: root.FindByName<object>("ProductMaterialListView")));

                var frame = new Frame
                {
                    Margin = new Thickness(3d),
                    Content = content
                };
                frame.SetDynamicResource(VisualElement.StyleProperty, "FrameCardViewStyleNoColor");
                // The recognizer sits on the whole frame, so tapping either the icon or the
                // caption runs the command.
                frame.GestureRecognizers.Add(tap);
                Grid.SetRow(frame, row);
                return frame;
            }
        }
    }
}
