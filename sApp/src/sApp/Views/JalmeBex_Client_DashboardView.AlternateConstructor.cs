/*
 * Gives the compiled XAML dashboard page a parameterless constructor whose only work is building
 * the layout declared in its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Models;
using Xamarin.Essentials;
using Corcav.Behaviors;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfChart.XForms;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_DashboardView :  ContentPage
    {
        public JalmeBex_Client_DashboardView()
        {
            // Named XAML elements stay null until this call returns, so any later constructor code
            // must follow it.
            InitializeComponent();
        }
    }
}
