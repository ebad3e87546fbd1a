using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    /// <summary>
    /// The JalmeBex client's tabs after sign-in: dashboard, orders, messages and more.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_MainView : TabbedPage
    {
        public JalmeBex_Client_MainView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
