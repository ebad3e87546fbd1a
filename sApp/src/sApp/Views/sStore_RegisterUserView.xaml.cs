/*
 * Shows a Xamarin.Forms page whose XAML binds to a view model taken from DependencyService, with
 * that view model's page title set from the constructor argument and the navigation bar hidden.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_RegisterUserView : ContentPage
    {
        public sStore_UserViewModel VmsStore_UserViewModel { get; set; }
        public sStore_RegisterUserView(string title)
        {
            // Get defaults to a global instance, so every page fetching this type shares one view
            // model and its PageTitle.
            VmsStore_UserViewModel = DependencyService.Get<sStore_UserViewModel>();
            VmsStore_UserViewModel.PageTitle = title;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsStore_UserViewModel;
        }
    }
}
