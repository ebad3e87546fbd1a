/*
 * Popup page with no navigation bar whose XAML bindings read from a view model fetched through
 * DependencyService and kept in a public property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
namespace sApp.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TableAreaChooseView : PopupPage
    {

        public ViewModels.JalmeBex_TableAreaViewModel VmJalmeBex_TableAreaViewModel { get; set; }
        public JalmeBex_TableAreaChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // DependencyService.Get returns a global shared instance by default, so other callers
            // fetching this type see the same state.
            VmJalmeBex_TableAreaViewModel = DependencyService.Get<ViewModels.JalmeBex_TableAreaViewModel>();
            BindingContext = VmJalmeBex_TableAreaViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }
    }
}
