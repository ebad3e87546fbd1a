/*
 * Sets up a product edit page with no navigation bar, whose XAML bindings read from a view model
 * fetched from the dependency service.
 */
namespace sApp.Views
{
    using Syncfusion.SfBadgeView.XForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_ProductEditView : ContentPage
    {
        public sShop_All_ProductViewModel VmssShop_ProductViewModel { get; set; }

        public sShop_ProductEditView()
        {
            // GlobalInstance returns one shared view model, so this page sees the same product
            // state as other pages that fetch it.
            VmssShop_ProductViewModel =
                DependencyService.Get<sShop_All_ProductViewModel>(DependencyFetchTarget.GlobalInstance);

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmssShop_ProductViewModel;
        }
    }
}
