/*
 * Shop page code-behind that hides the navigation bar, loads the compiled XAML, then binds the
 * page to a fresh sShop_Shop_ExtraViewModel.
 */
namespace sApp.Views
{
    using global::Xamarin.Forms;
    using sApp.ViewModels;
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class sShop_Shop_ExtraView : ContentPage
    {
        public sShop_Shop_ExtraView()
        {
            // Attached property on this page only; it takes effect when the page is shown inside a
            // NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // dung cho shop
            BindingContext = new sShop_Shop_ExtraViewModel();
        }

    }
}
