/*
 * A Xamarin.Forms page that hides its navigation bar and binds its XAML to one shared
 * customer-kind view model taken from DependencyService.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_CustomerKindEditView : ContentPage
    {
        public JalmeBex_CustomerKindViewModel VmJalmeBex_CustomerKindViewModel { get; set; }
        public JalmeBex_CustomerKindEditView()
        {
            // GlobalInstance hands every page the same view model, so its state outlives this
            // page.
            VmJalmeBex_CustomerKindViewModel = DependencyService.Get<JalmeBex_CustomerKindViewModel>(DependencyFetchTarget.GlobalInstance);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_CustomerKindViewModel;

        }
    }
}
