/*
 * Defines a XAML-compiled tabbed page that hides the navigation bar of an enclosing NavigationPage
 * when it is built; its appearing and disappearing overrides are empty.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_MainView : TabbedPage
    {
        public sStore_Client_MainView()
        {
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
