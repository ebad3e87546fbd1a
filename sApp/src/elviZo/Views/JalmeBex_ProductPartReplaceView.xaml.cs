/*
 * A popup page that hides its navigation bar, builds its XAML, then binds to a view model fetched
 * from Xamarin.Forms DependencyService.
 */
using Rg.Plugins.Popup.Pages;
using elviZo.Models;
using elviZo.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductPartReplaceView : PopupPage
    {
        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }
        public JalmeBex_ProductPartReplaceView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // By default DependencyService.Get returns one global instance, so this popup shares
            // view-model state with any other code fetching that type.
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            BindingContext = VmJalmeBex_ErrorFixViewModel;
        }


        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }
    }
}
