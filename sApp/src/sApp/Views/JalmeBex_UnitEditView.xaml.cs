/*
 * Sets up a page that hides its navigation bar and binds its XAML to a view model taken from the
 * Xamarin.Forms DependencyService.
 */
using Syncfusion.XForms.Inputs;
using sApp.CustomRenderer;
using sApp.Favorite;
using sApp.Models;
using sApp.Service;
using sApp.ViewModels;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_UnitEditView : ContentPage
    {
        public JalmeBex_UnitViewModel VmJalmeBex_UnitViewModel { get; set; }
        public JalmeBex_UnitEditView()
        {
            // DependencyService.Get returns one global instance by default, so each page built
            // here shares the same view model state.
            VmJalmeBex_UnitViewModel = DependencyService.Get<JalmeBex_UnitViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            BindingContext = VmJalmeBex_UnitViewModel;
        }
    }
}
