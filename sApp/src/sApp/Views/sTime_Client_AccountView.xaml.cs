/*
 * Code-behind for a XAML page that takes its view model from the Xamarin.Forms DependencyService,
 * hides the navigation bar and binds its controls to that view model.
 */
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Corcav.Behaviors;
using Xamarin.Essentials;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sTime_Client_AccountView : ContentPage
    {
       
        public sTime_Client_AccountViewModel VmssTime_Client_AccountViewModel { get; set; }
        public sTime_Client_AccountView()
        {
            VmssTime_Client_AccountViewModel = DependencyService.Get<sTime_Client_AccountViewModel>();
            // This setting only takes effect when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmssTime_Client_AccountViewModel;
        }
    }
}
