/*
 * Shows a page with no navigation bar, and binds it to a view model fetched from the Xamarin.Forms
 * dependency service.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_ExtraView : ContentPage
    {
        public sStore_Client_ExtraViewModel VmsStore_Client_ExtraViewModel { get; set; }
        public sStore_Client_ExtraView()
        {
            VmsStore_Client_ExtraViewModel = Xamarin.Forms.DependencyService.Get<sStore_Client_ExtraViewModel>();

            // This only matters when the page sits inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Set after InitializeComponent, so the XAML bindings resolve against this view model.
            this.BindingContext = VmsStore_Client_ExtraViewModel;
        }
    }
}
