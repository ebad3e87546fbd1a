/*
 * Builds a login page that takes its view model from the Xamarin.Forms DependencyService, hides
 * the navigation bar and binds its XAML layout to that view model.
 */
using Xamarin.Forms;
using sApp.CustomRenderer;
using sApp.Favorite;
using Syncfusion.XForms.ComboBox;
using sApp.ViewModels;

namespace sApp.Views 
{
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class sTime_Client_LoginView: global::Xamarin.Forms.ContentPage 
    {
        
        public elviZo.ViewModels.sTime_All_LoginViewModel VmsTime_LoginViewModel 
        {
            
            get; set;
        }
        
        public sTime_Client_LoginView() 
        {
            
            VmsTime_LoginViewModel = DependencyService.Get<sTime_All_LoginViewModel>();
            // The attached property has effect only when this page is shown inside a
            // NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            
            // XAML bindings resolve against this same instance.
            BindingContext = VmsTime_LoginViewModel;
            
        }

    }
}
