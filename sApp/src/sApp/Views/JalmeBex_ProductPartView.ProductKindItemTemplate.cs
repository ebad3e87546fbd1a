/*
 * Builds the product-kind list's item template as a tappable card whose background follows the
 * item's ChosenColor and whose centered label shows its Name. A tap runs the list's
 * ChooseProductKindCommand with the tapped item. Styles come from FindResource.
 */
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductPartView : ContentPage
    {
        private DataTemplate CreateProductKindItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // A missing style key makes FindResource return null, so the cast gives a null
                // Style rather than throwing.
                var statusItem = new Frame
                {
                    Style = (Style)FindResource("FrameCardViewStyle"),
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(9)
                };
                statusItem.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var tapGestureRecognizer = new TapGestureRecognizer();
                // The card's BindingContext is the list item, so the command is reached through
                // the element named ProductKindListView and its BindingContext.
                tapGestureRecognizer.SetBinding(
                    TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ChooseProductKindCommand", source: FindByName("ProductKindListView")));
                // Passes the card's own BindingContext, which is the tapped item, as the command
                // argument.
                tapGestureRecognizer.SetBinding(
                    TapGestureRecognizer.CommandParameterProperty,
                    new Binding("BindingContext", source: statusItem));
                statusItem.GestureRecognizers.Add(tapGestureRecognizer);

                var content = new StackLayout
                {
                    Style = (Style)FindResource("CardViewStackLayoutStyle"),
                    VerticalOptions = LayoutOptions.Center
                };

                var nameLabel = new Label
                {
                    Style = (Style)FindResource("MediumLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                content.Children.Add(nameLabel);
                statusItem.Content = content;
                return statusItem;
            });
        }

        /// <summary>
        /// Page resources are checked before application resources, so a page key shadows an app
        /// key with the same name; null when neither has it.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
