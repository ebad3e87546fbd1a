/*
 * Full-screen page that hides its navigation bar and binds its XAML to a view model resolved
 * through the dependency service.
 */
using sApp.Models;
using Xamarin.Forms;

using Syncfusion.ListView.XForms;

using sApp.ViewModels;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Services;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ExtraFlatManagerView : ContentPage
    {
        public JalmeBex_ExtraViewModel VmJalmeBex_ExtraViewModel { get; set; }
        public JalmeBex_ExtraFlatManagerView()
        {
            // By default DependencyService.Get returns one global instance, so other code
            // resolving this view model type shares its state.
            VmJalmeBex_ExtraViewModel = DependencyService.Get<JalmeBex_ExtraViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The view model becomes the binding context only after InitializeComponent has built
            // the XAML elements.
            this.BindingContext = VmJalmeBex_ExtraViewModel;
        }
    }
}
