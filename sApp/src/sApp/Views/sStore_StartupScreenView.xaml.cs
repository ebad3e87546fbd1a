/*
 * Shows the store startup page without a navigation bar, bound to a new startup view model.
 */
using sApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_StartupScreenView : ContentPage
    {
        public sStore_StartupScreenView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Each page instance creates its own view model, so no state carries over between
            // instances.
            BindingContext = new sStore_StartupViewModel();
        }
    }
}
