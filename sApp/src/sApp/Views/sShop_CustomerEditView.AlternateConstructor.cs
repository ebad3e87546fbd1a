/*
 * Builds the page from its XAML, then sets the background from the app-wide resources.
 */
using Newtonsoft.Json;
using sApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sShop_CustomerEditView : ContentPage
    {
        public sShop_CustomerEditView()
        {
            InitializeComponent();

            // Overrides any XAML background; throws if the key is missing or not a Color.
            BackgroundColor = (Color)Application.Current.Resources["PageBackgroundColor"];
        }
    }
}
