using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Windows.Input;
using Host;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using sApp.Favorite;
using sApp.Models;
using Xamarin.Forms;
using Xunit;

namespace sApp.Tests
{
    // Xamarin.Forms keeps its state in statics: every test that starts the phone runs in this one collection.
    [CollectionDefinition("phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }

    // One run of the app from its start: the backend on a free loopback port, a fresh private folder, the
    // settings the phone reads, then the phone itself.
    sealed class Run : IDisposable
    {
        public static readonly DateTime Today = DateTime.Today.AddHours(8), Yesterday = Today.AddDays(-1);
        static readonly HttpClient Http = new HttpClient();
        readonly WebApplication backend;
        public readonly string Url, Dir = Path.Combine(Path.GetTempPath(), "sapp-test-" + Guid.NewGuid().ToString("N"));
        public readonly Phone Phone = new Phone();
        public readonly JObject Customer;
        // The IdOrderStatus the orders made next are given.
        public long? Status;

        public JToken Id => Customer["Id"];

        public Run()
        {
            Directory.CreateDirectory(Dir);
            backend = Backend.Server.Start("http://127.0.0.1:0");
            Url = backend.Urls.First();
            Environment.SetEnvironmentVariable("SAPP_BACKEND_URL", Url);
            Environment.SetEnvironmentVariable("SAPP_LOCATION", "10.2,103.96");
            Environment.SetEnvironmentVariable("SAPP_DATA_DIR", Dir);
            Customer = Post("Customer", new { Id = Guid.Empty, UserName = "khach1", Password = "123", Code = "KH01", Name = "Khách 1", Phone = "0901234567" });
        }

        public JObject Post(string controller, object row) => (JObject)Send(HttpMethod.Post, controller, row);

        public JToken Send(HttpMethod method, string path, object body = null)
        {
            var request = new HttpRequestMessage(method, Url + "/api/" + path);
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            return JToken.Parse(Http.Send(request).Content.ReadAsStringAsync().Result);
        }

        // A receive or return order ("Receive", "Return") of an owner, dated as given, with its lines (product code, quantity).
        public JObject Order(string kind, string no, DateTime date, JToken owner, params (string code, int quantity)[] lines) =>
            (JObject)Post("Make" + kind + "Order", new JObject
            {
                [kind + "Order"] = JObject.FromObject(new { Id = Guid.Empty, OrderNo = no, OrderDate = date, OrderDateEx = date.ToString("dd-MM-yyyy HH:mm:ss"), IdProductOwner = owner, IsFinished = false, IdOrderStatus = Status }),
                [kind + "OrderDetailList"] = JArray.FromObject(lines.Select(l => new { IdProduct = Product(l.code), Quantity = l.quantity })),
            })[kind + "Order"];

        // The product of that code, stored when first named.
        public string Product(string code) =>
            (string)(Send(HttpMethod.Get, "Product").FirstOrDefault(p => (string)p["Code"] == code) ?? Post("Product", new { Id = Guid.Empty, Code = code, Name = "Hàng " + code, Unit = "cái" }))["Id"];

        public Run Start()
        {
            Phone.Start();
            return this;
        }

        // Runs the commands one by one; each must be done without a crash. Gives the last screen.
        public string Do(params string[] commands)
        {
            var screen = Phone.Screen();
            foreach (var command in commands)
            {
                screen = Phone.Do(command);
                Assert.False(screen.StartsWith("??") || screen.Contains("CRASH"), command + "\n" + screen);
            }
            return screen;
        }

        public string SignIn(string name = "khach1", string password = "123") => Do("type Người dùng " + name, "type Mật khẩu " + password, "tap Đăng nhập");

        // Pushes a page the start doesn't reach, made on the main thread, and lets the phone settle.
        public void Push(Func<Page> page)
        {
            Phone.OnMainThread(() => Application.Current.MainPage.Navigation.PushAsync(page()));
            Phone.Settle();
        }

        // Runs a view model's command on the main thread and lets the phone settle.
        public void Execute(Func<ICommand> command)
        {
            Phone.OnMainThread(() => { command().Execute(null); return 0; });
            Phone.Settle();
        }

        // The page on top of the app's navigation stack.
        public Page Page => Phone.OnMainThread(() => Application.Current.MainPage.Navigation.NavigationStack.Last());

        public T Vm<T>() where T : class => Phone.OnMainThread(() => DependencyService.Get<T>());

        public void Dispose()
        {
            if (Phone.App != null)
            {
                Phone.Stop();
            }
            backend.StopAsync().Wait();
            Directory.Delete(Dir, true);
            foreach (var setting in new[] { "SAPP_BACKEND_URL", "SAPP_LOCATION", "SAPP_DATA_DIR" })
            {
                Environment.SetEnvironmentVariable(setting, null);
            }
            // The sLaundry and JalmeBex users, the store and kinds a test sets are statics the next start would keep.
            sStoreAppUserInfo.CurUser = null;
            JalmeBexAppUserInfo.CurUser = null;
            JalmeBexAppUserInfo.CurStore = null;
            JalmeBexAppUserInfo.ProductKind.Clear();
            JalmeBexAppUserInfo.ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
        }
    }
}
