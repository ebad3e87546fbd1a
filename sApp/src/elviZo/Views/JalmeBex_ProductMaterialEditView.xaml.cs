/*
 * Builds a page with its navigation bar hidden, whose XAML bindings read from a view model taken
 * from DependencyService as a global instance, so its state is shared with other code using that
 * instance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elviZo.ViewModels;
using elviZo.Models;
using Syncfusion.SfPicker.XForms;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductMaterialEditView : ContentPage
    {
        #region Cac thuoc tinh Model

        public JalmeBex_ProductMaterialViewModel VmJalmeBex_ProductMaterialViewModel { get; set; }

        #endregion
        public JalmeBex_ProductMaterialEditView()
        {
            // GlobalInstance hands back the same object on each call, so reopening this page
            // reuses the earlier view model state.
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>(DependencyFetchTarget.GlobalInstance);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model.
            BindingContext = VmJalmeBex_ProductMaterialViewModel;
        }
    }
}
