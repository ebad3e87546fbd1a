/*
 * Exposes the API address on App, copied once from AppUserInfo.ApiURL when App's static fields
 * initialise.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Favorite;
using Xamarin.Essentials;
using Syncfusion.SfDataGrid.XForms;
using sApp.Models;
using sApp.Local;

namespace sApp
{
    public partial class App : Xamarin.Forms.Application
    {
        public static string AzureBackendUrl = AppUserInfo.ApiURL;
    }
}
