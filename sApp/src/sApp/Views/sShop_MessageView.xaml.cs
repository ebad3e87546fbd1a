/*
 * A message page with no navigation bar, bound to the sShop_All_MessageViewModel from
 * DependencyService.Get. By default, Get hands out one shared instance, so the page shows that
 * shared state.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_MessageView : ContentPage
    {
        public sShop_All_MessageViewModel VmsShop_MessageViewModel { get; set; }

        public sShop_MessageView()
        {
            VmsShop_MessageViewModel = DependencyService.Get<sShop_All_MessageViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsShop_MessageViewModel;
        }
    }
}
