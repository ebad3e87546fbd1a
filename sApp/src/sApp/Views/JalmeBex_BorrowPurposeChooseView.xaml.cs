/*
 * Popup page with no navigation bar that shows the borrow-purpose choice. It binds to a view model
 * fetched from Xamarin.Forms DependencyService. The string constructor writes the caller marker
 * into that view model's CallFrom before binding, so the bindings see it when they first attach.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_BorrowPurposeChooseView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public JalmeBex_BorrowPurposeViewModel VmJalmeBex_BorrowPurposeViewModel { get; set; }
        public JalmeBex_BorrowPurposeChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_BorrowPurposeViewModel = DependencyService.Get<JalmeBex_BorrowPurposeViewModel>();
            BindingContext = VmJalmeBex_BorrowPurposeViewModel;
        }
        public JalmeBex_BorrowPurposeChooseView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_BorrowPurposeViewModel = DependencyService.Get<JalmeBex_BorrowPurposeViewModel>();
            // DependencyService.Get returns a global instance by default, so this CallFrom value
            // stays on the shared view model, even for later pages built with the parameterless
            // constructor.
            VmJalmeBex_BorrowPurposeViewModel.CallFrom = _callfrom;
            BindingContext = VmJalmeBex_BorrowPurposeViewModel;
        }
        #region Event
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
        }
        #endregion
    }
}
