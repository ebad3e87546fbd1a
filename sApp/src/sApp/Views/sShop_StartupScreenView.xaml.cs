/*
 * Startup page that hides the navigation bar, loads its XAML layout, then binds to a new startup
 * view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Models;
using sApp.ViewModels;
using sApp.Views;

namespace sApp.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class sShop_StartupScreenView : ContentPage
    {
        public sShop_StartupScreenView()
        {
            // This only takes effect when the page is hosted in a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();

            // Each page instance gets its own view model.
            this.BindingContext = new sShop_All_StartupViewModel();
        }
    }
}
