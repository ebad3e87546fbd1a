/*
 * A tabbed sale page with no navigation bar that switches to the child tab whose index arrives in
 * a "SetActiveTab" message, listening only while the page is shown.
 */
using sApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MainSaleView : TabbedPage
    {
        public JalmeBex_MainSaleView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = new JalmeBex_TransTabbedPageViewModel();
        }
        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<elviZo.ViewModels.JalmeBex_TransTabbedPageViewModel, Int32>
                    (this, "SetActiveTab", (sender, index) =>
                    {
                        // The index is used directly, so a value outside 0 to Children.Count - 1
                        // throws.
                        this.CurrentPage = this.Children[index];
                    });
        }

        protected override void OnDisappearing()
        {
            // Removing the handler here keeps repeated appearances from stacking subscriptions.
            MessagingCenter.Unsubscribe<JalmeBex_TransTabbedPageViewModel, int>(this, "SetActiveTab");
        }
    }
}
