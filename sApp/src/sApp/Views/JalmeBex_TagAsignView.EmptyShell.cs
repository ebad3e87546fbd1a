using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Mail;
using System.Net.Mime;
using Microsoft.WindowsAzure.Storage.File;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Net.Http;
using sApp.Resx;
using Xamarin.Essentials;
using sApp.CustomRenderer;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using ZXing.Net.Mobile.Forms;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_TagAsignView : ContentPage
    {
    }
}
