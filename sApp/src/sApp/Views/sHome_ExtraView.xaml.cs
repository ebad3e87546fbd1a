using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace sApp.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sHome_ExtraView : ContentPage
    {
        public sHome_ExtraView()
        {
            // Hides the navigation bar when this page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Each page instance gets its own view model, which the XAML bindings resolve against.
            BindingContext = new sHome_ExtraViewModel();
        }
    }
}
