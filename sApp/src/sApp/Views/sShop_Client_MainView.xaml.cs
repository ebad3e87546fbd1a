/*
 * A tabbed main page with no navigation bar. While it is on screen, a "SetActiveTab" message from
 * sShop_All_TransTabbedPageViewModel selects the child tab at the index the message carries.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Client_MainView : TabbedPage
    {
        public sShop_Client_MainView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The client view models switch tabs through sShop_All_TransTabbedPageViewModel.GoToTab.
            MessagingCenter.Subscribe<sShop_All_TransTabbedPageViewModel, int>(this, "SetActiveTab", (sender, index) =>
            {
                CurrentPage = Children[index];
            });
        }

        protected override void OnDisappearing()
        {
            // This pairs with the subscription in OnAppearing, so a hidden page ignores tab
            // messages and holds only one subscription after it reappears.
            MessagingCenter.Unsubscribe<sShop_All_TransTabbedPageViewModel, int>(this, "SetActiveTab");
        }
    }
}
