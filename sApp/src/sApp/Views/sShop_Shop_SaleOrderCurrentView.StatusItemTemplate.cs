/*
 * Builds the item template for the page's status cards: each item becomes a framed, tappable card
 * showing its Name, with a background bound to ChosenColor. A tap runs ChooseStatusCommand from
 * ItemsListView2's BindingContext and passes the tapped item. Styles are looked up by key, first
 * in page resources and then in application resources.
 */
using sApp.Favorite;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class sShop_Shop_SaleOrderCurrentView : ContentPage
    {
        #region Templates
        private DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var StatusItem = new Frame();
                if (StatusItem.StyleId == null)
                    StatusItem.StyleId = "StatusItem";
                StatusItem.Style = FindStyle("FrameCardViewStyle2");
                StatusItem.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ChosenColor"));
                StatusItem.VerticalOptions = LayoutOptions.Center;

                var StatusItemTapGestureRecognizer = new TapGestureRecognizer();
                // The card's own BindingContext is the item, so the command binds through
                // ItemsListView2 to reach the list's context, which every card then shares.
                StatusItemTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ChooseStatusCommand", source: ItemsListView2));
                // The parameter binds to the frame's BindingContext, which is the item this card
                // renders.
                StatusItemTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                    new Binding("BindingContext", source: StatusItem));
                StatusItem.GestureRecognizers.Add(StatusItemTapGestureRecognizer);

                var itemsCardViewStackLayout = new StackLayout();
                itemsCardViewStackLayout.Style = FindStyle("itemsCardViewStackLayoutStyle2");
                itemsCardViewStackLayout.VerticalOptions = LayoutOptions.Center;

                var CodeLabel = new Label();
                CodeLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                CodeLabel.Style = FindStyle("SmallLabelStyle");
                CodeLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                CodeLabel.HorizontalTextAlignment = TextAlignment.Center;
                CodeLabel.VerticalOptions = LayoutOptions.Center;
                itemsCardViewStackLayout.Children.Add(CodeLabel);

                StatusItem.Content = itemsCardViewStackLayout;
                return StatusItem;
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources win; a page entry that is not a Style yields null without checking
            // application resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // The key was found in neither dictionary, so callers assign a null Style.
            return null;
        }
        #endregion
    }
}
