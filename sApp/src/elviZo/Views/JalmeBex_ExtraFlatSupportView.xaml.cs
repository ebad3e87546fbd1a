/*
 * Shows a XAML page without a navigation bar, whose bindings use a view model obtained from
 * DependencyService.
 */
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ExtraFlatSupportView : ContentPage
    {
        public JalmeBex_ExtraViewModel VmJalmeBex_ExtraViewModel { get; set; }

        public JalmeBex_ExtraFlatSupportView()
        {
            VmJalmeBex_ExtraViewModel = DependencyService.Get<JalmeBex_ExtraViewModel>();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // Assigned after InitializeComponent, so the elements that XAML creates bind to the
            // view model resolved above.
            BindingContext = VmJalmeBex_ExtraViewModel;
        }
    }
}
