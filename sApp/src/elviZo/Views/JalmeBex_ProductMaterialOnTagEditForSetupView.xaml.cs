/*
 * A popup page that hides the navigation bar, builds its compiled XAML and binds to the product
 * material view model fetched from DependencyService. The three constructors differ only in
 * whether they also set CallFrom and PageTitle on that view model before binding. With the default
 * global fetch, those values stay on the shared instance after the page closes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using XLabs.Forms.Behaviors;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductMaterialOnTagEditForSetupView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ViewModels.JalmeBex_ProductMaterialViewModel VmJalmeBex_ProductMaterialViewModel { get; set; }
        public JalmeBex_ProductMaterialOnTagEditForSetupView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<ViewModels.JalmeBex_ProductMaterialViewModel>();
            // Assigned last, so the XAML bindings read a fully set view model on first evaluation.
            BindingContext = VmJalmeBex_ProductMaterialViewModel;
        }

        public JalmeBex_ProductMaterialOnTagEditForSetupView(string _callfrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<ViewModels.JalmeBex_ProductMaterialViewModel>();
            // Set before BindingContext so bindings depending on CallFrom see the caller's value
            // immediately.
            VmJalmeBex_ProductMaterialViewModel.CallFrom = _callfrom;
            BindingContext = VmJalmeBex_ProductMaterialViewModel;
        }

        public JalmeBex_ProductMaterialOnTagEditForSetupView(string _callfrom, string _title)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<ViewModels.JalmeBex_ProductMaterialViewModel>();
            VmJalmeBex_ProductMaterialViewModel.CallFrom = _callfrom;
            VmJalmeBex_ProductMaterialViewModel.PageTitle = _title;
            BindingContext = VmJalmeBex_ProductMaterialViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }
    }
}
