/*
 * Builds a content page whose layout comes from compiled XAML, loaded during construction.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_DashboardTechnicalView : ContentPage
    {
        public JalmeBex_DashboardTechnicalView()
        {
            // Must run before any code uses controls declared in XAML.
            InitializeComponent();
        }

    }
}
