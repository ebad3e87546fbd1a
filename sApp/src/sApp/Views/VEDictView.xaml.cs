/*
 * A page that hides its navigation bar, loads its XAML layout, and binds that layout to a view
 * model obtained from DependencyService.
 */
using sApp.ViewModels;
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class VEDictView : ContentPage
    {
        public VEDictViewModel VmVEDictViewModel { get; set; }
        public VEDictView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmVEDictViewModel = DependencyService.Get<VEDictViewModel>();
            // The XAML bindings resolve against this view model.
            BindingContext = VmVEDictViewModel;
        }
    }
}
