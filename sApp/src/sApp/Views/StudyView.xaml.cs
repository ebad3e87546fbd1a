/*
 * Code-behind for a Xamarin.Forms study page that hides the navigation bar, then builds controls
 * from its compiled XAML.
 */
using Syncfusion.SfProgressBar.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudyView : ContentPage
    {
        public StudyView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.InitializeComponent();
        }
    }
}
