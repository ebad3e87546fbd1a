/*
 * Content page that hides its navigation bar, builds its XAML layout, then resolves an
 * sStore_TableViewModel through DependencyService and uses it as the page's binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Models;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Corcav.Behaviors;
using Syncfusion.XForms.BadgeView;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_ServiceTableView: ContentPage
    {

        public sStore_TableViewModel VmsStore_TableViewModel { get; set; }


        public sStore_ServiceTableView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns a shared global instance by default, so other pages
            // resolving this type see the same state.
            VmsStore_TableViewModel = DependencyService.Get<sStore_TableViewModel>();
            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            BindingContext = VmsStore_TableViewModel;


        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
        }
    }


}
