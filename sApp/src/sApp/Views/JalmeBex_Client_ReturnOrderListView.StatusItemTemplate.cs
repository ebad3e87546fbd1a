/*
 * Builds parts of a page in code. The runtime initializer loads the page's XAML and fills three
 * named control fields. The status item template then turns each bound item into a tappable card.
 * Cards read ItemsListView2 and use FindStaticStyle, so the initializer must run before any card
 * is created.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace sApp.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_ReturnOrderListView : global::Xamarin.Forms.ContentPage {

        private void __InitComponentRuntime() {
            // LoadFromXaml must come first, since FindByName cannot find controls until the XAML
            // tree exists.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(JalmeBex_Client_ReturnOrderListView));
            ItemsListView2 = this.FindByName<global::Xamarin.Forms.CollectionView>("ItemsListView2");
            txtSearchBar = this.FindByName<global::Xamarin.Forms.SearchBar>("txtSearchBar");
            ItemsListView = this.FindByName<global::Xamarin.Forms.CollectionView>("ItemsListView");
        }

        private DataTemplate CreateStatusItemTemplate() {
            // The factory runs once for each displayed item, so every card gets its own frame,
            // gesture and label.
            return new DataTemplate(() => {
                var statusItem = new Frame {
                    StyleId = "StatusItem",
                    Style = FindStaticStyle("FrameCardViewStyle2"),
                    VerticalOptions = LayoutOptions.Center
                };
                statusItem.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");

                var tapGesture = new TapGestureRecognizer();
                // The command comes from ItemsListView2's BindingContext rather than from the
                // item. The item itself is passed as the parameter through the frame's
                // BindingContext.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChooseStatusCommand", source: ItemsListView2));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: statusItem));
                statusItem.GestureRecognizers.Add(tapGesture);

                var stackLayout = new StackLayout {
                    Style = FindStaticStyle("CardViewStackLayoutStyle2"),
                    VerticalOptions = LayoutOptions.Center
                };

                var nameLabel = new Label {
                    Style = FindStaticStyle("MediumLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                stackLayout.Children.Add(nameLabel);
                statusItem.Content = stackLayout;
                return statusItem;
            });
        }

        /// <summary>
        /// A style in the page's own resources wins over an application-wide style with the same
        /// key.
        /// </summary>
        private Style FindStaticStyle(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return (Style)value;
            }
            return (Style)Application.Current.Resources[key];
        }
    }
}
