/*
 * Builds in code the card that the list shows for each item: a styled frame with an image above a
 * stack of labels for name, price and struck-through old price, all bound to properties of the
 * item. Tapping a card runs AddProduct2CartCommand, taken from the binding context of
 * DiscountListView, with the card's own item as parameter. The DataTemplate is returned typed as
 * object, and its factory builds a fresh set of controls for each card it is asked for.
 */
using sApp.ViewModels;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_Client_DashboardView : ContentPage
    {
        // define data template
        private object LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
            // The styles are looked up in the page's resources, then the application's, and cast
            // directly; an unknown key throws when the first card is built.
            var orderItemFrame = new Frame { StyleId = "OrderItem", Style = (Style)FindStaticResource("FrameCardViewStyle") };
            // The frame inherits the item as its BindingContext, so each card's background follows
            // that item's ChosenColor.
            orderItemFrame.SetBinding(BackgroundColorProperty, new Binding("ChosenColor"));

            // TapGestureRecognizer for activating tap action
            var tapGestureRecogniser = new TapGestureRecognizer();
            // The command lives on the list view's BindingContext rather than on the item, so the
            // source is set explicitly to DiscountListView; a plain path here would resolve
            // against the item instead.
            tapGestureRecogniser.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = DiscountListView, Path = "BindingContext.AddProduct2CartCommand" });
            // Binding to the frame's BindingContext passes the tapped item itself to the command.
            tapGestureRecogniser.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Source = orderItemFrame, Path = "BindingContext" });
            orderItemFrame.GestureRecognizers.Add(tapGestureRecogniser);

            #region inner grid for each frame

            var layout = new Grid();
            // The star row gives the image all height left after the auto-sized text row below it.
            layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var imageEcare = new FFImageLoading.Forms.CachedImage();
            imageEcare.SetValue(Grid.RowProperty, 0);
            // nopicture.png is shown while ImageURI is loading.
            imageEcare.SetValue(FFImageLoading.Forms.CachedImage.LoadingPlaceholderProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("nopicture.png"));
            imageEcare.SetValue(FFImageLoading.Forms.CachedImage.DownsampleToViewSizeProperty, true);
            // AspectFill fills the image row and crops whatever overflows instead of leaving bars.
            imageEcare.SetValue(FFImageLoading.Forms.CachedImage.AspectProperty, Aspect.AspectFill);
            imageEcare.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding { Path = "ImageURI" });
            layout.Children.Add(imageEcare);

            var sl = new StackLayout { StyleId = "frmItem", Style = (Style)FindStaticResource("CardViewStackLayoutStyle") };
            sl.SetValue(Grid.RowProperty, 1);
            var labelTitle = new Label { Style = (Style)FindStaticResource("MediumLabelStyle") };
            labelTitle.SetBinding(Label.TextProperty, new Binding { Path = "Name" });
            labelTitle.HorizontalOptions = LayoutOptions.CenterAndExpand;
            labelTitle.HorizontalTextAlignment = TextAlignment.Center;
            labelTitle.VerticalOptions = LayoutOptions.End;
            sl.Children.Add(labelTitle);

            var labelPriceOut = new Label { Style = (Style)FindStaticResource("MediumLabelStyle") };
            labelPriceOut.SetBinding(Label.TextProperty, new Binding { Path = "PriceOutEx" });
            labelPriceOut.HorizontalOptions = LayoutOptions.CenterAndExpand;
            labelPriceOut.HorizontalTextAlignment = TextAlignment.Center;
            labelPriceOut.VerticalOptions = LayoutOptions.End;
            sl.Children.Add(labelPriceOut);

            var labelPriceOldOut = new Label { Style = (Style)FindStaticResource("MediumLabelStyle") };
            labelPriceOldOut.SetBinding(Label.TextProperty, new Binding { Path = "PriceOutOldEx" });
            // The old price is shown struck through in red beside the current price.
            labelPriceOldOut.TextDecorations = TextDecorations.Strikethrough;
            labelPriceOldOut.TextColor = Color.Red;
            labelPriceOldOut.HorizontalOptions = LayoutOptions.CenterAndExpand;
            labelPriceOldOut.HorizontalTextAlignment = TextAlignment.Center;
            labelPriceOldOut.VerticalOptions = LayoutOptions.End;
            sl.Children.Add(labelPriceOldOut);
            layout.Children.Add(sl);
            #endregion

            orderItemFrame.Content = layout;
            return orderItemFrame;
            });
        }
    }
}
