/*
 * Builds a page with its navigation bar hidden, fetches its view model from DependencyService and
 * binds its XAML controls to that model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ExtraFlatSaleView : ContentPage
	{
		public sApp.ViewModels.JalmeBex_ExtraViewModel VmJalmeBex_ExtraViewModel { get; set; }

		
		//Constructors
		public JalmeBex_ExtraFlatSaleView ()
		{
			// DependencyService.Get returns a shared global instance by default, so other pages
			// asking for this type may get the same model.
			VmJalmeBex_ExtraViewModel = DependencyService.Get<sApp.ViewModels.JalmeBex_ExtraViewModel> ();
			NavigationPage.SetHasNavigationBar (this, false);
			InitializeComponent ();
			this.BindingContext = VmJalmeBex_ExtraViewModel;
		}
	}
}
