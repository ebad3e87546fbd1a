/*
 * Sets up a Rg.Plugins popup page, with no navigation bar, whose bindings point at a view model
 * taken from DependencyService. The constructors differ only in which context values they write
 * onto that view model before binding: none, a caller tag, or a caller tag plus an error-fix
 * record.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using sApp.ViewModels;
using sApp.Models;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_StaffChooseView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public JalmeBex_StaffViewModel VmJalmeBex_StaffViewModel { get; set; }
        public JalmeBex_StaffChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns a shared global instance by default, so every page
            // built here binds to the same view model. The parameterless constructor therefore
            // keeps whatever CallFrom and ErrorFix an earlier page set.
            VmJalmeBex_StaffViewModel = DependencyService.Get<JalmeBex_StaffViewModel>();
            BindingContext = VmJalmeBex_StaffViewModel;
        }

        public JalmeBex_StaffChooseView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_StaffViewModel = DependencyService.Get<JalmeBex_StaffViewModel>();
            VmJalmeBex_StaffViewModel.CallFrom = _callfrom;
            BindingContext = VmJalmeBex_StaffViewModel;
        }

        public JalmeBex_StaffChooseView(string _callfrom, JalmeBex_T_ErrorFix _errorFix)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_StaffViewModel = DependencyService.Get<JalmeBex_StaffViewModel>();
            VmJalmeBex_StaffViewModel.CallFrom = _callfrom;
            // Both values are written before BindingContext is assigned, so the page's bindings
            // already see them when they first attach.
            VmJalmeBex_StaffViewModel.ErrorFix = _errorFix;
            BindingContext = VmJalmeBex_StaffViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }
    }
}
