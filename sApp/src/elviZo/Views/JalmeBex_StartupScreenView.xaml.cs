/*
 * Startup page code-behind that hides the navigation bar, builds its XAML layout, and binds it to
 * a new startup view model.
 */
using Xamarin.Forms; using Xamarin.Forms.Xaml;
using elviZo.ViewModels;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_StartupScreenView : ContentPage
    {
        public JalmeBex_StartupScreenView()
        {
            // This only takes effect when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.BindingContext = new JalmeBex_StartupViewModel();
        }
    }
}
