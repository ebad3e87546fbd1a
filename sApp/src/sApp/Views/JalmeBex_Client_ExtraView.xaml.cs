/*
 * Builds a full-screen page whose XAML binds to a view model obtained from DependencyService,
 * hiding the navigation bar before the XAML loads.
 */
using sApp.ViewModels;
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_ExtraView : ContentPage
    {
        public JalmeBex_Client_ExtraViewModel VmJalmeBex_Client_ExtraViewModel { get; set; }
        public JalmeBex_Client_ExtraView()
        {
            // DependencyService.Get returns a shared global instance by default, so every page
            // created this way binds to the same view model.
            VmJalmeBex_Client_ExtraViewModel = DependencyService.Get<JalmeBex_Client_ExtraViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set after InitializeComponent, so bindings in the loaded XAML resolve against this
            // view model.
            BindingContext = VmJalmeBex_Client_ExtraViewModel;
        }
    }
}
