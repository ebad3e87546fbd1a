/*
 * Builds a full-screen page with no navigation bar, takes its view model from Xamarin's
 * DependencyService, and sets it as the binding source once the XAML is loaded.
 */
using sApp.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ExtraFlatView : ContentPage
    {
        #region Constructors
        public JalmeBex_ExtraFlatView()
        {
            VmJalmeBex_ExtraViewModel = DependencyService.Get<JalmeBex_ExtraViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The XAML's bindings resolve against this view model from here on.
            BindingContext = VmJalmeBex_ExtraViewModel;
        }
        #endregion
        #region Properties
        public JalmeBex_ExtraViewModel VmJalmeBex_ExtraViewModel { get; set; }
        #endregion
    }
}
