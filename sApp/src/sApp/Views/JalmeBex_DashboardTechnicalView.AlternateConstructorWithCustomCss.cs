/*
 * Builds the dashboard page from its compiled XAML, binds a view model that is given the page's
 * Navigation, then applies custom CSS.
 */
using Xamarin.Forms;
using Syncfusion.XForms.DataForm;
using Syncfusion.DataSource;
using System.Runtime.CompilerServices;


using sApp.Models;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Picker;
using Rg.Plugins.Popup.Services;
namespace sApp.Views

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_DashboardTechnicalView : ContentPage
    {
        public JalmeBex_DashboardTechnicalView()
        {
            // Runs first so the elements declared in XAML exist before the binding context is set.
            InitializeComponent();

            BindingContext = new ViewModels.JalmeBex_DashboardTechnicalViewModel(Navigation);
            ApplyCSSCustom();
        }
    }
}
