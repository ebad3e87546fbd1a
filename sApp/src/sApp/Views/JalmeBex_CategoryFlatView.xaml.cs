/*
 * Builds a Xamarin.Forms page with no navigation bar, whose XAML bindings resolve against a newly
 * created category view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    public partial class JalmeBex_CategoryFlatView : ContentPage
    {
        public JalmeBex_CategoryFlatView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Each page instance creates its own view model instance.
            BindingContext = new sApp.ViewModels.JalmeBex_CategoryViewModel();
        }
    }
}
