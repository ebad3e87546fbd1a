/*
 * Builds in code the visual card for one status entry in the order list, binding its colour and
 * name to that entry and its tap to a command on the list. Every style comes from
 * FindStaticResource, which searches the page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_Client_OrderListView : ContentPage
    {
        // Status card: a frame coloured by the status, showing its name;
        // tapping it runs the list's ChooseStatusCommand with the status as parameter.
        private object LoadDataTemplate()
        {
            var statusItem = new Frame();
            if (statusItem.StyleId == null)
            {
                statusItem.StyleId = "StatusItem";
            }
            statusItem.Style = (Style)FindStaticResource("FrameCardViewStyle2");
            statusItem.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
            statusItem.VerticalOptions = LayoutOptions.Center;

            var tapGesture = new TapGestureRecognizer();
            // The card's own binding context is the status entry, so the command is read from the
            // list's binding context instead.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ChooseStatusCommand", source: ItemsListView2));
            // Binding to the card's own BindingContext passes the status entry the card currently
            // shows as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                new Binding("BindingContext", source: statusItem));
            statusItem.GestureRecognizers.Add(tapGesture);

            var stackLayout = new StackLayout();
            stackLayout.Style = (Style)FindStaticResource("CardViewStackLayoutStyle2");
            stackLayout.VerticalOptions = LayoutOptions.Center;

            var label = new Label();
            label.SetBinding(Label.TextProperty, "Name");
            label.Style = (Style)FindStaticResource("MediumLabelStyle");
            label.HorizontalOptions = LayoutOptions.CenterAndExpand;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalOptions = LayoutOptions.Center;
            stackLayout.Children.Add(label);

            statusItem.Content = stackLayout;
            return statusItem;
        }

        private object FindStaticResource(string key)
        {
            object value;
            // Page resources take precedence over application resources with the same key. A key
            // found in neither gives null, which the casts above turn into a null Style, while a
            // value of another type makes the cast throw.
            if (Resources != null && Resources.TryGetValue(key, out value))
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
