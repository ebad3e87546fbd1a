/*
 * Shows a popup page without a navigation bar, whose XAML bindings read from a view model fetched
 * from the Xamarin.Forms DependencyService.
 */
using sApp.ViewModels;
using PopupPage = Rg.Plugins.Popup.Pages.PopupPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_UnitChooseView : PopupPage
    {
        public JalmeBex_UnitViewModel VmJalmeBex_UnitViewModel { get; set; }
        public JalmeBex_UnitChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns one global instance by default, so every opening of
            // this popup shares the same view model state.
            VmJalmeBex_UnitViewModel = DependencyService.Get<JalmeBex_UnitViewModel>();
            BindingContext = VmJalmeBex_UnitViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }
    }
}
