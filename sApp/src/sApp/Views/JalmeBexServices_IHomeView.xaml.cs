/*
 * Code-behind for a page whose XAML is compiled at build time; it adds no logic beyond loading
 * that markup.
 */
using Corcav.Behaviors;
using sApp.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBexServices_IHomeView : ContentPage
    {
        public JalmeBexServices_IHomeView()
        {
            InitializeComponent();
        }
    }
}
