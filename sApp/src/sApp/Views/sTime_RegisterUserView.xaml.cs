using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;


namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sTime_RegisterUserView : ContentPage
    {
        public sTime_Client_AccountViewModel VmsTime_Client_AccountViewModel
        {
            get; set;
        }
        public sTime_RegisterUserView () 
		{
            // The view model comes from DependencyService, so this page shares whatever instance
            // is registered there rather than owning a fresh one.
            VmsTime_Client_AccountViewModel = DependencyService.Get<sTime_Client_AccountViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The binding context is set after InitializeComponent, so the page's bindings resolve
            // against this view model.
            BindingContext = VmsTime_Client_AccountViewModel;
        }
	}
}
