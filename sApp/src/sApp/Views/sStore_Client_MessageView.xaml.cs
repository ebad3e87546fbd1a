/*
 * Builds a Xamarin.Forms page with its navigation bar hidden, binding its compiled XAML to a view
 * model fetched from DependencyService.
 */
using Xamarin.Forms;
using sApp.ViewModels;
using sApp.Views;
using sApp.Models;
using static sApp.App;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_Client_MessageView : ContentPage
    {
        /// <summary>
        /// The page's binding context, the instance DependencyService shares.
        /// </summary>
        public ViewModels.sStore_Client_MessageViewModel VmsStore_Client_MessageViewModel { get; set; }
        public sStore_Client_MessageView()
        { 
            // ẩn NavigationBar Background
            NavigationPage.SetHasNavigationBar(this, false); 

            InitializeComponent();

            // With the default global fetch target, each new page of this type receives the same
            // view model instance, so its state carries over between pages.
            VmsStore_Client_MessageViewModel = DependencyService.Get<ViewModels.sStore_Client_MessageViewModel>();
            // BindingContext is copied once here, so assigning the property later does not rebind
            // the page.
            BindingContext = VmsStore_Client_MessageViewModel;
        }
    }
}
