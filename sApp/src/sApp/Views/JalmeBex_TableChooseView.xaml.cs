/*
 * Xamarin.Forms page that hides its navigation bar, takes its view model from DependencyService
 * and binds to it; the second constructor also sets the model's page title first.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using sApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TableChooseView : ContentPage
    {
        /// <summary>
        /// DependencyService.Get returns a global instance by default, so pages that resolve this
        /// type share its state.
        /// </summary>
        public JalmeBex_TableViewModel VmJalmeBex_TableViewModel { get; set; }


        public JalmeBex_TableChooseView()
        {            
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_TableViewModel = DependencyService.Get<JalmeBex_TableViewModel>();
            BindingContext = VmJalmeBex_TableViewModel;            

        }
        public JalmeBex_TableChooseView(string pageTitle)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            VmJalmeBex_TableViewModel = DependencyService.Get<JalmeBex_TableViewModel>();
            // The title is set before BindingContext, so the bindings read it on first attach; it
            // stays on the shared model.
            VmJalmeBex_TableViewModel.PageTitle = pageTitle;
            BindingContext = VmJalmeBex_TableViewModel;

        }

        private void GesturesContentView_GestureRecognized(object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
        }
    }
}
