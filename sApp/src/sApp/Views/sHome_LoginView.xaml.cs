/*
 * Login page that hides the navigation bar and binds its XAML to a view model obtained from the
 * Xamarin.Forms DependencyService.
 */
using sApp.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sHome_LoginView 
    {
        public sHome_LoginViewModel VmsHome_LoginViewModel { get; set; }
        public sHome_LoginView()
		{
            VmsHome_LoginViewModel = DependencyService.Get<sHome_LoginViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);            
            InitializeComponent();
            // The binding context is set after InitializeComponent, once the XAML elements exist.
            BindingContext = VmsHome_LoginViewModel;
        }
               
	}
}
