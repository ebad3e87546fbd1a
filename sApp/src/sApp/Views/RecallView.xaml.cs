/*
 * Code-behind for a Xamarin.Forms page that hides the navigation bar, then loads its compiled XAML
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecallView : ContentPage
    {
        public RecallView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.InitializeComponent();
        }

       
    }
}
