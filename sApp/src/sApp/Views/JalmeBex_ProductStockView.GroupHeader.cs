/*
 * Builds in code the template for list group headers: a light gray two-column grid whose height
 * follows stkGroupHeight, with the group key on the left and the count plus the text "sản phẩm" on
 * the right. Styles and colors are looked up by FindStaticResource, which checks the page's
 * resources before the application's.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductStockView : ContentPage
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs each time a header is created, so every header gets its own grid
            // and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = (Color)FindStaticResource("LightGrayColor")
                };
                // Headers follow the Height of stkGroupHeight instead of a fixed value, so
                // changing that element resizes them all.
                grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var keyStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                var keyLabel = new Label
                {
                    Style = (Style)FindStaticResource("MediumLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // Key and Count are read from whatever object the header is bound to.
                keyLabel.SetBinding(Label.TextProperty, "Key");
                keyStack.Children.Add(keyLabel);
                grid.Children.Add(keyStack);

                var countStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // keyStack stays in column 0 by default, so only the count needs an explicit
                // column.
                Grid.SetColumn(countStack, 1);
                var countLabel = new Label
                {
                    Style = (Style)FindStaticResource("MediumIGrayLabelStyle")
                };
                countLabel.SetBinding(Label.TextProperty, "Count");
                countStack.Children.Add(countLabel);
                countStack.Children.Add(new Label
                {
                    Text = "sản phẩm",
                    Style = (Style)FindStaticResource("MediumIGrayLabelStyle")
                });
                grid.Children.Add(countStack);

                return grid;
            });
        }

        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // If neither dictionary has the key, the indexer throws KeyNotFoundException.
            return Application.Current.Resources[key];
        }
    }
}
