using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace sApp.Views
{
	[Xamarin.Forms.Xaml.XamlCompilationAttribute (Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class JalmeBex_StaffTitleEditView : ContentPage
	{
		public sApp.ViewModels.JalmeBex_StaffTitleViewModel VmJalmeBex_StaffTitleViewModel { get; set; }
		public JalmeBex_StaffTitleEditView ()
		{
			VmJalmeBex_StaffTitleViewModel = DependencyService.Get<sApp.ViewModels.JalmeBex_StaffTitleViewModel>();
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent ();
			this.BindingContext = VmJalmeBex_StaffTitleViewModel;
		}
	}
}
