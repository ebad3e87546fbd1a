/*
 * Popup page whose constructor hides the navigation bar, builds the XAML content, then binds it to
 * a view model obtained from Xamarin.Forms' DependencyService.
 */
using sApp.ViewModels;
using XLabs.Forms.Behaviors;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid.XForms;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MaintainPhaseChooseView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public JalmeBex_MaintainPhaseViewModel VmJalmeBex_MaintainPhaseViewModel { get; set; }

        public JalmeBex_MaintainPhaseChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_MaintainPhaseViewModel = DependencyService.Get<JalmeBex_MaintainPhaseViewModel>();
            // Assigned after InitializeComponent, so the bindings declared in the XAML resolve
            // against this view model once the context is set.
            BindingContext = VmJalmeBex_MaintainPhaseViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }
    }
}
