/*
 * Builds the visual template for group headers in a grouped list on this technical dashboard page.
 * Each header is a two-column grid: the group key sits on the left, and a count followed by a
 * fixed unit label sits on the right. Header height is bound to another element on the page, and
 * colours and styles come from resource lookups that check the page before the application.
 */
using Syncfusion.DataSource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_DashboardTechnicalView : ContentPage
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs once for each header created, so every group header gets its own
            // grid and labels instead of sharing one visual tree.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = (Color)FindResource("LightGrayColor")
                };
                // Height tracks the runtime Height of stkGroupHeight, so resizing that element
                // resizes every header built from this template.
                grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
                // Two equal star columns split the width in half, with the key on the left and the
                // count on the right.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var keyLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                var keyLabel = new Label
                {
                    Style = (Style)FindResource("MediumLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                keyLabel.SetBinding(Label.TextProperty, "Key");
                keyLayout.Children.Add(keyLabel);
                grid.Children.Add(keyLayout);

                var countLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // Without this, the count layout would default to column 0 and overlap the key.
                Grid.SetColumn(countLayout, 1);
                var countLabel = new Label
                {
                    Style = (Style)FindResource("MediumIGrayLabelStyle")
                };
                // Key and Count resolve against the header's binding context, not the page.
                countLabel.SetBinding(Label.TextProperty, "Count");
                countLayout.Children.Add(countLabel);
                var unitLabel = new Label
                {
                    Text = "công việc",
                    Style = (Style)FindResource("MediumIGrayLabelStyle")
                };
                countLayout.Children.Add(unitLabel);
                grid.Children.Add(countLayout);

                return grid;
            });
        }

        /// <summary>
        /// Page resources are checked first, so a page-level key shadows an application-level one.
        /// A missing key returns null, and unboxing that null to Color in the template throws.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
