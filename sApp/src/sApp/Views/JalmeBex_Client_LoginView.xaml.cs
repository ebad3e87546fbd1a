/*
 * Login page with its navigation bar hidden, whose XAML binds to a customer view model fetched
 * from the Xamarin.Forms DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using sApp.ViewModels;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_Client_LoginView : ContentPage
	{
		public JalmeBex_Client_CustomerViewModel VmJalmeBex_Client_CustomerViewModel { get; set; }
		public JalmeBex_Client_LoginView()
		{
			// DependencyService.Get returns a global instance by default, so each page fetching
			// this type shares one view model.
			VmJalmeBex_Client_CustomerViewModel = DependencyService.Get<JalmeBex_Client_CustomerViewModel>();
			
			NavigationPage.SetHasNavigationBar(this,false);
			InitializeComponent();

			BindingContext = VmJalmeBex_Client_CustomerViewModel;
		}
	}
}
