/*
 * Builds the item template for a list of statuses and resolves its named styles. Each item is a
 * styled card showing the item's Name, with a background bound to ChosenColor. Tapping a card runs
 * ChooseStatusCommand from the binding context of ItemsListView2.
 */
namespace sApp.Views
{
    using Xamarin.Forms;

    public partial class sShop_Client_SaleOrderCurrentView : ContentPage
    {
        DataTemplate CreateStatusItemTemplate()
        {
            // The factory runs once for each rendered item, so every card gets its own frame, tap
            // recognizer and label.
            return new DataTemplate(() =>
            {
                Frame statusItem = new Frame();
                statusItem.StyleId = "StatusItem";
                statusItem.Style = FindStyle("FrameCardViewStyle2");
                statusItem.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
                statusItem.VerticalOptions = LayoutOptions.Center;

                TapGestureRecognizer tap = new TapGestureRecognizer();
                // The command is read through ItemsListView2, because the card's own
                // BindingContext is the status item, not the page's context.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChooseStatusCommand", source: ItemsListView2));
                // The parameter is the tapped card's BindingContext, which is the status item
                // itself.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: statusItem));
                statusItem.GestureRecognizers.Add(tap);

                StackLayout layout = new StackLayout();
                layout.Style = FindStyle("itemsCardViewStackLayoutStyle2");
                layout.VerticalOptions = LayoutOptions.Center;

                Label nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.Style = FindStyle("SmallLabelStyle");
                nameLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                nameLabel.HorizontalTextAlignment = TextAlignment.Center;
                nameLabel.VerticalOptions = LayoutOptions.Center;
                layout.Children.Add(nameLabel);

                statusItem.Content = layout;
                return statusItem;
            });
        }

        Style FindStyle(string key)
        {
            object value;
            // Page resources are checked before application resources. A value under the key that
            // is not a Style yields null.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // With a null result the element keeps its default look.
            return null;
        }
    }
}
