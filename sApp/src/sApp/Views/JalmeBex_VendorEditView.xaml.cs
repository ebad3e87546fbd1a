/*
 * Page that hides its navigation bar, builds its XAML layout and binds it to a view model obtained
 * from DependencyService.
 */
using Xamarin.Forms;
using sApp.ViewModels;
using sApp.CustomRenderer;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_VendorEditView : ContentPage
    {
        public JalmeBex_VendorViewModel VmJalmeBex_VendorViewModel { get; set; }

        public JalmeBex_VendorEditView()
        {
            VmJalmeBex_VendorViewModel = DependencyService.Get<JalmeBex_VendorViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set after InitializeComponent, so the bindings declared in XAML resolve against the
            // shared view model.
            BindingContext = VmJalmeBex_VendorViewModel;
        }
    }
}
