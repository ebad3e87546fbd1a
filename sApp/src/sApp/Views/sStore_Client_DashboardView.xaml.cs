/*
 * Builds the dashboard page from its XAML, hides the navigation bar, and binds the page to a view
 * model resolved through DependencyService.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_DashboardView : ContentPage
    {
        public sStore_Client_DashboardViewModel VmsStore_Client_DashboardViewModel { get; set; }
        public sStore_Client_DashboardView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmsStore_Client_DashboardViewModel = DependencyService.Get<sStore_Client_DashboardViewModel>();
            // The XAML bindings created in InitializeComponent read their values from this view
            // model.
            BindingContext = VmsStore_Client_DashboardViewModel;
        }
    }
}
