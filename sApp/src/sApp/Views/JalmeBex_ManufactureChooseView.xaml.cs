/*
 * Shows a popup page that hides the navigation bar, builds its XAML and binds to the view model
 * fetched from Xamarin.Forms DependencyService; the overload taking a string also stores it in the
 * view model's CallFrom first.
 */
using Rg.Plugins.Popup.Pages;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ManufactureChooseView : PopupPage
    {
        /// <summary>
        /// Holds the same view model instance that is set as BindingContext.
        /// </summary>
        public JalmeBex_ManufactureViewModel VmJalmeBex_ManufactureViewModel { get; set; }
        public JalmeBex_ManufactureChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ManufactureViewModel = DependencyService.Get<JalmeBex_ManufactureViewModel>();
            BindingContext = VmJalmeBex_ManufactureViewModel;
        }
        public JalmeBex_ManufactureChooseView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ManufactureViewModel = DependencyService.Get<JalmeBex_ManufactureViewModel>();
            // CallFrom is set before BindingContext, so it is already in place when the bindings
            // are first evaluated.
            VmJalmeBex_ManufactureViewModel.CallFrom = _callfrom;
            BindingContext = VmJalmeBex_ManufactureViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }
    }
}
