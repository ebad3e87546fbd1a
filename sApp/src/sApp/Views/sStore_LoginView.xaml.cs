/*
 * Login page with no navigation bar, whose XAML elements bind to a user view model fetched from
 * the dependency service.
 */
using Corcav.Behaviors;
using sApp.Models;
using sApp.Views;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_LoginView : ContentPage
    {
        public sStore_UserViewModel VmsStore_UserViewModel { set; get; }
        public sStore_LoginView()
           
        {
            VmsStore_UserViewModel = DependencyService.Get<sStore_UserViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set after InitializeComponent so the elements built from XAML inherit this view
            // model as their binding source.
            BindingContext = VmsStore_UserViewModel;
        }
    }
}
