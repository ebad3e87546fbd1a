/*
 * Builds a full-screen Xamarin.Forms page whose XAML bindings read a product view model obtained
 * from DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class sStore_SystemSettingView : ContentPage
	{
		public elviZo.ViewModels.sStore_ProductViewModel VmsStore_ProductViewModel { get; set; }
        public sStore_SystemSettingView()
        {     
            VmsStore_ProductViewModel = DependencyService.Get<elviZo.ViewModels.sStore_ProductViewModel>();           
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
			// The same instance stored in the property becomes the binding source for every
			// control without its own context.
			BindingContext = VmsStore_ProductViewModel;                 
		}       
    }
}
