/*
 * Builds a Xamarin.Forms page with its navigation bar hidden, loads its compiled XAML layout, and
 * binds it to a report view model.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_StoreOrderView : ContentPage
    {
        public JalmeBex_StoreOrderView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Each constructed page creates its own new view model instance.
            BindingContext = new JalmeBex_ReportViewModel();
        }
    }
}
