/*
 * Popup page that binds its compiled XAML to a view model taken from the Xamarin.Forms dependency
 * service.
 */
using System;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using sApp.ViewModels;
using sApp.Models;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductTypeChooseView : PopupPage
    {
        public JalmeBex_ProductTypeViewModel VmJalmeBex_ProductTypeViewModel { get; set; }
        public JalmeBex_ProductTypeChooseView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // DependencyService.Get returns one shared instance by default, so every open copy of
            // this popup sees the same view model state.
            VmJalmeBex_ProductTypeViewModel =
            DependencyService.Get<JalmeBex_ProductTypeViewModel>();
            // Bindings declared in XAML resolve once this context is set.
            BindingContext = VmJalmeBex_ProductTypeViewModel;
        }
        void GesturesContentView_GestureRecognized(Object sender, XLabs.Forms.Behaviors.GestureResult e)
        {
            
        }
    }
}
