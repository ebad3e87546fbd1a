/*
 * Code-behind for a tabbed page that loads its compiled XAML layout and hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_MainView : TabbedPage
    {
        public sStore_MainView()
        {
            // An enclosing NavigationPage reads this attached property, so the page shows without
            // a bar there.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
        }

        protected override void OnDisappearing()
        {
        }
    }
}
