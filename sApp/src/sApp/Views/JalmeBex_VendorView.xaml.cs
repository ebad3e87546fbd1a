/*
 * Builds a page whose XAML binds to a view model taken from the DependencyService, with the
 * navigation bar hidden.
 */
using Syncfusion.SfDataGrid.XForms;
using System.Linq;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_VendorView : ContentPage
    {
        public JalmeBex_VendorView()
        {
            // The page binds to whatever instance the DependencyService returns rather than
            // constructing its own.
            VmJalmeBex_VendorViewModel = DependencyService.Get<ViewModels.JalmeBex_VendorViewModel>();

            // This attached property only takes effect when the page is hosted in a
            // NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Set after InitializeComponent so the page's bindings resolve against the view model.
            BindingContext = VmJalmeBex_VendorViewModel;
        }
    }
}
