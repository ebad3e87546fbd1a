/*
 * Code-behind for the product-part edit page: it hides the navigation bar and binds the page to
 * the view model taken from DependencyService.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductPartEditView : ContentPage
    {
        public JalmeBex_ProductPartViewModel VmJalmeBex_ProductPartViewModel { get; set; }

        public JalmeBex_ProductPartEditView()
        {
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();

            // This only has an effect while the page is hosted inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmJalmeBex_ProductPartViewModel;
        }
    }
}
