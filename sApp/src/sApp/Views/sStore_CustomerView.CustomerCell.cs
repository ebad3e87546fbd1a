/*
 * Builds the list cell for one customer in code: a gesture-aware wrapper around a two-row grid.
 * The top row is a card of bound customer fields, and the bottom row holds three tappable action
 * frames. CreateCustomerCell assembles the cell, calling CreateInfoRow for each title/value pair
 * and CreateActionFrame for each action. Styled elements get their style from FindStyle. Field
 * bindings resolve against the cell's item, while action commands bind through ItemsListView, so
 * they come from the list view's BindingContext rather than from the item.
 */
using Syncfusion.SfDataGrid.XForms; 
using Syncfusion.XlsIO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Essentials;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using sApp.Favorite;
namespace sApp.Views
{
    public partial class sStore_CustomerView : ContentPage
    {
        private ViewCell CreateCustomerCell()
        {
            var gestures = new GesturesContentView { ExcludeChildren = false };
            gestures.GestureRecognized += GesturesContentView_GestureRecognized;
            var interests = new GestureCollection();
            interests.Add(new GestureInterest { GestureType = GestureType.LongPress });
            interests.Add(new GestureInterest { GestureType = GestureType.DoubleTap });
            interests.Add(new GestureInterest { GestureType = GestureType.SingleTap });
            // Registers long press, double tap and single tap as the gestures this view reports to
            // GesturesContentView_GestureRecognized.
            gestures.SetValue(Gestures.InterestsProperty, interests);

            var layout = new Grid
            {
                Padding = new Thickness(3),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // The star row gives the card the remaining height, and the auto row sizes to the
            // action frames.
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var details = new StackLayout { Style = FindStyle("itemsCardViewStackLayoutStyle") };
            // Bound to the item's Id but hidden, so it is never displayed.
            var idLabel = new Label { Style = FindStyle("SmallLabelStyle"), IsVisible = false };
            idLabel.SetBinding(Label.TextProperty, "Id");
            details.Children.Add(idLabel);
            details.Children.Add(CreateInfoRow("Tên khách hàng", "Name"));
            details.Children.Add(CreateInfoRow("Số điện thoại", "Phone"));
            details.Children.Add(CreateInfoRow("Email", "Email"));
            details.Children.Add(CreateInfoRow("Địa chỉ", "Address"));

            var card = new Frame { Style = FindStyle("FrameCardViewStyle"), Content = details };
            // The card's background follows the item's ChosenColor.
            card.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
            Grid.SetRow(card, 0);
            layout.Children.Add(card);

            var actions = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto")
            };
            // The action row appears only while the item's IsDisplayExtra is true.
            actions.SetBinding(VisualElement.IsVisibleProperty, "IsDisplayExtra");
            actions.Children.Add(CreateActionFrame(0, IconFont.Select, null, "Chọn", "BindingContext.ChooseCustomerCommand"));
            actions.Children.Add(CreateActionFrame(1, IconFont.Pen, Color.Chocolate, "Sửa", "BindingContext.EditCustomerCommand"));
            actions.Children.Add(CreateActionFrame(2, IconFont.Delete, Color.Red, "Xóa", "BindingContext.DeleteCustomerCommand"));
            Grid.SetRow(actions, 1);
            layout.Children.Add(actions);

            gestures.Content = layout;
            return new ViewCell { View = gestures };
        }

        /// <summary>
        /// Returns a two-column row: the fixed title sizes to its text, and the bound value fills
        /// the remaining width, right-aligned, with both labels aligned to the bottom.
        /// </summary>
        private Grid CreateInfoRow(string title, string valuePath)
        {
            var row = new Grid();
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var titleLabel = new Label
            {
                Text = title,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(titleLabel, 0);
            row.Children.Add(titleLabel);

            var valueLabel = new Label
            {
                Style = FindStyle("SmallLabelStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End
            };
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            Grid.SetColumn(valueLabel, 1);
            row.Children.Add(valueLabel);

            return row;
        }

        /// <summary>
        /// Builds one tappable action frame placed at the given column, showing an icon label and a
        /// text label.
        /// </summary>
        private Frame CreateActionFrame(int column, string icon, Color? iconColor, string text, string commandPath)
        {
            var frame = new Frame { Style = FindStyle("FrameCardViewStyle") };
            Grid.SetColumn(frame, column);

            var tap = new TapGestureRecognizer();
            // With ItemsListView as source, a path such as "BindingContext.EditCustomerCommand"
            // resolves to the command on the list view's context, not on the customer item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ItemsListView));
            frame.GestureRecognizers.Add(tap);

            var content = new StackLayout
            {
                Style = FindStyle("itemsCardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };

            var iconLabel = new Label
            {
                Style = FindStyle("IconLabel"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Binding "." against the icon string displays that string itself.
            iconLabel.SetBinding(Label.TextProperty, new Binding(".", source: icon));
            // A null iconColor leaves the color that the IconLabel style sets.
            if (iconColor.HasValue)
                iconLabel.TextColor = iconColor.Value;
            content.Children.Add(iconLabel);

            content.Children.Add(new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            });

            frame.Content = content;
            return frame;
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked before application resources, so a key defined in both
            // uses the page's value. A key found but not holding a Style yields null, as does a
            // missing key, leaving the element unstyled.
            if (Resources != null && Resources.TryGetValue(key, out var local))
                return local as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var shared))
                return shared as Style;
            return null;
        }
    }
}
