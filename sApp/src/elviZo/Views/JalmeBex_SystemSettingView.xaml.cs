/*
 * Builds a Xamarin.Forms page with no navigation bar whose XAML binds to a user view model taken
 * from DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_SystemSettingView : ContentPage
    {
        public JalmeBex_UserViewModel VmJalmeBex_UserViewModel { get; set; }
        
        public JalmeBex_SystemSettingView()
        {
            VmJalmeBex_UserViewModel = DependencyService.Get<JalmeBex_UserViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model.
            this.BindingContext = VmJalmeBex_UserViewModel;
        }
    }
}
