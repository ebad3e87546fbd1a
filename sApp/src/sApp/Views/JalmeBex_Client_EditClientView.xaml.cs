/*
 * A page that fetches its view model from Xamarin's DependencyService, puts the given title on it,
 * hides the navigation bar and binds to it.
 */
using sApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_Client_EditClientView : ContentPage
	{
		public elviZo.ViewModels.JalmeBex_Client_CustomerViewModel VmJalmeBex_Client_ClientViewModel { get; set; }

		public JalmeBex_Client_EditClientView(string title)
		{
			VmJalmeBex_Client_ClientViewModel = DependencyService.Get<elviZo.ViewModels.JalmeBex_Client_CustomerViewModel>();
			VmJalmeBex_Client_ClientViewModel.PageTitle = title;
			NavigationPage.SetHasNavigationBar(this, false);

			InitializeComponent();
			// This runs after InitializeComponent, so the controls built from XAML bind to a view
			// model whose title is already set.
			this.BindingContext = VmJalmeBex_Client_ClientViewModel;
		}
	}
}
