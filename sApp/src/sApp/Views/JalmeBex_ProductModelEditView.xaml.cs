/*
 * Xamarin.Forms page without a navigation bar whose XAML bindings resolve against a view model
 * obtained from the DependencyService.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductModelEditView : ContentPage
    {
        public JalmeBex_ProductModelViewModel VmJalmeBex_ProductModelViewModel { get; set; }
        public JalmeBex_ProductModelEditView()
        {
            // Fetched before InitializeComponent so the property is already set when the XAML
            // loads.
            VmJalmeBex_ProductModelViewModel = DependencyService.Get<JalmeBex_ProductModelViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Set last, once the XAML elements exist, so their bindings attach to this view model.
            BindingContext = VmJalmeBex_ProductModelViewModel;
        }
    }
}
