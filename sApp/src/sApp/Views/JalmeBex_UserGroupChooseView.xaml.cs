/*
 * Popup page for choosing a user group; it hides the navigation bar, builds its XAML layout and
 * binds to a view model resolved through the DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Mvvm;

using sApp.Models;
using sApp.ViewModels;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using XLabs.Forms.Behaviors;
using Rg.Plugins.Popup.Extensions;

namespace sApp.Views
{
    /// <summary>
    /// Choose User Group
    /// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_UserGroupChooseView : PopupPage
	{
        #region [.Constructor + Property.]
        public JalmeBex_UserGroupViewModel VmJalmeBex_UserGroupViewModel { get; set; }
        public JalmeBex_UserGroupChooseView()
		{
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // With the default fetch target, DependencyService returns a shared global instance,
            // so view model state carries over between openings of this popup.
            VmJalmeBex_UserGroupViewModel = DependencyService.Get<JalmeBex_UserGroupViewModel>();
            BindingContext = VmJalmeBex_UserGroupViewModel;
        }
        #endregion
        #region [.Method.]
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }
        #endregion
    }
}
