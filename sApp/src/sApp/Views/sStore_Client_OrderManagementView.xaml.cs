/*
 * Builds a Xamarin.Forms page with its navigation bar hidden, loads its XAML layout and binds it
 * to a new order-management view model.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_OrderManagementView : ContentPage
    {
        public sStore_Client_OrderManagementView()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // Each page instance creates its own view model, so separate instances of this page
            // share no view-model state.
            BindingContext = new sStore_Client_OrderManagementViewModel();
        }
    }
}
