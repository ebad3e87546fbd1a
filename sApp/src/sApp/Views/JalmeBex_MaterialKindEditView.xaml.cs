/*
 * Code-behind for a page that hides its navigation bar, builds its compiled XAML and binds it to a
 * view model taken from the Xamarin.Forms DependencyService.
 */
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MaterialKindEditView : ContentPage
    {
        public JalmeBex_MaterialKindViewModel VmJalmeBex_MaterialKindViewModel { get; set; }

        public JalmeBex_MaterialKindEditView()
        {
            // Get defaults to the global instance, so every page built this way shares one view
            // model object.
            VmJalmeBex_MaterialKindViewModel = DependencyService.Get<JalmeBex_MaterialKindViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmJalmeBex_MaterialKindViewModel;
        }
    }
}
