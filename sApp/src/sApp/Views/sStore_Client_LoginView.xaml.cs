/*
 * A page with no navigation bar, bound to the sStore_Client_CustomerViewModel from
 * DependencyService. The view model is also exposed as a public property, so code holding the page
 * reaches the same instance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_LoginView : ContentPage
    {
        public sStore_Client_CustomerViewModel VmsStore_Client_CustomerViewModel { get; set; }
        public sStore_Client_LoginView()
        {
            VmsStore_Client_CustomerViewModel = DependencyService.Get<sStore_Client_CustomerViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmsStore_Client_CustomerViewModel;
        }
    }
}
