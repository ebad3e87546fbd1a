/*
 * Code-behind for a Shell page that hides the navigation bar of any enclosing NavigationPage, then
 * builds its content from compiled XAML.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_MainShellView : Shell
    {
        public sShop_MainShellView()
        {
            NavigationPage.SetHasNavigationBar(this, false);//Để làm Bottom Tabbed bar
            InitializeComponent();
        }
    }
}
