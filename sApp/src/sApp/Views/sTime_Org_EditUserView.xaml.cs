/*
 * Code-behind for a page without a navigation bar that binds its XAML to the account view model
 * fetched from DependencyService.
 */
using sApp.ViewModels;


using Xamarin.Forms;

namespace sApp.Views
{
    public partial class sTime_Org_EditUserView : ContentPage
    {
        public sTime_Org_AccountViewModel VmsTime_Org_AccountViewModel { get; set; }

        public sTime_Org_EditUserView()
        {
            // DependencyService.Get defaults to a global instance, so other pages fetching this
            // type share its state.
            VmsTime_Org_AccountViewModel = DependencyService.Get<sTime_Org_AccountViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmsTime_Org_AccountViewModel;
        }
    }
}
