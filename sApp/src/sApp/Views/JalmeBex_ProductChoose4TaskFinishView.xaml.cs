/*
 * Shows a popup page whose bindings all point at a product view model fetched from Xamarin's
 * DependencyService. Each constructor builds the XAML, resolves that view model, optionally stores
 * a caller tag and an error-fix record on it, and then binds. By default DependencyService.Get
 * returns one shared instance, so values set here stay visible to other users of it.
 */
using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;

using sApp.Favorite;
using sApp.ViewModels;
using sApp.Models;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ProductChoose4TaskFinishView : PopupPage
	{
        /// <summary>
        /// Set in every constructor and also used as the page's BindingContext.
        /// </summary>
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }

        public JalmeBex_ProductChoose4TaskFinishView()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            this.BindingContext = VmJalmeBex_ProductViewModel;
        }

        public JalmeBex_ProductChoose4TaskFinishView(string _callfrom )
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            // Set before BindingContext is assigned, so the first binding pass already reads the
            // caller value.
            VmJalmeBex_ProductViewModel.CallFrom = _callfrom;
            this.BindingContext = VmJalmeBex_ProductViewModel;
        }

        public JalmeBex_ProductChoose4TaskFinishView(string _callfrom, JalmeBex_T_ErrorFix _errorfix)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_ProductViewModel.CallFrom = _callfrom;
            // Stored on the shared instance alongside CallFrom, before binding.
            VmJalmeBex_ProductViewModel.ErrorFixItem = _errorfix;
            this.BindingContext = VmJalmeBex_ProductViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }
    }
}
