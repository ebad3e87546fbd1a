/*
 * Shows a page with no navigation bar whose bindings read from a view model taken from
 * Xamarin.Forms DependencyService.
 */
using System.Security.Cryptography.X509Certificates;
using elviZo.ViewModels;
using Corcav.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TaskAsignView : ContentPage
    {
        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }
        public JalmeBex_TaskAsignView()
        {
            // Get defaults to a global instance, so every page built this way shares one view
            // model.
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>(); 
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ErrorFixViewModel;
        }
        /// <summary>
        /// Runs the same four steps as the parameterless constructor.
        /// </summary>
        public JalmeBex_TaskAsignView(string title)
        {
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>(); 
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmJalmeBex_ErrorFixViewModel;
        }
    }
}
