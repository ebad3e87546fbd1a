/*
 * A popup page that hides the navigation bar, builds its XAML and binds to a view model taken from
 * DependencyService. The overloads also set CallFrom, and optionally SelectedItem, before binding,
 * so bindings read those values when first evaluated.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using sApp.Models;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixChooseView : PopupPage
    {
        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }

        public JalmeBex_ErrorFixChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns a global instance by default, so this page shares its
            // state with any other caller of the same view model.
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;            
        }

        public JalmeBex_ErrorFixChooseView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            // Other pages may share this instance, so this overwrites any CallFrom set before.
            VmJalmeBex_ErrorFixViewModel.CallFrom = _callfrom;
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        public JalmeBex_ErrorFixChooseView(string _callfrom, JalmeBex_T_ErrorFix _errorfix)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            VmJalmeBex_ErrorFixViewModel.CallFrom = _callfrom;
            // The given record becomes the selection before binding, so the first binding pass
            // shows it.
            VmJalmeBex_ErrorFixViewModel.SelectedItem = _errorfix;
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
