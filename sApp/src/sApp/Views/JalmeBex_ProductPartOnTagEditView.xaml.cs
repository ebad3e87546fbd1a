/*
 * A popup page with its navigation bar hidden, bound to a view model that Xamarin.Forms
 * DependencyService supplies. The three constructors differ only in what they write to that view
 * model before binding: nothing, the caller tag, or the caller tag and the page title.
 * DependencyService.Get returns a shared instance by default, so these values also reach any other
 * code that uses that view model.
 */
using Rg.Plugins.Popup.Pages;
using sApp.Favorite;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Xamarin.Essentials;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JalmeBex_ProductPartOnTagEditView : PopupPage
	{
        public sApp.ViewModels.JalmeBex_ProductPartViewModel VmJalmeBex_ProductPartViewModel { get; set; }
        
        public JalmeBex_ProductPartOnTagEditView()
		{
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();

            // Fetched after InitializeComponent, then assigned as BindingContext, so the XAML
            // bindings resolve against it.
            VmJalmeBex_ProductPartViewModel = Xamarin.Forms.DependencyService.Get<JalmeBex_ProductPartViewModel>();
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }

		public JalmeBex_ProductPartOnTagEditView(string _callfrom)
		{
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();

            VmJalmeBex_ProductPartViewModel = Xamarin.Forms.DependencyService.Get<JalmeBex_ProductPartViewModel>();
            VmJalmeBex_ProductPartViewModel.CallFrom = _callfrom;
            // Assigned after CallFrom is set, so the first binding pass already reads it.
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }

        public JalmeBex_ProductPartOnTagEditView(string _callfrom, string _title)
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            VmJalmeBex_ProductPartViewModel = Xamarin.Forms.DependencyService.Get<JalmeBex_ProductPartViewModel>();
            VmJalmeBex_ProductPartViewModel.CallFrom = _callfrom;
            VmJalmeBex_ProductPartViewModel.PageTitle = _title;

            // Bound last, after CallFrom and PageTitle are both in place.
            BindingContext = VmJalmeBex_ProductPartViewModel;
        }

        void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
