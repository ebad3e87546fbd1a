/*
 * Builds data templates that show each bound item as one horizontal row: a fixed-width icon loaded
 * from the item's ImageURI beside a label showing its Name. Both methods produce the same layout
 * and bindings.
 */
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class sStore_ProductEditView : ContentPage
    {
        private DataTemplate CreateIconNameItemTemplate()
        {
            // This lambda runs each time the template creates a view, so every item gets its own
            // layout, image and label.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };

                // Only the width is requested, so icons of different source sizes take the same
                // horizontal space and the names stay aligned.
                var icon = new Image
                {
                    WidthRequest = 19.0,
                    VerticalOptions = LayoutOptions.Center
                };
                // The path is resolved against the item set as the row's binding context.
                icon.SetBinding(Image.SourceProperty, "ImageURI");
                itemLayout.Children.Add(icon);

                var nameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                itemLayout.Children.Add(nameLabel);

                return itemLayout;
            });
        }

        private DataTemplate CreateSecondIconNameItemTemplate()
        {
            // Builds the same row as the first template, with the same width and binding paths.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };

                var icon = new Image
                {
                    WidthRequest = 19.0,
                    VerticalOptions = LayoutOptions.Center
                };
                icon.SetBinding(Image.SourceProperty, "ImageURI");
                itemLayout.Children.Add(icon);

                var nameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                itemLayout.Children.Add(nameLabel);

                return itemLayout;
            });
        }
    }
}
