/*
 * Builds, in code, the view shown for each borrow-purpose item in the page's list. The view is a
 * gesture-aware wrapper around a card holding code, name and note rows, an edit and delete action
 * area, and a separator line. CreateItemTemplate assembles this tree using three helpers:
 * CreateInfoRow adds bound rows, CreateActionFrame adds tappable frames, and FindStyle looks up
 * every style, checking the page's resources before the application's. Most bindings resolve
 * against the item itself, but the action commands come from the list view's context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_BorrowPurposeView : ContentPage
    {
        /// <summary>
        /// Only writes the recognized gesture type to debug output. It is the sole handler
        /// CreateItemTemplate attaches, so tap, long press and double tap do nothing else here.
        /// </summary>
        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            System.Diagnostics.Debug.WriteLine("Gesture recognized: " + e.GestureType);
        }

        /// <summary>
        /// Returns a new view tree on each call, so each list cell gets its own controls and its
        /// own handler subscription. Bindings with plain paths resolve against the item in the
        /// cell's binding context: Id, Code, Name, Note, ChosenColor and IsDisplayExtra.
        /// </summary>
        private View CreateItemTemplate()
        {
            var gestures = new XLabs.Forms.Controls.GesturesContentView();
            gestures.SetValue(XLabs.Forms.Controls.GesturesContentView.ExcludeChildrenProperty, false);
            gestures.GestureRecognized += GesturesContentView_GestureRecognized;

            // Only these three gesture types are registered as interests for the wrapper.
            var interests = new XLabs.Forms.Behaviors.GestureCollection
            {
                CreateInterest(XLabs.Forms.Controls.GestureType.SingleTap),
                CreateInterest(XLabs.Forms.Controls.GestureType.LongPress),
                CreateInterest(XLabs.Forms.Controls.GestureType.DoubleTap)
            };
            gestures.SetValue(XLabs.Forms.Behaviors.Gestures.InterestsProperty, interests);

            // Row 0 takes the remaining height for the card. Row 1 sizes to the action area, so it
            // shrinks to nothing when that area is hidden.
            var content = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var details = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };
            // The Id label is bound to the item but is never shown.
            var idLabel = new Label { Style = FindStyle("MediumLabelStyle"), IsVisible = false };
            idLabel.SetBinding(Label.TextProperty, "Id");
            details.Children.Add(idLabel);
            details.Children.Add(CreateInfoRow("Mã mục đích mượn", "Code"));
            details.Children.Add(CreateInfoRow("Tên mục đích mượn", "Name"));
            details.Children.Add(CreateInfoRow("Ghi chú", "Note"));

            var card = new Frame
            {
                Style = FindStyle("FrameCardViewStyleNoColor"),
                Content = new StackLayout { Children = { details } }
            };
            card.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
            Grid.SetRow(card, 0);
            content.Children.Add(card);

            var actions = new Grid { BackgroundColor = Color.Transparent };
            actions.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actions.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The edit and delete frames appear only while the item's IsDisplayExtra is true.
            actions.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
            Grid.SetRow(actions, 1);

            // A null color leaves the edit icon with its style's color, while the delete icon is
            // forced to red.
            var editFrame = CreateActionFrame(IconFont.Pen, "Chỉnh sửa", "BindingContext.EditCommand", null);
            Grid.SetRow(editFrame, 0);
            actions.Children.Add(editFrame);

            var deleteFrame = CreateActionFrame(IconFont.Delete, "Xóa", "BindingContext.DeleteCommand", Color.Red);
            Grid.SetRow(deleteFrame, 1);
            actions.Children.Add(deleteFrame);

            content.Children.Add(actions);

            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(3, 0, 0, 0)
            };

            var layout = new StackLayout();
            layout.Children.Add(content);
            layout.Children.Add(separator);

            gestures.Content = layout;
            return gestures;
        }

        /// <summary>
        /// Wraps one gesture type in a GestureInterest by setting its bindable GestureTypeProperty.
        /// </summary>
        private static XLabs.Forms.Behaviors.GestureInterest CreateInterest(XLabs.Forms.Controls.GestureType type)
        {
            var interest = new XLabs.Forms.Behaviors.GestureInterest();
            interest.SetValue(XLabs.Forms.Behaviors.GestureInterest.GestureTypeProperty, type);
            return interest;
        }

        /// <summary>
        /// Builds a two-column row: the fixed caption sizes to its text in column 0, and the bound
        /// value fills column 1, aligned right. For example, valuePath "Code" shows the item's Code
        /// property.
        /// </summary>
        private Grid CreateInfoRow(string caption, string valuePath)
        {
            var row = new Grid { Margin = new Thickness(3) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var captionLabel = new Label
            {
                Text = caption,
                Style = FindStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End
            };
            var valueLabel = new Label
            {
                Style = FindStyle("MediumBlackLabelStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End
            };
            valueLabel.SetBinding(Label.TextProperty, valuePath);

            row.Children.Add(captionLabel, 0, 0);
            row.Children.Add(valueLabel, 1, 0);
            return row;
        }

        private Frame CreateActionFrame(string icon, string caption, string commandPath, Color? iconColor)
        {
            var iconLabel = new Label
            {
                Style = FindStyle("IconLabel14"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Path "." with the icon string as its source makes the label text equal to that
            // string.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            if (iconColor.HasValue)
                iconLabel.TextColor = iconColor.Value;

            var captionLabel = new Label
            {
                Text = caption,
                Style = FindStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };

            var buttonLayout = new StackLayout
            {
                Style = FindStyle("CardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal,
                Children = { iconLabel, captionLabel }
            };

            var frame = new Frame
            {
                Style = FindStyle("FrameCardViewStyleNoColor"),
                Margin = new Thickness(3),
                Content = new StackLayout { Children = { buttonLayout } }
            };

            var tap = new TapGestureRecognizer();
            // The binding source is ItemsListView instead of the item the cell is bound to. So
            // "BindingContext.EditCommand" resolves to the EditCommand on the list view's binding
            // context.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
            frame.GestureRecognizers.Add(tap);
            return frame;
        }

        /// <summary>
        /// Page resources win when both dictionaries hold the key. Otherwise the application
        /// dictionary is indexed directly, and a value that is not a Style fails the cast.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
