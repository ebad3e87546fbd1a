/*
 * Shows a popup page, with its navigation bar hidden, whose XAML bindings read from a department
 * view model obtained through Xamarin's DependencyService.
 */
using sApp.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_DepartmentChooseView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public JalmeBex_DepartmentViewModel VmJalmeBex_DepartmentViewModel { get; set; }
        public JalmeBex_DepartmentChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_DepartmentViewModel = DependencyService.Get<JalmeBex_DepartmentViewModel>();
            // Assigned after InitializeComponent and the DependencyService lookup, so the XAML
            // bindings resolve against the fetched view model instance.
            this.BindingContext = VmJalmeBex_DepartmentViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
        }
    }
}
