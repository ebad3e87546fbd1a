/*
 * Shows a Xamarin.Forms page without a navigation bar whose compiled XAML binds to a message view
 * model fetched from DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;
using sApp.Data;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class sHome_MessageView : ContentPage
	{
		public sHome_MessageView ()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            VmsHome_MessageViewModel = DependencyService.Get<sHome_MessageViewModel>();
            // XAML bindings set up by InitializeComponent resolve against this view model once it
            // is assigned.
            BindingContext = VmsHome_MessageViewModel;
        }

        /// <summary>
        /// The page's binding context, the instance DependencyService shares.
        /// </summary>
        public sHome_MessageViewModel VmsHome_MessageViewModel { get; set; }
   }
}
