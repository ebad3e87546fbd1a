/*
 * Code-behind for a page with no navigation bar that gets its view model from the Xamarin.Forms
 * DependencyService and binds its XAML to it.
 */
using Corcav.Behaviors;
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using XLabs;
using sApp.ViewModels;
using XLabs.Forms.Controls;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MaintainPhaseEditView : ContentPage
    {
        public JalmeBex_MaintainPhaseViewModel VmJalmeBex_MaintainPhaseViewModel { get; set; }
        public JalmeBex_MaintainPhaseEditView()
        {
            VmJalmeBex_MaintainPhaseViewModel = DependencyService.Get<JalmeBex_MaintainPhaseViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Assigned after InitializeComponent, so the XAML bindings resolve against the fetched
            // view model.
            BindingContext = VmJalmeBex_MaintainPhaseViewModel;
        }
    }
}
