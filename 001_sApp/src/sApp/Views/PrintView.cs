// PrintView: the page JalmeBex_ProductStockView opens to print a label; it shows the label page at
// url and is titled with the printer it goes to.
using Xamarin.Forms;

namespace sApp.Views
{
    public class PrintView : ContentPage
    {
        public PrintView(string url, string printerName, string server)
        {
            Title = printerName;
            Content = new WebView { Source = url };
        }
    }
}
