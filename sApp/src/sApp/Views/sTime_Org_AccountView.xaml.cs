/*
 * Builds a Xamarin.Forms page that fetches its view model from DependencyService, hides the
 * navigation bar, loads the XAML, then binds the page to that view model.
 */
using Xamarin.Forms;
using sApp.ViewModels;

namespace sApp.Views
{
    public partial class sTime_Org_AccountView : ContentPage
    {
        public sTime_Org_AccountViewModel VmssTime_Org_AccountViewModel
        {
            get;
            set;
        }
        public sTime_Org_AccountView()
        {
            VmssTime_Org_AccountViewModel = DependencyService.Get<sTime_Org_AccountViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // The binding context is assigned after InitializeComponent, so the XAML bindings
            // resolve against the view model fetched in the constructor.
            BindingContext = VmssTime_Org_AccountViewModel;
        }
    }
}
