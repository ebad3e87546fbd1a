using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    /// <summary>
    /// Parent main page after sign-in: one tab per sTime page of that role.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sTime_Client_MainView : TabbedPage
    {
        public sTime_Client_MainView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
