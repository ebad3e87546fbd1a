using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using sApp.Models;
using Newtonsoft.Json;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MainTechnicalView : Xamarin.Forms.TabbedPage
    {                                                
        public JalmeBex_MainTechnicalView()
        {
            // Hides the outer bar when this page is pushed; each tab's own NavigationPage supplies
            // its bar, so two never stack.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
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
