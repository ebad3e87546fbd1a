/*
 * Code-behind for a page that hides its navigation bar and binds its XAML to a view model fetched
 * from the Xamarin.Forms DependencyService.
 */
using sApp.Favorite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ManufactureEditView : ContentPage
	{
        public JalmeBex_ManufactureViewModel VmJalmeBex_ManufactureViewModel { get; set; }
		public JalmeBex_ManufactureEditView ()
		{
            VmJalmeBex_ManufactureViewModel = DependencyService.Get<JalmeBex_ManufactureViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The context is set after InitializeComponent, so XAML bindings resolve against this
            // view model.
            this.BindingContext = VmJalmeBex_ManufactureViewModel;

        }
    }
}
