/*
 * Shows a page without a navigation bar whose XAML bindings resolve against a dashboard view model
 * fetched from DependencyService.
 */
using Xamarin.Forms;
using sApp.ViewModels;
using Xamarin.Forms.Xaml;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_ChartView : ContentPage
    {
      
        public JalmeBex_Client_DashboardViewModel VmJalmeBex_Client_DashboardViewModel { get; set; }
        public JalmeBex_Client_ChartView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // By default DependencyService.Get returns one global instance per type, so this page
            // shares its view model with any other code that fetches it.
            VmJalmeBex_Client_DashboardViewModel = DependencyService.Get<JalmeBex_Client_DashboardViewModel>();
            BindingContext = VmJalmeBex_Client_DashboardViewModel;
        }
    }
}
