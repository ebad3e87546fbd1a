/*
 * Page that hides its navigation bar, loads its compiled XAML, then binds itself to a view model
 * fetched from DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TableServiceView : ContentPage
    {
        public JalmeBex_TableViewModel VmJalmeBex_TableViewModel { get; set; }
		public JalmeBex_TableServiceView()
		{
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_TableViewModel = DependencyService.Get<JalmeBex_TableViewModel>();
			// Set after InitializeComponent, so the XAML bindings take their values from this
			// resolved instance.
			BindingContext = VmJalmeBex_TableViewModel;
		}
		void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
		}
	}
}
