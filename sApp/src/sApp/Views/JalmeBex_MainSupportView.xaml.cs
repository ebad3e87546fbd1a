/*
 * A tabbed page with no navigation bar that ignores the back button and lets its view model switch
 * tabs by message. It listens for "SetActiveTab" only while on screen.
 */
using Rg.Plugins.Popup.Services;
using sApp.Models;
using SQLite;
using System;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

using sApp.Views;
using sApp.ViewModels;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_MainSupportView : TabbedPage
	{
		public JalmeBex_MainSupportView ()
		{
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = new JalmeBex_TransTabbedPageViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the back button never leaves this
            // page.
            return true;
        }

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<JalmeBex_TransTabbedPageViewModel, int>(this, "SetActiveTab", (sender, index) =>
            {
                // The sent index picks a child tab by position, so it must lie within Children's
                // range.
                this.CurrentPage = this.Children[index];

            });
        }
        protected override void OnDisappearing()
        {
            // Unsubscribing here keeps hidden pages from changing tabs and stops repeat
            // subscriptions on each appearance.
            MessagingCenter.Unsubscribe<JalmeBex_TransTabbedPageViewModel, int>(this, "SetActiveTab");
           
        }
    }
}
