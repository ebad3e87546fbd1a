/*
 * Shows a page with no navigation bar whose XAML bindings resolve against a view model taken from
 * DependencyService.
 */
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_DepartmentEditView : ContentPage
    {
        public sApp.ViewModels.JalmeBex_DepartmentViewModel VmJalmeBex_DepartmentViewModel { get; set; }
        public JalmeBex_DepartmentEditView()
        {
            // With no fetch target given, DependencyService returns one shared global instance, so
            // other pages that fetch it this way share the same state.
            VmJalmeBex_DepartmentViewModel = DependencyService.Get<ViewModels.JalmeBex_DepartmentViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Binds the page's XAML to the fetched view model.
            BindingContext = VmJalmeBex_DepartmentViewModel;
        }
    }
}
