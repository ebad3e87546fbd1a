/*
 * Builds, in code, each staff list cell: a gesture-aware wrapper around a card and a thin
 * separator line. The card's rows are bound to the item's properties, and below them sit edit and
 * delete buttons that show only when the item's IsDisplayExtra is true. CreateInfoRow and
 * CreateActionFrame build the repeated rows and buttons, and FindStyle looks up every style by
 * key, first in the page's resources and then in the application's. The button taps bind to
 * commands on ItemsListView's binding context rather than on the item, so one command pair serves
 * every card.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using sApp.Models;
using Newtonsoft.Json;
using sApp.Favorite;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    public partial class JalmeBex_StaffView : ContentPage
    {
        // Item template of the staff list: one card per staff member with edit/delete actions.
        private View CreateStaffItemView()
        {
            var gestureView = new GesturesContentView();
            gestureView.SetValue(GesturesContentView.ExcludeChildrenProperty, false);
            // Every recognised gesture on any card goes to the page's single
            // GesturesContentView_GestureRecognized handler.
            gestureView.GestureRecognized += GesturesContentView_GestureRecognized;

            // The wrapper is told to watch for three gesture types: long press, double tap and
            // single tap.
            var interests = new GestureCollection();
            interests.Add(CreateInterest(GestureType.LongPress));
            interests.Add(CreateInterest(GestureType.DoubleTap));
            interests.Add(CreateInterest(GestureType.SingleTap));
            gestureView.SetValue(Gestures.InterestsProperty, interests);

            var root = new StackLayout();

            // Row 0 (star) holds the info card and row 1 (auto) holds the action buttons, so the
            // buttons take only the height they need.
            var cardGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var infoFrame = new Frame { Style = FindStyle("FrameCardViewStyleNoColor") };
            Grid.SetRow(infoFrame, 0);
            // The card's background follows the item's ChosenColor, so it changes whenever the
            // item raises a change for that property.
            infoFrame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

            var infoStack = new StackLayout { Style = FindStyle("CardViewStackLayoutStyle") };

            // This label is never shown; it only binds the item's Id into the visual tree.
            var idLabel = new Label
            {
                Style = FindStyle("MediumLabelStyle"),
                IsVisible = false
            };
            idLabel.SetBinding(Label.TextProperty, "Id");
            infoStack.Children.Add(idLabel);

            // The first argument is fixed caption text and the second is a binding path on the
            // item, so the first row shows the item's Code value.
            infoStack.Children.Add(CreateInfoRow("Mã nhân viên", "Code"));
            infoStack.Children.Add(CreateInfoRow("Tên nhân viên", "Name"));
            infoStack.Children.Add(CreateInfoRow("Vị trí", "StaffTitle"));
            infoStack.Children.Add(CreateInfoRow("Bộ phận", "Department"));

            var infoContainer = new StackLayout();
            infoContainer.Children.Add(infoStack);
            infoFrame.Content = infoContainer;
            cardGrid.Children.Add(infoFrame);

            var actionsGrid = new Grid { BackgroundColor = Color.Transparent };
            Grid.SetRow(actionsGrid, 1);
            actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The whole button area hides or shows together, following the item's IsDisplayExtra.
            actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");

            // A null colour leaves the edit icon with the IconLabel14 style's colour; the delete
            // icon is forced to red.
            var editFrame = CreateActionFrame("BindingContext.EditCommand", IconFont.Pen, null, "Chỉnh sửa");
            Grid.SetRow(editFrame, 0);
            actionsGrid.Children.Add(editFrame);

            var deleteFrame = CreateActionFrame("BindingContext.DeleteCommand", IconFont.Delete, Color.Red, "Xóa");
            Grid.SetRow(deleteFrame, 1);
            actionsGrid.Children.Add(deleteFrame);

            cardGrid.Children.Add(actionsGrid);
            root.Children.Add(cardGrid);

            // A 1-unit light gray line, inset 3 units on the left, separates this cell from the
            // next one.
            root.Children.Add(new BoxView
            {
                HeightRequest = 1d,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(3d, 0d, 0d, 0d)
            });

            gestureView.Content = root;
            return gestureView;
        }

        private static GestureInterest CreateInterest(GestureType type)
        {
            var interest = new GestureInterest();
            interest.SetValue(GestureInterest.GestureTypeProperty, type);
            return interest;
        }

        /// <summary>
        /// Puts the caption in an auto-width column and the bound value in a star column. A long
        /// value then takes the remaining width right-aligned, and both labels sit on the row's
        /// bottom edge.
        /// </summary>
        private Grid CreateInfoRow(string caption, string path)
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
            valueLabel.SetBinding(Label.TextProperty, path);
            grid.Children.Add(valueLabel);

            return grid;
        }

        private Frame CreateActionFrame(string commandPath, string icon, Color? iconColor, string caption)
        {
            var frame = new Frame
            {
                Style = FindStyle("FrameCardViewStyleNoColor"),
                Margin = new Thickness(3d)
            };

            var tap = new TapGestureRecognizer();
            // The source is ItemsListView as it is when this frame is built, so a path such as
            // "BindingContext.EditCommand" resolves against the list's context, not the cell's
            // item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
            frame.GestureRecognizers.Add(tap);

            var row = new StackLayout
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
            // Binding "." to the icon string as its source shows that string itself, so each frame
            // keeps the icon it was given.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            if (iconColor.HasValue)
                iconLabel.TextColor = iconColor.Value;
            row.Children.Add(iconLabel);

            row.Children.Add(new Label
            {
                Text = caption,
                Style = FindStyle("MediumGrayLabelStyle"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            });

            var container = new StackLayout();
            container.Children.Add(row);
            frame.Content = container;
            return frame;
        }

        /// <summary>
        /// Returns the first match by key, or null when neither dictionary has the key or the found
        /// value is not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            // A page resource under this key that is not a Style still returns null here; the
            // application resources are not checked in that case.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
