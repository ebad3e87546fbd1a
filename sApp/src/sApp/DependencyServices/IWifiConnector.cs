/*
 * Platform contract to join a Wi-Fi network by SSID and password, and to check whether that SSID
 * is connected.
 */
namespace sApp.DependencyServices
{
    public interface IWifiConnector
    {
        bool ConnectToWifi(string ssid, string password);
        bool IsWifiConnected(string ssid);
    }
}
