/*
 * Shows a tabbed page with no navigation bar and a back button that does nothing. While the page
 * is on screen, its view model can switch the selected tab by sending a "SetActiveTab" message
 * that carries a child index.
 */
using Corcav.Behaviors;
using sApp.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MainManagerView : TabbedPage
    {
        
        public JalmeBex_MainManagerView()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            //Add below to the code behind constructor, after InitializeComponent() method call
            BindingContext = new JalmeBex_TransTabbedPageViewModel();
        }
        
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button never
            // leaves this page.
            return true;
        }


        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<JalmeBex_TransTabbedPageViewModel, int>(this, "SetActiveTab", (sender, index) =>
            {
                // The message index selects a child by position, so 0 picks the first tab.
                CurrentPage = Children[index];
            });
        }

        protected override void OnDisappearing()
        {
            // This pairs with the subscription in OnAppearing, so tab messages are ignored while
            // the page is hidden.
            MessagingCenter.Unsubscribe<JalmeBex_TransTabbedPageViewModel, int>(this, "SetActiveTab");
        }
    }
}
