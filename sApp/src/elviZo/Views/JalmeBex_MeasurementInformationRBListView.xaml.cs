/*
 * Code-behind for a page that hides the navigation bar and binds its XAML to the product-part view
 * model from DependencyService, which by default hands out one global instance shared with the
 * edit page.
 */
using elviZo.ViewModels;
using Corcav.Behaviors;
using Xamarin.Forms;
using elviZo.Models;
using Syncfusion.DataSource.Extensions;
using Syncfusion.DataSource;
using elviZo.Views;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_MeasurementInformationRBListView : ContentPage
    {

        public JalmeBex_ProductPartViewModel VmJalmeBex_ProductPartViewModel { get; set; }

        public JalmeBex_MeasurementInformationRBListView()
        {
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // Set after InitializeComponent, so bindings declared in the XAML resolve against this
            // view model.
            BindingContext = VmJalmeBex_ProductPartViewModel;           
        }
    }
}
