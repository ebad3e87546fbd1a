// Stand-in for ZXing.Net.Mobile.Forms.ZXingScannerPage (ZXing.Net.Mobile.Forms): the page that shows the camera
// and raises OnScanResult for each code it reads. Headless: the device (the host) hands it the code a person
// points the camera at.
using ZXing;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage : ContentPage
    {
        public event ScanResultDelegate OnScanResult;

        // While false, the camera reads nothing.
        public bool IsScanning { get; set; } = true;

        // Called by the device when the camera reads a code.
        public void Scan(string text, BarcodeFormat format = BarcodeFormat.QR_CODE)
        {
            if (IsScanning)
                OnScanResult?.Invoke(new Result(text, null, null, format));
        }
    }
}
