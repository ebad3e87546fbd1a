/*
 * Shows a tabbed page without a navigation bar, whose view model can switch the visible tab by
 * sending a "SetActiveTab" message carrying a tab index; the page listens only while shown.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Shop_MakeSaleOrderView : TabbedPage
    {
        public sShop_Shop_MakeSaleOrderView ()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();

            BindingContext = new ViewModels.sShop_All_TransTabbedPageViewModel();
        }

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<ViewModels.sShop_All_TransTabbedPageViewModel, int>(this, "SetActiveTab", (sender, index) =>
            {
                // The index is used unchecked, so it must fall within Children.
                CurrentPage = Children[index];
            });
        }

        protected override void OnDisappearing()
        {
            // Pairs with the subscription in OnAppearing, so repeated appearances don't stack
            // handlers.
            MessagingCenter.Unsubscribe<ViewModels.sShop_All_TransTabbedPageViewModel, int>(this, "SetActiveTab");
        }

    }
}
