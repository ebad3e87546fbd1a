/*
 * Xamarin.Forms page that takes the warehouse view model from DependencyService, hides the
 * navigation bar, builds its XAML and then binds that view model.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_WarehouseEditView : ContentPage
    {
        public JalmeBex_WarehouseViewModel VmJalmeBex_WarehouseViewModel { get; set; }

        public JalmeBex_WarehouseEditView()
        {
            VmJalmeBex_WarehouseViewModel = DependencyService.Get<JalmeBex_WarehouseViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Child elements built by InitializeComponent inherit this binding context.
            BindingContext = VmJalmeBex_WarehouseViewModel;
        }
    }
}
