/*
 * Code-behind for a XAML page that hides its navigation bar and binds its layout to a view model
 * obtained from the dependency service.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ExtraFlatTechnicalView : ContentPage
    {
        public JalmeBex_ExtraViewModel VmJalmeBex_ExtraViewModel { get; set; }
        public JalmeBex_ExtraFlatTechnicalView()
        {
            VmJalmeBex_ExtraViewModel = DependencyService.Get<JalmeBex_ExtraViewModel>();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set after InitializeComponent, so the bindings declared in XAML resolve against this
            // view model.
            BindingContext = VmJalmeBex_ExtraViewModel;
        }
    }
}
