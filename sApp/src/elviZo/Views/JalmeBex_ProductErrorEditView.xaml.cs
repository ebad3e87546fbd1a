/*
 * Builds a Xamarin.Forms page that takes its view model from the DependencyService, hides the
 * navigation bar, and binds the XAML-defined controls to that view model.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductErrorEditView : ContentPage
    {

        public JalmeBex_ProductErrorViewModel VmJalmeBex_ProductErrorViewModel { get; set; }

        public JalmeBex_ProductErrorEditView()
        {
            VmJalmeBex_ProductErrorViewModel = DependencyService.Get<JalmeBex_ProductErrorViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Assigned after InitializeComponent, so the controls built from XAML already exist
            // and their bindings resolve against this view model.
            BindingContext = VmJalmeBex_ProductErrorViewModel;
        }
    }
}
