/*
 * Shows a popup page with its navigation bar hidden, whose XAML bindings resolve against a
 * province view model fetched through Xamarin.Forms DependencyService.
 */
using Rg.Plugins.Popup.Pages;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProvinceChooseView : PopupPage
    {
        public JalmeBex_ProvinceViewModel VmJalmeBex_ProvinceViewModel { get; set; }
        public JalmeBex_ProvinceChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // By default DependencyService.Get returns one global instance, so this popup shares
            // view model state with other callers of Get.
            VmJalmeBex_ProvinceViewModel = DependencyService.Get<JalmeBex_ProvinceViewModel>();
            BindingContext = this.VmJalmeBex_ProvinceViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
           
        }
    }
}
