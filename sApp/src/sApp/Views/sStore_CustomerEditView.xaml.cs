/*
 * Page that hides its navigation bar and binds its compiled XAML to a customer view model fetched
 * from the Xamarin.Forms DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_CustomerEditView : ContentPage
    {
        public sStore_CustomerViewModel VmsStore_CustomerViewModel { get; set; }

        public sStore_CustomerEditView()
        {
            VmsStore_CustomerViewModel = DependencyService.Get<sStore_CustomerViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // Assigned after InitializeComponent, so the XAML-created controls exist when their
            // bindings first resolve against this view model.
            BindingContext = VmsStore_CustomerViewModel;
        }
    }
}
