/*
 * Shows a full-screen Xamarin.Forms page with the navigation bar hidden, and binds its XAML to a
 * student message view model fetched from DependencyService.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sTime_Client_MessageView : ContentPage
    {
        public sTime_Client_StudentMessageViewModel VmsTime_Client_StudentMessageViewModel { get; set; }

        public sTime_Client_MessageView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns a shared global instance by default, so every page
            // that fetches it shares this view model's state.
            VmsTime_Client_StudentMessageViewModel = DependencyService.Get<sTime_Client_StudentMessageViewModel>();
            // XAML bindings resolve against this view model once it is set.
            BindingContext = VmsTime_Client_StudentMessageViewModel;
        }
        private void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {

        }
    }
}
