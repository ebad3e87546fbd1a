/*
 * Popup page that hides the navigation bar, builds its XAML layout, then binds to the table view
 * model resolved from DependencyService, so its bindings read and write the same view model
 * instance other callers receive.
 */
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ActionChooseView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public JalmeBex_TableViewModel VmJalmeBex_TableViewModel { get; set; }
        public JalmeBex_ActionChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Get uses the global instance by default, so this popup shares state with any other
            // view that fetches this view model the same way.
            VmJalmeBex_TableViewModel = DependencyService.Get<JalmeBex_TableViewModel>();

            BindingContext = VmJalmeBex_TableViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }

    }
}
