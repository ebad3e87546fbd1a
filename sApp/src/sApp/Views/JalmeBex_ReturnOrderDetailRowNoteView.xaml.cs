/*
 * Shows a popup page with no navigation bar and binds its XAML to the return order view model
 * taken from the dependency service, with both constructors doing the same setup.
 */
using Rg.Plugins.Popup.Pages;
using XLabs.Forms.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReturnOrderDetailRowNoteView : PopupPage
    {
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }
        string callFrom = string.Empty;
        public JalmeBex_ReturnOrderDetailRowNoteView()
        {
            // Takes effect only if the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // By default DependencyService.Get returns one shared instance, so edits in this popup
            // reach any other page bound to the same view model.
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            this.BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }

        public JalmeBex_ReturnOrderDetailRowNoteView(string _callFrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            this.BindingContext = VmJalmeBex_ReturnOrderViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
            
        }
    }
}
