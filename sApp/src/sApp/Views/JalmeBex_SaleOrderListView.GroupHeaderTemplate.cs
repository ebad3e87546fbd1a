/*
 * Builds the header row for a grouped list as a gray two-column grid, with the group's Key on the
 * left and its Count plus a fixed caption on the right. Colors and styles come from GetResource,
 * which looks in the page's resources before the application's. Header height is bound to
 * stkGroupHeight's Height.
 */
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_SaleOrderListView : ContentPage
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs once for each header the list creates, so every group gets its own
            // grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = (Color)GetResource("LightGrayColor")
                };
                // This is a binding, not a one-time copy, so headers follow later height changes
                // of stkGroupHeight.
                grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
                // Two star columns split the width evenly.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var keyLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                var keyLabel = new Label
                {
                    Style = (Style)GetResource("MediumLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // "Key" and "Count" resolve against each group's binding context, so group objects
                // must expose both properties.
                keyLabel.SetBinding(Label.TextProperty, "Key");
                keyLayout.Children.Add(keyLabel);
                grid.Children.Add(keyLayout);

                var countLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // Without this, countLayout would sit in column 0 on top of keyLayout.
                Grid.SetColumn(countLayout, 1);
                var countLabel = new Label
                {
                    Style = (Style)GetResource("MediumIGrayLabelStyle")
                };
                countLabel.SetBinding(Label.TextProperty, "Count");
                countLayout.Children.Add(countLabel);
                countLayout.Children.Add(new Label
                {
                    Text = "đơn hàng",
                    Style = (Style)GetResource("MediumIGrayLabelStyle")
                });
                grid.Children.Add(countLayout);

                return grid;
            });
        }

        /// <summary>
        /// A key defined on the page wins over an application-level key of the same name, and null
        /// is returned when neither has it.
        /// </summary>
        private object GetResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
