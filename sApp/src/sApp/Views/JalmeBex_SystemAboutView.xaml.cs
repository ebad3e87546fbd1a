/*
 * Popup page that hides the navigation bar, resolves its view model from DependencyService and
 * makes it the binding context. The second constructor also records a caller string on that view
 * model before binding.
 */
using Corcav.Behaviors;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;

using sApp.ViewModels;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_SystemAboutView : PopupPage
    {
        public JalmeBex_SystemAboutViewModel VmJalmeBex_SystemAboutViewModel { get; set; }

        public JalmeBex_SystemAboutView()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_SystemAboutViewModel = DependencyService.Get<JalmeBex_SystemAboutViewModel>();
            this.BindingContext = VmJalmeBex_SystemAboutViewModel;
        }
        public JalmeBex_SystemAboutView(string _callFrom)
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_SystemAboutViewModel = DependencyService.Get<JalmeBex_SystemAboutViewModel>();
            // CallFrom is set before binding, so bindings see it from their first evaluation.
            // DependencyService.Get returns one shared instance by default, so the value carries
            // over to pages made with the parameterless constructor, which never resets it.
            VmJalmeBex_SystemAboutViewModel.CallFrom = _callFrom;
            this.BindingContext = VmJalmeBex_SystemAboutViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
        }
    }
}
