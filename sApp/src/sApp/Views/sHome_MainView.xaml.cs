/*
 * A tabbed page, built from compiled XAML, that is shown without a navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sHome_MainView : TabbedPage
    {
        public sHome_MainView()
        {
            // This attached property only takes effect when the page sits inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
