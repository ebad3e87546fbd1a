/*
 * Builds the page's runtime setup and a data template for status choices. __InitComponentRuntime
 * loads the XAML and fills the element fields, and CreateStatusItemTemplate makes framed name
 * labels whose tap sends the tapped item to a command on the list's binding context. Styles come
 * from FindStaticResource, which looks in page resources before application resources.
 */
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using sApp.Views;

namespace sApp.Views
{
    public partial class sShop_Client_SaleOrderHistoryView : global::Xamarin.Forms.ContentPage
    {
        
        private void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(sShop_Client_SaleOrderHistoryView));
            // ItemsListView2 is read each time the template builds an item, so it should be
            // assigned before items render.
            ItemsListView2 = this.FindByName<Xamarin.Forms.CollectionView>("ItemsListView2");
            txtSearchBar = this.FindByName<Xamarin.Forms.SearchBar>("txtSearchBar");
            ItemsListView = this.FindByName<Xamarin.Forms.CollectionView>("ItemsListView");
        }
        
        private DataTemplate CreateStatusItemTemplate() {
            return new DataTemplate(() => {
                var statusItem = new Frame();
                statusItem.StyleId = "StatusItem";
                statusItem.Style = (Style)FindStaticResource("FrameCardViewStyle2");
                statusItem.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
                statusItem.VerticalOptions = LayoutOptions.Center;
                
                var tap = new TapGestureRecognizer();
                // The command is looked up on ItemsListView2's binding context, not on the item,
                // because each item's binding context is its own data object.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChooseStatusCommand", source: ItemsListView2));
                // Passes the item's data object itself as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: statusItem));
                statusItem.GestureRecognizers.Add(tap);
                
                var layout = new StackLayout();
                layout.Style = (Style)FindStaticResource("itemsCardViewStackLayoutStyle2");
                layout.VerticalOptions = LayoutOptions.Center;
                
                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.Style = (Style)FindStaticResource("SmallLabelStyle");
                nameLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                nameLabel.HorizontalTextAlignment = TextAlignment.Center;
                nameLabel.VerticalOptions = LayoutOptions.Center;
                layout.Children.Add(nameLabel);
                
                statusItem.Content = layout;
                return statusItem;
            });
        }
        
        private object FindStaticResource(string key) {
            object value;
            // Page resources win over application resources with the same key; a key found in
            // neither yields null, and the (Style) casts then leave Style null.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
