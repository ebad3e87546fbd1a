/*
 * Shows a page with its navigation bar hidden and binds its XAML to the product view model that
 * DependencyService returns.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using sApp.ViewModels;
using XLabs.Forms.Behaviors;
using sApp.Models;
using sApp.Favorite;
using System.Linq;

namespace sApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductPriceView : ContentPage
	{
        public JalmeBex_ProductPriceView ()
		{
            // This is fetched before InitializeComponent, so the view model exists by the time the
            // page binds to it.
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();
            BindingContext = VmJalmeBex_ProductViewModel;
		}
    }
}
