/*
 * Builds in code the card template for the dashboard's product items: a frame tinted by the item's
 * ChosenColor, holding a grid with a cached image filling the top row and the name and price
 * labels stacked in the bottom row. Styles are looked up by key, first in the page's resources and
 * then in the application's.
 */
using FFImageLoading.Forms;
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class sShop_Client_DashboardView : ContentPage
    {
        private DataTemplate CreateItemTemplate()
        {
            // The factory lambda runs each time a card is created, so every card gets its own
            // controls and name scope.
            return new DataTemplate(() =>
            {
                var frame = new Frame { Style = FindStyle("FrameCardViewStyle") };
                frame.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                // A name scope on the frame lets each card register its own "frmItem" by name.
                var nameScope = new NameScope();
                NameScope.SetNameScope(frame, nameScope);

                var grid = new Grid();
                // The star row gives the image the leftover height, and the auto row fits the
                // labels.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // The image is decoded at a width of 320 to save memory, and AspectFill crops it
                // to fill its row.
                var image = new CachedImage
                {
                    DownsampleWidth = 320,
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                image.SetBinding(CachedImage.SourceProperty, "ImageURI");
                grid.Children.Add(image);

                var frmItem = new StackLayout
                {
                    StyleId = "frmItem",
                    Style = FindStyle("itemsCardViewStackLayoutStyle")
                };
                ((INameScope)nameScope).RegisterName("frmItem", frmItem);
                // Row 1 puts the labels below the image, which stays in row 0.
                Grid.SetRow(frmItem, 1);

                var nameLabel = new Label
                {
                    Style = FindStyle("SmallLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.End
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                frmItem.Children.Add(nameLabel);

                var priceLabel = new Label
                {
                    Style = FindStyle("SmallLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.End
                };
                priceLabel.SetBinding(Label.TextProperty, "PriceOutEx");
                frmItem.Children.Add(priceLabel);

                grid.Children.Add(frmItem);
                frame.Content = grid;
                return frame;
            });
        }

        private Style FindStyle(string key)
        {
            // A key missing from both dictionaries makes the application indexer throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
