/*
 * Gives the Xamarin.Forms page a parameterless constructor that only loads its compiled XAML
 * layout.
 */
using sApp.Models;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_SamplePrintEditView : ContentPage
    {
        public JalmeBex_SamplePrintEditView()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
