/*
 * Builds a page with no navigation bar whose XAML bindings read from a view model taken from
 * Xamarin.Forms' DependencyService.
 */
using elviZo.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ExtraView : ContentPage
    {
        public JalmeBex_ExtraViewModel VmJalmeBex_ExtraViewModel { get; set; }
        public JalmeBex_ExtraView()
        {
            VmJalmeBex_ExtraViewModel = DependencyService.Get<JalmeBex_ExtraViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Set after InitializeComponent, so the child elements built from XAML already exist
            // and inherit this context.
            BindingContext = VmJalmeBex_ExtraViewModel;
        }
    }
}
