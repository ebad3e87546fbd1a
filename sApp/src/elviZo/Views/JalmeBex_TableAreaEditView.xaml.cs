/*
 * Builds a Xamarin.Forms edit page that takes its view model from DependencyService, hides the
 * navigation bar, loads its XAML layout and binds that layout to the view model.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TableAreaEditView : ContentPage
    {
        public JalmeBex_TableAreaViewModel VmJalmeBex_TableAreaViewModel { get; set; }
        public JalmeBex_TableAreaEditView()
        {
            // DependencyService.Get returns a global instance by default, so each of these pages
            // shares one view model and its state.
            VmJalmeBex_TableAreaViewModel = DependencyService.Get<JalmeBex_TableAreaViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = VmJalmeBex_TableAreaViewModel;
        }
    }
}
