/*
 * Shows a popup page whose XAML bindings resolve against a JalmeBex_ProductErrorViewModel looked
 * up through the Xamarin.Forms DependencyService when the page is constructed.
 */
using elviZo.Models;
using elviZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Behaviors;
using XLabs.Forms.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Pages;
using XLabs.Ioc;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductErrorChooseView : PopupPage
    {
        public JalmeBex_ProductErrorViewModel VmJalmeBex_ProductErrorViewModel { get; set; }
        public JalmeBex_ProductErrorChooseView()
        {
            // Hides the navigation bar in case the page is shown inside a NavigationPage.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Whether this is shared with other pages depends on how the type was registered with
            // DependencyService.
            VmJalmeBex_ProductErrorViewModel = Xamarin.Forms.DependencyService.Get<JalmeBex_ProductErrorViewModel>();
            // The bindings declared in the XAML take their values from this view model.
            this.BindingContext = VmJalmeBex_ProductErrorViewModel;
            
        }

        void GesturesContentView_GestureRecognized(object sender, GestureResult e)
        {
           
        }

    }
}
