/*
 * Shows a popup page bound to a view model fetched from DependencyService; the string-taking
 * constructor also stores the caller's tag in the view model's CallFrom before binding.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;


namespace elviZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ProductOwnerChooseView : PopupPage
	{
		public JalmeBex_ProductOwnerViewModel VmJalmeBex_ProductOwnerViewModel { get; set; }

		public JalmeBex_ProductOwnerChooseView()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			// DependencyService.Get returns a global instance by default, so view model state can
			// carry over between openings of this popup.
			VmJalmeBex_ProductOwnerViewModel = DependencyService.Get<JalmeBex_ProductOwnerViewModel>();
			BindingContext = VmJalmeBex_ProductOwnerViewModel;
}
		
		public JalmeBex_ProductOwnerChooseView(string _callfrom)
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			VmJalmeBex_ProductOwnerViewModel = DependencyService.Get<JalmeBex_ProductOwnerViewModel>();
			// Set before BindingContext is assigned, so bindings read the new value on their first
			// evaluation.
			VmJalmeBex_ProductOwnerViewModel.CallFrom = _callfrom;
			BindingContext = VmJalmeBex_ProductOwnerViewModel;
		}

		void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
		{
		}
	}
}
