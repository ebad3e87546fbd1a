using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    /// <summary>
    /// Class teacher main page after sign-in (StaffKind "CN"): one tab per sTime page of that role.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sTime_Org_MainClassTeacherView : TabbedPage
    {
        public sTime_Org_MainClassTeacherView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
