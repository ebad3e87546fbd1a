/*
 * Shows a registration page with no navigation bar, whose XAML bindings read from a user view
 * model taken from Xamarin's dependency service.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sHome_RegisterUserView : ContentPage
    {
        public sHome_UserViewModel VmsHome_UserViewModel
        {
            get;
            set;

        }
        public sHome_RegisterUserView()
        {
            // Get without a fetch target returns the global instance, so other pages resolving
            // this type share the same view model.
            VmsHome_UserViewModel = DependencyService.Get<sHome_UserViewModel>();
            
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsHome_UserViewModel;
        }
    }
}
