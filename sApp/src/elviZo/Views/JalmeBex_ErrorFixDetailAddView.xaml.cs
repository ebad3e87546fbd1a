/*
 * Popup page that hides its navigation bar and binds its XAML to a view model fetched from
 * DependencyService.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using elviZo.Models;
using elviZo.ViewModels;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ErrorFixDetailAddView : PopupPage //PopupPage
    {
        
        public JalmeBex_ErrorFixDetailAddView ()
		{            
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            
            // DependencyService.Get returns one shared instance by default, so other code fetching
            // this type sees the same state.
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            BindingContext = VmJalmeBex_ErrorFixViewModel;
        }  

        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }

        /// <summary>
        /// Holds the object assigned to BindingContext; assigning a new value later does not rebind
        /// the page.
        /// </summary>
        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }
    }

}
