using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    /// <summary>
    /// Staff main page after sign-in (staff who are not class teachers): one tab per sTime page of that role.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sTime_Org_MainView : TabbedPage
    {
        public sTime_Org_MainView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
