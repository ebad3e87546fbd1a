/*
 * Builds a page with its navigation bar hidden, whose XAML bindings resolve against a view model
 * fetched from the Xamarin.Forms DependencyService.
 */
using Rg.Plugins.Popup.Extensions;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductGroupEditView : ContentPage
    {
        public JalmeBex_ProductGroupViewModel VmJalmeBex_ProductGroupViewModel { get; set; }
        public JalmeBex_ProductGroupEditView()
        {
            // DependencyService.Get with its default global fetch target hands back one shared
            // instance, so every page built here binds to that same view model.
            VmJalmeBex_ProductGroupViewModel = DependencyService.Get<JalmeBex_ProductGroupViewModel>();
            
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            BindingContext = VmJalmeBex_ProductGroupViewModel;
        }
    }    
}
