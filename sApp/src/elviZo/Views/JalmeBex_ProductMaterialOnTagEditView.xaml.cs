/*
 * Shows a popup page whose bindings read from a view model fetched through DependencyService. Each
 * constructor hides the navigation bar and builds the XAML layout. The two overloads also write
 * the caller's CallFrom value, and optionally a PageTitle, onto that view model before making it
 * the page's BindingContext.
 */
using Rg.Plugins.Popup.Pages;
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductMaterialOnTagEditView : PopupPage
    {
        /// <summary>
        /// The same instance the constructors assign as BindingContext, so code holding the page
        /// can reach the bound state.
        /// </summary>
        public JalmeBex_ProductMaterialViewModel VmJalmeBex_ProductMaterialViewModel { get; set; }
        public JalmeBex_ProductMaterialOnTagEditView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
            this.BindingContext = VmJalmeBex_ProductMaterialViewModel;
        }

        public JalmeBex_ProductMaterialOnTagEditView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
            // DependencyService.Get returns a shared instance by default, so this value stays on
            // the view model for other pages that fetch it.
            VmJalmeBex_ProductMaterialViewModel.CallFrom = _callfrom;
            this.BindingContext = VmJalmeBex_ProductMaterialViewModel;
        }
        public JalmeBex_ProductMaterialOnTagEditView(string _callfrom, string _title)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
            VmJalmeBex_ProductMaterialViewModel.CallFrom = _callfrom;
            // Like CallFrom, this writes to the shared instance.
            VmJalmeBex_ProductMaterialViewModel.PageTitle = _title;
            this.BindingContext = VmJalmeBex_ProductMaterialViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
