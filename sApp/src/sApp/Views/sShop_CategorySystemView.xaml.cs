/*
 * Builds a compiled-XAML page that hides its navigation bar and binds its controls to a new
 * category view model.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_CategorySystemView : ContentPage
    {
        public sShop_CategorySystemView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Each page instance creates its own view model rather than sharing one.
            BindingContext = new sShop_Shop_CategoreSystemViewModel();
        }
    }
}
