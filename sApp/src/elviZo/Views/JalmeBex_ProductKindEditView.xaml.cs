/*
 * Builds a Xamarin.Forms page without a navigation bar whose XAML bindings resolve against a view
 * model fetched from DependencyService.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductKindEditView : ContentPage
    {
        public JalmeBex_ProductKindViewModel VmJalmeBex_ProductKindViewModel { get; set; }
        public JalmeBex_ProductKindEditView()
        {
            VmJalmeBex_ProductKindViewModel = DependencyService.Get<JalmeBex_ProductKindViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set after InitializeComponent, so the XAML's bindings resolve against this view
            // model.
            BindingContext = VmJalmeBex_ProductKindViewModel;
        }
    }
}
