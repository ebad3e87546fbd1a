/*
 * A Xamarin.Forms page that resolves its view model through DependencyService, hides the
 * navigation bar, loads its compiled XAML and then binds to that view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using sApp.ViewModels;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_ExtraFlatView : ContentPage
    {
        public JalmeBex_Client_ExtraViewModel VmJalmeBex_Client_ExtraViewModel { get; set; }
        public JalmeBex_Client_ExtraFlatView()
        {
            // The view model is resolved before InitializeComponent, so the property is already
            // set while the XAML loads.
            this.VmJalmeBex_Client_ExtraViewModel = Xamarin.Forms.DependencyService.Get<JalmeBex_Client_ExtraViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // XAML bindings resolve against this object once it is assigned here, after the XAML
            // is built.
            BindingContext = VmJalmeBex_Client_ExtraViewModel;
        }
    }
}
