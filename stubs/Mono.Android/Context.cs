// Stands in for Android.App.Application and Android.Content.Context (Mono.Android): the app's
// context and the system services it hands out (Wi-Fi, connectivity), one of each per phone.
using System;
using Android.Net;
using Android.Net.Wifi;

namespace Android.App
{
    public class Application
    {
        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";
        public const string WifiService = "wifi";

        readonly Lazy<WifiManager> wifi = new Lazy<WifiManager>(() => new WifiManager(Environment.GetEnvironmentVariable("SAPP_WIFI_SSID")));
        readonly Lazy<ConnectivityManager> connectivity;

        public Context() => connectivity = new Lazy<ConnectivityManager>(() => new ConnectivityManager(wifi.Value));

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case WifiService: return wifi.Value;
                case ConnectivityService: return connectivity.Value;
                default: return null;
            }
        }
    }
}
