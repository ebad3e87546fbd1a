using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using sApp.Models;
using Syncfusion.SfChart.XForms;
using System.Net.Http;
using Xamarin.Forms;
using Syncfusion.DataSource;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_DashboardTechnicalView : ContentPage
    {
    }
}
