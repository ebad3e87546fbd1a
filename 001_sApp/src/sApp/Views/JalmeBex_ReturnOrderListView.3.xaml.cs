namespace sApp.Views {
    using Xamarin.Forms;
    
    
    public partial class JalmeBex_ReturnOrderListView : Xamarin.Forms.ContentPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(JalmeBex_ReturnOrderListView));
            this.ItemsListView2 = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.CollectionView>(this, "ItemsListView2");
            this.txtSearchBar = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.SearchBar>(this, "txtSearchBar");
            this.ItemsListView = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.CollectionView>(this, "ItemsListView");
        }
        
        private DataTemplate CreateStatusItemTemplate() {
            return new DataTemplate(() => {
                var statusItem = new Frame();
                if (statusItem.StyleId == null) {
                    statusItem.StyleId = "StatusItem";
                }
                statusItem.Style = FindStyle("FrameCardViewStyle2");
                // Card color follows the item's ChosenColor, so the selected status can be shown
                // by changing that property.
                statusItem.SetBinding(VisualElement.BackgroundColorProperty, "ChosenColor");
                statusItem.VerticalOptions = LayoutOptions.Center;
                
                var tapChooseStatus = new TapGestureRecognizer();
                // Command binds through ItemsListView2's BindingContext because the card's own
                // BindingContext is the status item, which has no ChooseStatusCommand; the page's
                // view model is reached via the list.
                tapChooseStatus.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChooseStatusCommand", source: this.ItemsListView2));
                // Passes the card's own BindingContext, the tapped status, as the command
                // parameter so the filter knows which status was chosen.
                tapChooseStatus.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: statusItem));
                statusItem.GestureRecognizers.Add(tapChooseStatus);
                
                var cardViewStackLayout = new StackLayout();
                cardViewStackLayout.Style = FindStyle("CardViewStackLayoutStyle2");
                cardViewStackLayout.VerticalOptions = LayoutOptions.Center;
                
                var mediumLabel = new Label();
                mediumLabel.SetBinding(Label.TextProperty, "Name");
                mediumLabel.Style = FindStyle("MediumLabelStyle");
                mediumLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                mediumLabel.HorizontalTextAlignment = TextAlignment.Center;
                mediumLabel.VerticalOptions = LayoutOptions.Center;
                
                cardViewStackLayout.Children.Add(mediumLabel);
                statusItem.Content = cardViewStackLayout;
                return statusItem;
            });
        }
        
        /// <summary>
        /// Looks in the page's resources first, then the application's; a page entry shadows an app
        /// entry with the same key.
        /// </summary>
        private Style FindStyle(string key) {
            object value;
            if (this.Resources != null && this.Resources.TryGetValue(key, out value)) {
                // A key holding a non-Style value yields null rather than throwing, leaving the
                // element unstyled.
                return value as Style;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value as Style;
            }
            // Missing key returns null, which leaves the default style in place.
            return null;
        }
    }
}
