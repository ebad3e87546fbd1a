/*
 * Code-behind for a Xamarin.Forms page that adds no behaviour beyond building its XAML layout on
 * construction.
 */
using System.Net.Http;
using System.Net.Mail;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using sApp.CustomRenderer;
using sApp.Models;
using sApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Views;
using System.Net.Security;
using ZXing;
using ZXing.Net.Mobile.Forms;
using ZXing.Mobile;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_DashboardTechnicalView : ContentPage
    {
        public JalmeBex_DashboardTechnicalView()
        {
            // Builds the controls declared in the page's XAML, so any code using named elements
            // must run after this call.
            InitializeComponent();
        }
    }
}
