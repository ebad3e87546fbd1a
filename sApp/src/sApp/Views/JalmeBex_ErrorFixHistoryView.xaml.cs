/*
 * Shows the history view of an error-fix record as a page with its navigation bar hidden, bound to
 * a view model obtained from DependencyService. Each constructor resolves the view model, builds
 * the XAML layout and then sets it as the binding context; the record-taking constructor first
 * places the given record in SelectedHistoryItem.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixHistoryView : ContentPage
    {
        public ViewModels.JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel
        {
            set; get;
        }
        
        public JalmeBex_ErrorFixHistoryView()
        {
            // DependencyService.Get returns a global instance by default, so this page shares one
            // view model with other callers.
            VmJalmeBex_ErrorFixViewModel = Xamarin.Forms.DependencyService.Get<ViewModels.JalmeBex_ErrorFixViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }
        public JalmeBex_ErrorFixHistoryView(string title)
        {
            VmJalmeBex_ErrorFixViewModel = Xamarin.Forms.DependencyService.Get<ViewModels.JalmeBex_ErrorFixViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }
        public JalmeBex_ErrorFixHistoryView(JalmeBex_T_ErrorFix _errorfix)
        {
            VmJalmeBex_ErrorFixViewModel = Xamarin.Forms.DependencyService.Get<ViewModels.JalmeBex_ErrorFixViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Assigned before BindingContext, so bindings see the chosen record when first
            // applied.
            VmJalmeBex_ErrorFixViewModel.SelectedHistoryItem = _errorfix;
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }
    }
}
