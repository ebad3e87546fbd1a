/*
 * Builds the client dashboard page by fetching its view model from DependencyService, hiding the
 * navigation bar, loading the XAML, setting the title, then binding to the view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using XLabs.Forms.Controls;
using XLabs.Forms.Behaviors;

using sApp.ViewModels;
using sApp.Models;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_DashboardView : ContentPage
    {
        public JalmeBex_Client_DashboardViewModel VmJalmeBex_Client_DashboardViewModel { get; set; }

        public JalmeBex_Client_DashboardView()
        {
            // If no implementation is registered, Get returns null and setting PageTitle below
            // throws.
            VmJalmeBex_Client_DashboardViewModel = DependencyService.Get<JalmeBex_Client_DashboardViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            VmJalmeBex_Client_DashboardViewModel.PageTitle = "Dashboard";

            // Assigned last, so bindings first read a title already set.
            this.BindingContext = VmJalmeBex_Client_DashboardViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            // The cast throws if the tapped view's BindingContext is not an JalmeBex_T_Product.
            var pro = (JalmeBex_T_Product)((GesturesContentView)sender).BindingContext;
        }
    }
}
