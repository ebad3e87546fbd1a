/*
 * Shows a page with its navigation bar hidden, binding its XAML to a view model fetched from the
 * Xamarin.Forms DependencyService.
 */
namespace sApp.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using sApp.ViewModels;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_UserEditView : ContentPage
    {
		public JalmeBex_UserViewModel VmJalmeBex_UserViewModel { get; set; }
        public JalmeBex_UserEditView()
        {
			VmJalmeBex_UserViewModel = DependencyService.Get<ViewModels.JalmeBex_UserViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
			
			// Bindings declared in the XAML resolve against this fetched view model.
			BindingContext = VmJalmeBex_UserViewModel;
  
        }
    }
}
