using Rg.Plugins.Popup.Pages;
using sApp.ViewModels;
using sApp.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_PromotionChooseView : PopupPage
    {
        public JalmeBex_CustomerKindViewModel VmJalmeBex_CustomerKindViewModel { get; set; }
        public JalmeBex_PromotionChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // Must run before the assignment below, or the XAML binding context would overwrite
            // it.
            InitializeComponent();
            VmJalmeBex_CustomerKindViewModel = DependencyService.Get<JalmeBex_CustomerKindViewModel>();
            // This keeps the JalmeBex_PromotionViewModel that the XAML sets as the binding
            // context, so LoadDataCommand, Items and ChoosePromotionCommand bind to it; the
            // resolved instance is used only when no binding context was set.
            BindingContext = BindingContext ?? VmJalmeBex_CustomerKindViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
