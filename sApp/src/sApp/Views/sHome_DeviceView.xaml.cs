/*
 * A device page that joins a named Wi-Fi network, opens a TCP connection to the device and
 * exchanges raw bytes with it. Connect first asks the Wi-Fi dependency service whether that
 * network is joined; if so it awaits ConnectTCP, which publishes the connected client to the
 * shared Connection singleton, then SendData writes to that client. getData reads one
 * length-prefixed message from any given client.
 */
using sApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Sockets;
using sApp.DependencyServices;
using sApp.Favorite;
using System.Text;
using System.Linq;
using System.IO;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class sHome_DeviceView : ContentPage
    {
        TcpClient m_client;
        private readonly IWifiConnector _wifiService;
        public sHome_DeviceView()
        {
            NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();
            _wifiService = DependencyService.Get<IWifiConnector>();

            this.BindingContext = new sHome_LoginViewModel();
        }

        /// <summary>
        /// A new client is made on every call and is stored only when connected; on failure the
        /// previously stored client stays and the method still completes normally.
        /// </summary>
        public async System.Threading.Tasks.Task ConnectTCP(string address, int port)
        {
            try
            {
                TcpClient client = new TcpClient();
                await client.ConnectAsync(address, port);
                if (client.Connected)
                {
                    Connection.Instance.client = client;
                }
                return;
            }
            catch (Exception)
            {
                return;
            }

        }

        /// <summary>
        /// Writes the ASCII bytes of the string with no length prefix, so it depends on ConnectTCP
        /// having stored a client first.
        /// </summary>
        void SendData(string s)
        {
            NetworkStream ns = Connection.Instance.client.GetStream();
            byte[] bytes = Encoding.ASCII.GetBytes(s);
            ns.Write(bytes, 0, bytes.Length);
        }
        /// <summary>
        /// Messages are a 4-byte length in this machine's byte order, then the body; for a length
        /// of 2500 the body arrives in reads of at most 1024, 1024 and 452 bytes.
        /// </summary>
        public byte[] getData(TcpClient client)
        {
            NetworkStream ns = client.GetStream();
            byte[] bytes = new byte[sizeof(int)];
            int got = 0;
            // A single Read may return fewer bytes than asked for, so this loops until all four
            // are in.
            while (got < bytes.Length)
            {
                int n = ns.Read(bytes, got, bytes.Length - got);
                if (n == 0)
                    throw new EndOfStreamException();
                got += n;
            }
            int length = BitConverter.ToInt32(bytes, 0);
            // A zero length skips the body loop and returns an empty array.
            if (length < 0)
                throw new InvalidDataException("Invalid message length.");

            int block_size = 1024;
            byte[] block = new byte[block_size];
            using (MemoryStream data = new MemoryStream())
            {
                while (length > 0)
                {
                    int to_read = Math.Min(block_size, length);
                    // Each read is capped at the bytes already buffered; with none buffered it
                    // waits for the next bytes.
                    if (client.Available > 0 && client.Available < to_read)
                        to_read = client.Available;
                    int read = ns.Read(block, 0, to_read);
                    // A zero-byte read is the end of the stream before the message is complete.
                    if (read == 0)
                        throw new EndOfStreamException();
                    data.Write(block, 0, read);
                    length -= read;
                }
                return data.ToArray();
            }
        }
        public async void Connect()
        {
            try
            {
                // The name is wrapped in double quotes for the connected check, while
                // ConnectToWifi gets it bare.
                string ssid = string.Format(@"""{0}""", "S00000068");
                bool isConnected = _wifiService.IsWifiConnected(ssid);
                if (isConnected)
                {
                    // Awaited so the client is stored before SendData runs.
                    await ConnectTCP("192.168.4.22", 47);
                    SendData("alo");
                }
                else
                {
                  // This only starts joining; no TCP connection is made on this call, so Connect
                  // must run again.
                  _wifiService.ConnectToWifi("S00000068", "<wifi-password>")  ;
                }
            }
            catch (Exception)
            {
                return;
            }
        }
    }
}
