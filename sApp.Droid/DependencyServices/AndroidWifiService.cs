/*
 * Reads and changes the phone's Wi-Fi connection through Android system services. GetCurrentSSID
 * reports the name of the connected network, and IsWifiConnected compares that name with a wanted
 * one. ConnectToWifi saves or reuses a network entry for a given name and password, then switches
 * to it.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using sApp.DependencyServices;
using System;
using System.Linq;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.Droid.DependencyServices.AndroidWifiService))]
namespace sApp.Droid.DependencyServices
{
    public class AndroidWifiService : IWifiConnector
    {
        /// <summary>
        /// Returns null unless Wi-Fi reports as connected and the connection has a non-empty SSID.
        /// </summary>
        public string GetCurrentSSID()
        {
            string ssid = null;
            ConnectivityManager connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Android.Content.Context.ConnectivityService);
            NetworkInfo networkInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
            if (networkInfo.IsConnected)
            {
                WifiManager wifiManager = Application.Context.GetSystemService(Android.Content.Context.WifiService) as WifiManager;
                WifiInfo connectionInfo = wifiManager.ConnectionInfo;
                if (connectionInfo != null && !string.IsNullOrEmpty(connectionInfo.SSID))
                {
                    ssid = connectionInfo.SSID;
                }
            }
            return ssid;
        }
        public bool ConnectToWifi(string ssid, string password)
        {
            try
            {
                WifiManager wifiManager = Application.Context.GetSystemService(Android.Content.Context.WifiService) as WifiManager;


                // Connect to the Wi-Fi network
                WifiConfiguration wifiConfig = new WifiConfiguration();
                // The name and key are wrapped in double quotes, and the lookup of existing
                // entries below matches on that quoted form, so the name Home is searched as
                // "Home" with its quotes.
                wifiConfig.Ssid = string.Format("\"{0}\"", ssid);
                wifiConfig.PreSharedKey = string.Format("\"{0}\"", password);
                wifiConfig.HiddenSSID = true; // Set to true if the network is hidden
                wifiManager.SetWifiEnabled(true);

                int networkId;
                WifiConfiguration network = wifiManager.ConfiguredNetworks.FirstOrDefault(cn => cn.Ssid == wifiConfig.Ssid);
                if (network == null)
                {
                    networkId = wifiManager.AddNetwork(wifiConfig);
                    wifiManager.SaveConfiguration();
                }
                else
                {
                    networkId = network.NetworkId;
                }
                wifiManager.UpdateNetwork(wifiConfig);
                WifiInfo c_wifiinfo = wifiManager.ConnectionInfo;
                // Only switches when a different network is active. Passing true to EnableNetwork
                // disables the other networks before Reconnect.
                if (c_wifiinfo != null && c_wifiinfo.NetworkId != networkId)
                {
                    wifiManager.Disconnect();
                    wifiManager.EnableNetwork(networkId, true);
                    wifiManager.Reconnect();
                }
                wifiManager.CreateWifiLock(WifiMode.Full, "myLockId");
                // True means the requests were issued, not that the link is up yet. Any exception
                // makes the method return false.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public bool IsWifiConnected(string ssid)
        {
            string connectedSSID = GetCurrentSSID();
            // The names must match exactly, and a null ssid counts as a match when no Wi-Fi
            // network is connected.
            if (connectedSSID == ssid)
            {
                return true;
            }

            return false;
        }

    }
}
