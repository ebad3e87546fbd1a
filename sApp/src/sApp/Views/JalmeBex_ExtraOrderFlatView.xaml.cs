/*
 * Builds a Xamarin.Forms page with its navigation bar hidden, binding its XAML to a view model
 * obtained from DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ExtraOrderFlatView : ContentPage
	{
        public ViewModels.JalmeBex_ExtraViewModel VmJalmeBex_ExtraViewModel { get; set; } 
        public JalmeBex_ExtraOrderFlatView ()
		{
            VmJalmeBex_ExtraViewModel = DependencyService.Get<ViewModels.JalmeBex_ExtraViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();
            // This runs after InitializeComponent, so the XAML-built elements already exist and
            // inherit this binding context.
            BindingContext = VmJalmeBex_ExtraViewModel;
		}
	}
}
