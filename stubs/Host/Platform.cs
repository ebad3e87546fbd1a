// Stands in for Xamarin.Forms' Android platform part on a phone: the main (UI) thread with its queue, timers,
// the animation ticker, named font sizes, the screen's size, system styles, and Application.Properties and the
// isolated storage kept in the phone's private folder (SAPP_DATA_DIR).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    // The phone's main thread: runs what is posted to it, one at a time, and counts the app's pending work
    // (queued items, running async void methods, HTTP requests in flight) so the host knows when the app is idle.
    sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int queued, operations;
        static int http;

        public readonly List<string> Errors = new List<string>();

        static MainLoop()
        {
            DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        public MainLoop()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool OnThread => Thread.CurrentThread == thread;

        public int Operations => operations;

        public bool Quiet => queued == 0 && http == 0;

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // An exception that escapes to the main loop crashes the app on a phone.
                    lock (Errors)
                    {
                        // On Android an escaped exception ends the process. Here its text is kept
                        // in Errors, and the loop goes on with the next queued item.
                        Errors.Add(e.ToString());
                    }
                }
                Interlocked.Decrement(ref queued);
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref queued);
            queue.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (OnThread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                }, null);
                done.Wait();
            }
            if (error != null)
            {
                throw new AggregateException(error);
            }
        }

        public T Run<T>(Func<T> f)
        {
            T result = default(T);
            Send(_ => result = f(), null);
            return result;
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override SynchronizationContext CreateCopy() => this;

        public void Stop() => queue.CompleteAdding();

        // Counts HttpClient requests between their start and their answer.
        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(this, (name, a, b) => true);
                }
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                {
                    Interlocked.Increment(ref http);
                }
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                {
                    Interlocked.Decrement(ref http);
                }
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }

    sealed class PlatformServices : IPlatformServices
    {
        static readonly HttpClient Client = new HttpClient();
        readonly MainLoop loop;
        readonly Phone phone;

        public PlatformServices(MainLoop loop, Phone phone)
        {
            this.loop = loop;
            this.phone = phone;
        }

        public bool IsInvokeRequired => !loop.OnThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// This is always Light, whatever the system setting. On Android the requested theme
        /// follows the device's dark mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);

        public Ticker CreateTicker() => new PhoneTicker();

        // The app's assemblies (sApp, sApp.Droid and what they load), searched for [assembly: Dependency].
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        // Android's sizes in scaled pixels.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 14;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Client.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStore();

        /// <summary>
        /// The URI is only written as a note for the screen. On Android it is handed to the system
        /// to open in another app.
        /// </summary>
        public void OpenUriAction(Uri uri) => phone.Note("OPEN: " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Post(__ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null), null, interval, interval);
        }

        /// <summary>
        /// This only adds a note, and the app keeps running. On Android the activity is finished
        /// and the app closes.
        /// </summary>
        public void QuitApplication() => phone.Note("QUIT");

        /// <summary>
        /// This is always zero, because no native view exists to measure. On Android the element's
        /// renderer measures its native control against the given constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
    }

    // The app's isolated storage (Xamarin.Forms keeps its image cache there): the folder "isolated" in the phone's
    // private folder (SAPP_DATA_DIR).
    sealed class IsolatedStore : IIsolatedStorageFile
    {
        static string Full(string path)
        {
            var dir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(PropertiesFile.Path), "isolated");
            Directory.CreateDirectory(dir);
            return System.IO.Path.Combine(dir, path.TrimStart('/', '\\'));
        }

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    // Animation frames, about 60 a second, on the main thread.
    sealed class PhoneTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer()
        {
            timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals(-1)), null, 0, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    // A phone held upright, 360 x 640 at 3 pixels a point.
    sealed class PhoneInfo : DeviceInfo
    {
        /// <summary>
        /// These sizes are fixed. A real device reports its own display size and density, so
        /// layouts here always see the same screen.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    // The styles Device.Styles names, as a phone's system gives them.
    public sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            foreach (var (key, size) in new[] { (Device.Styles.TitleStyleKey, 24.0), (Device.Styles.SubtitleStyleKey, 16.0), (Device.Styles.BodyStyleKey, 14.0), (Device.Styles.CaptionStyleKey, 12.0), (Device.Styles.ListItemTextStyleKey, 16.0), (Device.Styles.ListItemDetailTextStyleKey, 14.0) })
            {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = size });
                dictionary[key] = style;
            }
            return dictionary;
        }
    }

    // Application.Properties, kept in properties.xml in the phone's private folder.
    public sealed class PropertiesFile : IDeserializer
    {
        public static string Path
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("SAPP_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sApp-data");
                }
                Directory.CreateDirectory(dir);
                return System.IO.Path.Combine(dir, "properties.xml");
            }
        }

        static DataContractSerializer Serializer => new DataContractSerializer(typeof(Dictionary<string, object>));

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            if (File.Exists(Path))
            {
                using (var stream = File.OpenRead(Path))
                {
                    properties = (IDictionary<string, object>)Serializer.ReadObject(stream);
                }
            }
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            using (var stream = File.Create(Path))
            {
                Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            }
            return Task.CompletedTask;
        }
    }

    // Lines written to the console pass through; the toasts ("TOAST: ...") are kept for the screen instead.
    sealed class ToastWatch : TextWriter
    {
        readonly TextWriter inner;
        readonly StringBuilder line = new StringBuilder();

        public ToastWatch(TextWriter inner)
        {
            this.inner = inner;
        }

        public override Encoding Encoding => inner.Encoding;

        public override void Write(char value)
        {
            lock (line)
            {
                if (value != '\n')
                {
                    line.Append(value);
                    return;
                }
                var text = line.ToString().TrimEnd('\r');
                line.Clear();
                if (text.StartsWith("TOAST: ") && Phone.Current != null)
                {
                    Phone.Current.Note(text);
                }
                else
                {
                    inner.WriteLine(text);
                    inner.Flush();
                }
            }
        }
    }
}
