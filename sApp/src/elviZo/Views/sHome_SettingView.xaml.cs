/*
 * Joins a fixed Wi-Fi network and then talks to a device on it over TCP. Connect asks the injected
 * IWifiConnector whether that network is already joined. If it is, ConnectTCP opens a socket and
 * stores it in the shared Connection.Instance.client, and SendData writes an ASCII message to it.
 * Otherwise Connect asks the service to join the network. getData reads one length-prefixed reply
 * from a given client.
 */
using sApp.DependencyServices;
using Syncfusion.XForms.TabView;

using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Sockets;
using System.Text;

namespace elviZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sHome_SettingView : ContentPage
    {
        TcpClient m_client;
        private readonly IWifiConnector _wifiService;
        public sHome_SettingView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _wifiService = DependencyService.Get<IWifiConnector>();
        }
        public async System.Threading.Tasks.Task ConnectTCP(string address, int port)
        {
            try
            {
                TcpClient client = new TcpClient();
                await client.ConnectAsync(address, port);
                // The shared client is replaced only on a successful connect, so a failed attempt
                // leaves Connection.Instance.client as it was.
                if (client.Connected == true)
                {
                    Connection.Instance.client = client;
                }
            }
            catch (Exception e)
            {

            }
        }
        void SendData(string s)
        {
            NetworkStream stream = Connection.Instance.client.GetStream();
            byte[] data = System.Text.Encoding.ASCII.GetBytes(s);
            stream.Write(data, 0, data.Length);
        }

        public byte[] getData(TcpClient client)
        {
            var stream = client.GetStream();
            byte[] length = new byte[4];
            stream.Read(length, 0, length.Length);

            // The 4-byte prefix is decoded in machine byte order; on little-endian hardware, 10 00
            // 00 00 gives 16 bytes to read.
            int bytesToRead = BitConverter.ToInt32(length, 0);
            byte[] result = new byte[bytesToRead];

            int bufferSize = 1024;
            int bytesRead = 0;
            while (bytesToRead > 0)
            {
                int chunkSize = Math.Min(bufferSize, bytesToRead);
                // If 300 bytes are already buffered and the chunk is 1024, only 300 are requested.
                if (client.Available > 0 && client.Available < chunkSize)
                {
                    chunkSize = client.Available;
                }
                chunkSize = stream.Read(result, bytesRead, chunkSize);
                // A zero-byte read means the peer closed the stream, so the unfilled tail of
                // result stays zero.
                if (chunkSize == 0)
                {
                    break;
                }
                bytesRead += chunkSize;
                bytesToRead -= chunkSize;
            }
            return result;
        }
        public async void Connect()
        {
            try
            {
                // The SSID is quoted for this check but passed unquoted to ConnectToWifi.
                string quotedSsid = string.Format("\"{0}\"", "S00000068");
                if (_wifiService.IsWifiConnected(quotedSsid))
                {
                    await ConnectTCP("192.168.4.22", 47);
                    // This runs after ConnectTCP is awaited, so it uses the client that call just
                    // stored.
                    SendData("alo");
                }
                else
                {
                    _wifiService.ConnectToWifi("S00000068", "WIFI_PASSWORD");
                }
            }
            catch (Exception e)
            { }
        }
    }
}
