/*
 * Page for editing a store product, which fetches its view model from the Xamarin.Forms
 * DependencyService, hides the navigation bar and binds its XAML to that view model.
 */
using sApp.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_ProductEditView : ContentPage
    {

        public sStore_ProductViewModel VmsStore_ProductViewModel { get; set; }

        public sStore_ProductEditView()
        {
            VmsStore_ProductViewModel = DependencyService.Get<sStore_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

           // Assigned after InitializeComponent, so the bindings declared in the XAML resolve
           // against the view model fetched in the constructor.
           BindingContext = VmsStore_ProductViewModel;
        }
    }
}
