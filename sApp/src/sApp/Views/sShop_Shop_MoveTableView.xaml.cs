/*
 * Shows a Xamarin.Forms page without a navigation bar, bound to a view model obtained from
 * DependencyService; the second constructor also writes a page title and command string into that
 * view model before binding.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_Shop_MoveTableView : ContentPage
    {
        public sShop_All_TableViewModel VmsShop_All_TableViewModel { get; set; }

        public sShop_Shop_MoveTableView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmsShop_All_TableViewModel = DependencyService.Get<sShop_All_TableViewModel>();
            BindingContext = VmsShop_All_TableViewModel;
        }

        public sShop_Shop_MoveTableView(string pageTitle, string command)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmsShop_All_TableViewModel = DependencyService.Get<sShop_All_TableViewModel>();
            // DependencyService.Get returns a globally shared instance by default, so these values
            // stay set for any other page using this view model.
            VmsShop_All_TableViewModel.PageTitle = pageTitle;
            VmsShop_All_TableViewModel.Command = command;
            BindingContext = VmsShop_All_TableViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }
    }
}
