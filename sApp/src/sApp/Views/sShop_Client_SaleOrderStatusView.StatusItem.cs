/*
 * Builds in code the card for one status entry: a Frame whose background follows the entry's
 * ChosenColor and whose centred label shows its Name. Tapping the card sends the entry to
 * ChooseStatusCommand. Styles are set as dynamic resources, so the card follows later resource
 * changes.
 */
using sApp.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace sApp.Views
{
    public partial class sShop_Client_SaleOrderStatusView : ContentPage
    {
        private View CreateStatusItem()
        {
            var statusItem = new Frame
            {
                StyleId = "StatusItem",
                VerticalOptions = LayoutOptions.Center
            };
            statusItem.SetDynamicResource(VisualElement.StyleProperty, "FrameCardViewStyle2");
            statusItem.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

            var tapGesture = new TapGestureRecognizer();
            // The command is taken from ItemsListView2's BindingContext rather than from the
            // card's own, because the card's context is the status entry.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ChooseStatusCommand", source: ItemsListView2));
            // Passes the tapped card's own entry, so the command knows which status was chosen.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                new Binding("BindingContext", source: statusItem));
            statusItem.GestureRecognizers.Add(tapGesture);

            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center
            };
            stackLayout.SetDynamicResource(VisualElement.StyleProperty, "itemsCardViewStackLayoutStyle2");

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            nameLabel.SetDynamicResource(VisualElement.StyleProperty, "SmallLabelStyle");
            nameLabel.SetBinding(Label.TextProperty, "Name");

            stackLayout.Children.Add(nameLabel);
            statusItem.Content = stackLayout;
            // The card has no BindingContext yet. Its bindings resolve once a context is assigned
            // to it.
            return statusItem;
        }
    }
}
