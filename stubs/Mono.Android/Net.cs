// Stands in for Android.Net and Android.Net.Wifi (Mono.Android): the phone's Wi-Fi. It starts on the
// network named by SAPP_WIFI_SSID (none: not connected) and joins any saved network it is told to.
// Names are kept the way WifiConfiguration takes them, in double quotes.
using System.Collections.Generic;
using System.Linq;
using Android.Net.Wifi;

namespace Android.Net
{
    public enum ConnectivityType
    {
        Wifi = 1
    }

    public class ConnectivityManager
    {
        readonly WifiManager wifi;

        internal ConnectivityManager(WifiManager wifi) => this.wifi = wifi;

        public NetworkInfo GetNetworkInfo(ConnectivityType networkType) =>
            new NetworkInfo(networkType == ConnectivityType.Wifi && wifi.ConnectionInfo.NetworkId >= 0);
    }

    public class NetworkInfo
    {
        internal NetworkInfo(bool connected) => IsConnected = connected;

        public bool IsConnected { get; }
    }
}

namespace Android.Net.Wifi
{
    public enum WifiMode
    {
        Full = 1
    }

    public class WifiConfiguration
    {
        public string Ssid { get; set; }
        public string PreSharedKey { get; set; }
        public bool HiddenSSID { get; set; }
        public int NetworkId { get; internal set; } = -1;
    }

    public class WifiInfo
    {
        internal WifiInfo(string ssid, int networkId)
        {
            SSID = ssid;
            NetworkId = networkId;
        }

        public string SSID { get; }
        public int NetworkId { get; }
    }

    public class WifiManager
    {
        readonly List<WifiConfiguration> saved = new List<WifiConfiguration>();
        WifiConfiguration current;
        int enabledId = -1;
        bool enabled = true;

        internal WifiManager(string ssid)
        {
            if (!string.IsNullOrEmpty(ssid))
            {
                enabledId = AddNetwork(new WifiConfiguration { Ssid = "\"" + ssid + "\"" });
                current = saved[enabledId];
            }
        }

        /// <summary>
        /// When not connected, the SSID is null here; Android's WifiInfo reports "&lt;unknown
        /// ssid&gt;" then, with network id -1.
        /// </summary>
        public WifiInfo ConnectionInfo => new WifiInfo(current?.Ssid, current?.NetworkId ?? -1);

        public IList<WifiConfiguration> ConfiguredNetworks => saved.ToList();

        /// <summary>
        /// Turning Wi-Fi back on joins nothing until Reconnect, or EnableNetwork with
        /// attemptConnect; Android rejoins a saved network by itself.
        /// </summary>
        public bool SetWifiEnabled(bool enabled)
        {
            this.enabled = enabled;
            if (!enabled)
            {
                current = null;
            }
            return true;
        }

        /// <summary>
        /// Always succeeds, with a new id on each call; Android's AddNetwork can return -1, as it
        /// does for apps that target Android 10 or later.
        /// </summary>
        public int AddNetwork(WifiConfiguration config)
        {
            saved.Add(new WifiConfiguration { Ssid = config.Ssid, PreSharedKey = config.PreSharedKey, HiddenSSID = config.HiddenSSID, NetworkId = saved.Count });
            return saved.Count - 1;
        }

        public int UpdateNetwork(WifiConfiguration config)
        {
            WifiConfiguration known = saved.FirstOrDefault(c => c.NetworkId == config.NetworkId);
            if (known == null)
            {
                return -1;
            }
            known.Ssid = config.Ssid;
            known.PreSharedKey = config.PreSharedKey;
            known.HiddenSSID = config.HiddenSSID;
            return known.NetworkId;
        }

        // The saved list lives as long as the phone (this process).
        public bool SaveConfiguration() => true;

        public bool Disconnect()
        {
            current = null;
            return true;
        }

        public bool EnableNetwork(int netId, bool attemptConnect)
        {
            if (saved.All(c => c.NetworkId != netId))
            {
                return false;
            }
            enabledId = netId;
            if (attemptConnect)
            {
                Reconnect();
            }
            return true;
        }

        public bool Reconnect()
        {
            if (enabled && enabledId >= 0)
            {
                current = saved[enabledId];
            }
            return enabled;
        }

        public WifiLock CreateWifiLock(WifiMode lockType, string tag) => new WifiLock();

        // Keeps the radio awake; the stand-in's never sleeps.
        public class WifiLock
        {
        }
    }
}
