/*
 * Shows a popup page whose XAML bindings resolve against a material view model taken from the
 * Xamarin.Forms DependencyService.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using XLabs.Forms.Controls;
using XLabs.Forms.Behaviors;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductMaterialChooseView : PopupPage
    {
        public JalmeBex_ProductMaterialViewModel VmJalmeBex_ProductMaterialViewModel { get; set; }

        public JalmeBex_ProductMaterialChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns a global instance by default, so changes to this view
            // model can be seen by other code that resolves the same type.
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
            // Bindings created by InitializeComponent resolve against this context.
            BindingContext = VmJalmeBex_ProductMaterialViewModel;
           
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }
    }
}
