// Stands in for Xamarin.Essentials' phone services: the private folder (SAPP_DATA_DIR), secure
// storage in a file there, and the main display, as the headless host has them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    static class AppData
    {
        // The phone's private folder: SAPP_DATA_DIR, or a folder in the temp folder.
        public static string Dir
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("SAPP_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Path.GetTempPath(), "sApp-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class FileSystem
    {
        public static string AppDataDirectory => AppData.Dir;
    }

    /// <summary>
    /// Keeps every key and value as one JSON object in securestorage.json in the data folder, read
    /// whole on each call. Xamarin.Essentials instead keeps them in the platform's secure store:
    /// the Keychain on iOS, and values encrypted with the Android KeyStore on Android.
    /// </summary>
    public static class SecureStorage
    {
        static readonly object gate = new object();

        static string FilePath => Path.Combine(AppData.Dir, "securestorage.json");

        static Dictionary<string, string> Load()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        public static Task<string> GetAsync(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                return Task.FromResult(Load().TryGetValue(key, out var value) ? value : null);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            lock (gate)
            {
                var all = Load();
                all[key] = value;
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(all, Formatting.Indented));
            }
            return Task.CompletedTask;
        }
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        // Pixels, as on the phone.
        public double Width { get; }

        public double Height { get; }

        public double Density { get; }
    }

    /// <summary>
    /// Reports the same fixed display on every call, where Xamarin.Essentials reads the device's
    /// current display.
    /// </summary>
    public static class DeviceDisplay
    {
        // A phone-sized portrait display: 1080 x 2340 pixels at density 2.75 (about 393 x 851 units).
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2340, 2.75);
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message)
        {
        }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }
}
