/*
 * Builds a Xamarin.Forms page that hides its navigation bar and binds its XAML to a view model
 * taken from the DependencyService.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_ExtraView : ContentPage
    {
        public sStore_ExtraViewModel VmsStore_ExtraViewModel { get; set; }

        public sStore_ExtraView()
        {
            // Get returns null if this view model type was never registered, which leaves the page
            // with a null binding context.
            VmsStore_ExtraViewModel = DependencyService.Get<sStore_ExtraViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = VmsStore_ExtraViewModel;
        }
    }
}
