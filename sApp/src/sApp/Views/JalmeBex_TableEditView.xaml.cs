/*
 * Shows a page with its navigation bar hidden, and binds its XAML to a view model taken from
 * DependencyService.
 */
using sApp.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TableEditView : ContentPage
    {
        public sApp.ViewModels.JalmeBex_TableViewModel VmJalmeBex_TableViewModel { get; set; }

        public JalmeBex_TableEditView()
        {
            // By default Get returns one shared global instance, so every edit page shares this
            // view model's state.
            this.VmJalmeBex_TableViewModel = Xamarin.Forms.DependencyService.Get<sApp.ViewModels.JalmeBex_TableViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent ();
            
            this.BindingContext = VmJalmeBex_TableViewModel;
        }
    }
}
