/*
 * Builds a page with its navigation bar hidden whose bindings resolve against a view model taken
 * from the Xamarin.Forms DependencyService; both constructors run the same steps.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_WorkTableView : ContentPage
    {
        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }

        public JalmeBex_WorkTableView()
        {
            // DependencyService.Get defaults to the global instance, so every page built this way
            // shares one view model and the state it holds.
            this.VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            this.InitializeComponent();
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }

        public JalmeBex_WorkTableView(string title)
        {
            this.VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            this.InitializeComponent();
            this.BindingContext = VmJalmeBex_ErrorFixViewModel;
        }
    }
}
