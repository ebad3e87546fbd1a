/*
 * Builds a page with no navigation bar whose bindings resolve against a view model obtained from
 * DependencyService.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CA = System.Runtime.CompilerServices.CallerMemberNameAttribute;
using Syncfusion.XForms.BadgeView;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sTime_All_SchoolMessageView : ContentPage
    {
        public sTime_All_SchoolMessageViewModel VmsTime_All_SchoolMessageViewModel { get; set; }
        public sTime_All_SchoolMessageView()
        {
            // Hides the bar that a hosting NavigationPage would otherwise draw above this page.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // With its default fetch target, DependencyService returns one global instance, so
            // every copy of this page shares the same view model state.
            VmsTime_All_SchoolMessageViewModel = DependencyService.Get<sTime_All_SchoolMessageViewModel>();
            BindingContext = VmsTime_All_SchoolMessageViewModel;
        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {

        }
    }
}
