/*
 * Page that hides its navigation bar and binds its XAML to a view model obtained from
 * DependencyService.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_ServiceTableView : ContentPage
    {
        public sShop_All_TableViewModel VmsShop_TableViewModel { get; set; }
        public sShop_ServiceTableView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns the instance registered for this type, and the
            // bindings read from it once it is assigned as BindingContext on the next line.
            VmsShop_TableViewModel = DependencyService.Get<sShop_All_TableViewModel>();
            BindingContext = VmsShop_TableViewModel;
        }
        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
