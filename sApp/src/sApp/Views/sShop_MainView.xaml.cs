/*
 * Code-behind for a tabbed page bound to its own new sShop_All_TransTabbedPageViewModel; only
 * while the page is shown, "SetActiveTab" messages from that view model type select a child tab by
 * index.
 */
using sApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_MainView : TabbedPage
    {
        public sShop_MainView()
        {
            NavigationPage.SetHasNavigationBar(this, false);//Để làm Bottom Tabbed bar
            InitializeComponent ();

            this.BindingContext = new sShop_All_TransTabbedPageViewModel();
        }

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<sShop_All_TransTabbedPageViewModel, int>(this, "SetActiveTab", (sender, index) =>
            {
                // The index is not checked, so a value outside 0 to Children.Count minus 1 throws.
                CurrentPage = Children[index];
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<sShop_All_TransTabbedPageViewModel, int>(this, "SetActiveTab");
        }

    }
}
