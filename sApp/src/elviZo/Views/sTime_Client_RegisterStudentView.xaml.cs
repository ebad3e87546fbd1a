/*
 * Builds a page with its navigation bar hidden, whose XAML bindings read from an account view
 * model taken from the dependency service.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sTime_Client_RegisterStudentView : ContentPage
    {
        public sTime_Client_AccountViewModel VmsTime_Client_AccountViewModel { get; set; }
        public sTime_Client_RegisterStudentView()
        {
            VmsTime_Client_AccountViewModel = DependencyService.Get<sTime_Client_AccountViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // This runs after InitializeComponent, so the controls built from the XAML exist when
            // they bind to the view model fetched above.
            BindingContext = VmsTime_Client_AccountViewModel;
        }
    }
}
