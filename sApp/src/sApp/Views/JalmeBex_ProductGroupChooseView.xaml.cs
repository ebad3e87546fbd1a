/*
 * Shows a popup page for choosing a product group, with its bindings fed by a view model fetched
 * from Xamarin.Forms' DependencyService rather than created here.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using sApp.Favorite;
using Rg.Plugins.Popup.Pages;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.Data;
using static Xamarin.Forms.VisualStateManager;
using Xamarin.Essentials;
using Syncfusion.XForms.TabView;
using sApp.Models;
using sApp.Views;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ProductGroupChooseView : PopupPage
	{
        public JalmeBex_ProductGroupViewModel VmJalmeBex_ProductGroupViewModel { get; set; }
        public JalmeBex_ProductGroupChooseView ()
		{
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();
            // DependencyService.Get returns the global instance by default, so this popup shares
            // its view model state with any other code that resolves the same type.
            VmJalmeBex_ProductGroupViewModel = Xamarin.Forms.DependencyService.Get<JalmeBex_ProductGroupViewModel>();
            // The XAML bindings only resolve against the view model once it becomes the
            // BindingContext here.
            BindingContext = VmJalmeBex_ProductGroupViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }

    }
}
