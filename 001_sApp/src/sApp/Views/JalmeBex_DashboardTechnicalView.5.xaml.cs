using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using sApp.Models;
using Syncfusion.SfChart.XForms;
using sApp.Views.C.Admin;
using sApp.Models.B;
using sApp.Views.E.InCentive;
using sApp.Views.E.MicroPurchase;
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
