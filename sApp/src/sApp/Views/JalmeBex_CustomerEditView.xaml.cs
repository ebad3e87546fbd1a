/*
 * Builds a customer edit page that takes its view model from the DependencyService, hides the
 * navigation bar, loads the XAML and binds the page to that view model.
 */
using Syncfusion.ListView.XForms;
using sApp.CustomRenderer;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_CustomerEditView : ContentPage
	{
        #region ViewModel
        /// <summary>
        /// Replacing this later does not rebind the page, because the constructor sets
        /// BindingContext only once.
        /// </summary>
        public JalmeBex_CustomerViewModel VmJalmeBex_CustomerViewModel { get; set; }
        #endregion

        public JalmeBex_CustomerEditView()
	    {
	        VmJalmeBex_CustomerViewModel = DependencyService.Get<JalmeBex_CustomerViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // This runs after InitializeComponent, so the XAML's bindings resolve against this
            // view model.
            BindingContext = VmJalmeBex_CustomerViewModel;
	    }
    }
}
