/*
 * Builds a page with no navigation bar whose XAML binds to a staff view model fetched from the
 * Xamarin.Forms DependencyService.
 */
using sApp.Favorite;
using sApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_StaffEditView : ContentPage
    {
        public JalmeBex_StaffViewModel VmJalmeBex_StaffViewModel { get; set; }
        public JalmeBex_StaffEditView()
        {
            // By default Get returns one global instance, so every page shares the same view model
            // state.
            VmJalmeBex_StaffViewModel = DependencyService.Get<JalmeBex_StaffViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_StaffViewModel;        
        }
    }
}
