/*
 * Builds a Xamarin.Forms DataTemplate that shows each item as a horizontal row, with a narrow
 * image bound to the item's ImageURI beside a label bound to its Name.
 */
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class sStore_SystemSettingView : ContentPage
    {
        private DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs each time the template creates content, so every row gets
            // its own views. The paths are resolved by name against that row's BindingContext.
            return new DataTemplate(() =>
            {
                StackLayout stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };

                Image image = new Image
                {
                    WidthRequest = 19d,
                    VerticalOptions = LayoutOptions.Center
                };
                image.SetBinding(Image.SourceProperty, "ImageURI");
                // Images are added before labels, so each icon sits to the left of its name.
                stack.Children.Add(image);

                Label label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "Name");
                stack.Children.Add(label);

                return stack;
            });
        }
    }
}
