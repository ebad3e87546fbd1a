/*
 * Tabbed page code-behind that hides the navigation bar, then builds its tabs from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_PurchaseView : TabbedPage
    {
        public sShop_PurchaseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
