/*
 * Builds a page with no navigation bar that loads its compiled XAML and binds to an order
 * management view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Extensions;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_OrderManagementView : ContentPage
    {
        
        public JalmeBex_Client_OrderManagementView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Each page instance gets its own new view model.
            BindingContext = new ViewModels.JalmeBex_Client_OrderManagementViewModel();
        }
    }
}
