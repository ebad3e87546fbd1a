/*
 * Code-behind for a report page: it hides the navigation bar, loads its compiled XAML and binds to
 * a report view model.
 */
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReportView : ContentPage
    {
        public JalmeBex_ReportView()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Each page instance creates its own view model, so no report state is shared between
            // pages.
            BindingContext = new JalmeBex_ReportViewModel();

        }

        private void TabView_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
        }
    }
}
