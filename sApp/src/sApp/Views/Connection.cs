using System.Net.Sockets;

namespace sApp.Views
{
    /// <summary>
    /// The one TCP connection to the IoT board, shared by sHome_DeviceView and sHome_SettingView:
    /// ConnectTCP keeps the connected client here and SendData writes to its stream.
    /// </summary>
    public class Connection
    {
        public static Connection Instance { get; } = new Connection();

        public TcpClient client;
    }
}
