/*
 * Sets up a XAML page that binds to errorFixVM, refreshes its list view and makes stkGroupHeight
 * visible when it is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.SfChart.XForms;
using Syncfusion.ListView.XForms;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TaskAsignView : ContentPage
    {
        public JalmeBex_TaskAsignView()
        {
            // Runs first because it creates the named XAML elements that the lines below use.
            InitializeComponent();
            BindingContext = errorFixVM;
            ErrorWait2AsignListView.RefreshView();
            stkGroupHeight.IsVisible = true;
        }
    }
}
