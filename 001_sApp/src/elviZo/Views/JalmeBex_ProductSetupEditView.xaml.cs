using System.Net.Http;
using Newtonsoft.Json;
using elviZo.Host.Standards;
using elviZo.Models.Business;
using elviZo.Models.CarCon;
using elviZo.Models.ProcessData;
using Syncfusion.XForms.ComboBox;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static elviZo.Models.Business._Option;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductSetupEditView : ContentPage
    {
    }
}
