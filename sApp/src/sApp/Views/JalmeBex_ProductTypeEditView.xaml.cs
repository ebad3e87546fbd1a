/*
 * Code-behind for a page that hides its navigation bar and binds its XAML to a view model fetched
 * from the Xamarin.Forms DependencyService.
 */
#region using

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.ViewModels;

#endregion using

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductTypeEditView : ContentPage
    {
        #region Form Property

        public JalmeBex_ProductTypeViewModel VmJalmeBex_ProductTypeViewModel { get; set; }

        #endregion Form Property

        #region Main Function

        public JalmeBex_ProductTypeEditView()
        {
            VmJalmeBex_ProductTypeViewModel = DependencyService.Get<JalmeBex_ProductTypeViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Set after InitializeComponent, so the XAML bindings resolve against this view model
            // rather than the page itself.
            BindingContext = VmJalmeBex_ProductTypeViewModel;
        }

        #endregion Main Function
    }
}
