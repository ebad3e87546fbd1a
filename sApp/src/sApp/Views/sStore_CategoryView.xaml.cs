/*
 * Xamarin.Forms page that hides its navigation bar, builds its compiled XAML layout, and binds it
 * to a newly created category view model.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sStore_CategoryView : ContentPage
    {


        public sStore_CategoryView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Each page instance creates its own view model, so no binding state is shared between
            // separate instances of this page.
            BindingContext = new sStore_CategoryViewModel();
        }
    }
}
