/*
 * Parameterless constructor that builds the page from its compiled XAML markup.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ReceiveReportView : ContentPage
    {
        public JalmeBex_ReceiveReportView()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
