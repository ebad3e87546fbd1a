/*
 * Code-behind for a Xamarin.Forms page that hides its navigation bar, builds its XAML layout and
 * binds it to a view model obtained from DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Models;
using sApp.ViewModels;
using System.Net.Http;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using sApp.Favorite;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_MessageView : ContentPage
    {
        /// <summary>
        /// The page's binding context (Items, IsBusy, LoadDataCommand), the instance DependencyService shares.
        /// </summary>
        public sStore_MessageViewModel VmsStore_MessageViewModel { get; set; }
        public sStore_MessageView()
        {
            // Hides the bar a hosting NavigationPage would otherwise draw above this page.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            VmsStore_MessageViewModel = DependencyService.Get<sStore_MessageViewModel>();
            // Set after InitializeComponent, so the XAML bindings resolve against this view model.
            BindingContext = VmsStore_MessageViewModel;
        }        
    }
}
