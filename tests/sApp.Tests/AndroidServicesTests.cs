using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Host;
using sApp.DependencyServices;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace sApp.Tests
{
    // The Android services (sApp.Droid) as the app reaches them on the phone: through DependencyService.
    [Collection("phone")]
    public class AndroidServicesTests : IDisposable
    {
        readonly string printFile = Path.Combine(Path.GetTempPath(), "sapp-test-print-" + Guid.NewGuid().ToString("N") + ".bin");
        readonly Phone phone = new Phone();

        public AndroidServicesTests()
        {
            Environment.SetEnvironmentVariable("SAPP_BT_DEVICES", "P80C=00:11:22:33:44:55;Kitchen=66:77:88:99:AA:BB");
            Environment.SetEnvironmentVariable("SAPP_BT_PRINT_FILE", printFile);
            Environment.SetEnvironmentVariable("SAPP_WIFI_SSID", "HomeNet");
            phone.Start();
        }

        public void Dispose() => phone.Stop();

        [Fact]
        public async Task PrintsAReceiptImageOnThePairedPrinter()
        {
            var printers = phone.OnMainThread(() => DependencyService.Get<IBlueToothService>().GetDeviceList2());
            Assert.Equal(new[] { "P80C 00:11:22:33:44:55", "Kitchen 66:77:88:99:AA:BB" }, printers.Select(p => p.Name + " " + p.Address));

            // A 1200 x 800 receipt picture, left half black: printed 600 dots wide, 400 high, 17 bands of 24 rows.
            byte[] receipt;
            using (var bitmap = new SKBitmap(1200, 800))
            {
                using (var canvas = new SKCanvas(bitmap))
                {
                    canvas.Clear(SKColors.White);
                    canvas.DrawRect(0, 0, 600, 800, new SKPaint { Color = SKColors.Black });
                }
                receipt = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100).ToArray();
            }
            await phone.OnMainThread(() => DependencyService.Get<IBlueToothService>().PrintData("P80C", receipt));

            byte[] sent = File.ReadAllBytes(printFile);
            Assert.Equal(new byte[] { 0x1B, 0x40, 0x1B, 0x33, 24, 0x1B, 0x55, 1 }, sent.Take(8));
            for (int band = 0; band < 17; band++)
            {
                var line = sent.Skip(8 + band * 1806).Take(1806).ToArray();
                Assert.Equal(new byte[] { 0x1B, 0x2A, 33, 600 % 256, 600 / 256 }, line.Take(5));
                // The last band holds rows 384 to 407: its third slice (rows 400 on) is past the picture.
                byte[] black = band < 16 ? new byte[] { 0xFF, 0xFF, 0xFF } : new byte[] { 0xFF, 0xFF, 0 };
                Assert.Equal(Enumerable.Repeat(black, 300).SelectMany(b => b), line.Skip(5).Take(900));
                Assert.Equal(new byte[900], line.Skip(905).Take(900));
                Assert.Equal((byte)'\n', line[1805]);
            }
            Assert.Equal(new byte[] { 0x1B, 0x32, 0x1B, 0x40, 30 }.Concat(Enumerable.Repeat((byte)'\n', 8)), sent.Skip(8 + 17 * 1806));
            File.Delete(printFile);
        }

        [Fact]
        public void ConnectsToTheDevicesWifi()
        {
            var wifi = phone.OnMainThread(() => DependencyService.Get<IWifiConnector>());
            // The app asks with the name in double quotes, as Android reports it, and connects with the bare name.
            Assert.True(wifi.IsWifiConnected("\"HomeNet\""));
            Assert.False(wifi.IsWifiConnected("\"S00000068\""));

            Assert.True(wifi.ConnectToWifi("S00000068", "secret"));

            Assert.True(wifi.IsWifiConnected("\"S00000068\""));
            Assert.False(wifi.IsWifiConnected("\"HomeNet\""));

            // Joining a network the phone has saved saves it no second time.
            var phoneWifi = (Android.Net.Wifi.WifiManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.WifiService);
            var saved = phoneWifi.ConfiguredNetworks.Count;
            Assert.True(wifi.ConnectToWifi("S00000068", "secret"));
            Assert.Equal(saved, phoneWifi.ConfiguredNetworks.Count);
        }
    }
}
