/*
 * Code-behind for a Xamarin.Forms page that hides its navigation bar, loads its compiled XAML
 * layout, then binds to a fresh JalmeBex_CategoryViewModel.
 */
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_CategoryView : ContentPage
    {
        public JalmeBex_CategoryView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = new JalmeBex_CategoryViewModel();
        }
    }
}
