// Stands in for the app's REST backend (App.AzureBackendUrl): ASP.NET Core on 127.0.0.1 only, serving the
// routes the app's DataStores call (generic CRUD per controller and the special routes) from an in-memory Store.
using System.Globalization;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public static class Server
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";
        const StringComparison IgnoreCase = StringComparison.OrdinalIgnoreCase;

        /// <summary>Args: [--urls URL | PORT] [DATAFILE.json]; else SAPP_BACKEND_URL, else the default URL.</summary>
        public static void Main(string[] args)
        {
            string url = Environment.GetEnvironmentVariable("SAPP_BACKEND_URL"), data = null;
            for (int i = 0; i < args.Length; i++)
                if (args[i] == "--urls" && i + 1 < args.Length)
                    url = args[++i];
                else if (int.TryParse(args[i], out var port))
                    url = "http://127.0.0.1:" + port;
                else
                    data = args[i];
            var app = Start(string.IsNullOrEmpty(url) ? DefaultUrl : url, data);
            Console.WriteLine("sApp backend listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }

        /// <summary>Starts the server on 127.0.0.1 at the URL's port (0: a free one, see app.Urls); stop it with StopAsync.</summary>
        public static WebApplication Start(string url, string dataFile = null)
        {
            var store = new Store();
            if (dataFile != null)
                store.Load(File.ReadAllText(dataFile));
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = Array.Empty<string>() });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, new Uri(url).Port));
            var app = builder.Build();
            app.Run(ctx => Serve(store, ctx));
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        static async Task Serve(Store store, HttpContext ctx)
        {
            var text = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
            var seg = ctx.Request.Path.Value.Split('/').Skip(1).ToList();
            if (seg.Count > 1 && seg[0].Equals("api", IgnoreCase))
                seg.RemoveAt(0);
            if (seg.Count == 2 && seg[1] == "")
                seg.RemoveAt(1);
            object result;
            int status;
            try
            {
                var body = text.Trim().Length == 0 ? null : Store.Parse(text);
                lock (store)
                    result = JsonConvert.SerializeObject(Handle(store, ctx.Request.Method, seg[0], seg.Skip(1).ToArray(), body, out status));
            }
            catch (JsonException)
            {
                (result, status) = ("null", 400);
            }
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync((string)result, Encoding.UTF8);
        }

        static DateTime? Day(string s) =>
            DateTime.TryParseExact(s, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;

        static object Handle(Store db, string method, string controller, string[] route, JToken body, out int status)
        {
            status = 200;
            var id = route.Length > 0 ? route[0] : null;
            Store.Orders.TryGetValue(controller, out var make);
            var head = Store.Orders.Values.FirstOrDefault(o => o.HeadTable.Equals(controller, IgnoreCase));
            var lines = Store.Orders.Values.FirstOrDefault(o => o.LineTable.Equals(controller, IgnoreCase));
            switch (method)
            {
                case "GET":
                    if (controller.Equals("GetSaleUsers", IgnoreCase))
                        return new Dictionary<string, object> { ["GetSaleUsersResult"] = db.Rows("User") };
                    if (controller.Equals("PushMessage", IgnoreCase) && route.Length >= 2)
                        return db.Put("PushMessage", new JObject { ["Id"] = null, ["Tag"] = route[0], ["MessageContent"] = string.Join("/", route.Skip(1)), ["MessageTime"] = DateTime.Now.ToString("o") });
                    if (controller.Equals("TopSale", IgnoreCase) && route.Length == 0)
                        return db.TopSale();
                    if (controller.Equals("ReceiveReturnQuantity", IgnoreCase) && route.Length == 0)
                        return db.InStock();
                    if (controller.Equals("TableSaleOrder", IgnoreCase) && route.Length == 1)
                        return db.OnTable(id, "SaleOrder");
                    if (route.Length == 0)
                        return db.Rows(controller);
                    if (route.Length == 1)
                        return db.Find(controller, id);
                    if (Store.Logins.ContainsKey(controller) && route.Length <= 3)
                        return route.Length == 2 ? db.Login(controller, route[0], route[1]) : db.Login(controller, route[1], route[2], route[0].StartsWith("Phone:", IgnoreCase) ? route[0].Split(':')[^1] : null);
                    if (controller.Equals("Tag", IgnoreCase) && route.Length == 2)
                        return db.Rows(controller).FirstOrDefault(t => Store.Is(t, "Tag", id));
                    if (controller.Equals("ErrorFix", IgnoreCase) && route.Length == 2)
                        return db.Rows(controller).LastOrDefault(t => Store.Is(t, "Tag", id));
                    if (head != null && route.Length == 2 && route[1].Equals("OnTable", IgnoreCase))
                    {
                        var order = (JObject)db.OnTable(id, controller)?.DeepClone();
                        if (order != null && db.Find("Table", id) is JObject table)
                            order["TableName"] = Store.Text(table, "Name");
                        return order;
                    }
                    if (head != null && route.Length == 2)
                        return db.Rows(controller).FirstOrDefault(o => Store.Is(o, "OrderNo", route[1]));
                    if (controller.Equals("SaleOrder", IgnoreCase) && route.Length == 3 && db.Find(controller, id) is JObject moved)
                    {
                        moved = (JObject)moved.DeepClone();
                        moved["IdTable"] = route[2];
                        return db.Put(controller, moved);
                    }
                    if (controller.Equals("SP_T_Student", IgnoreCase) && route.Length == 2)
                        return db.Rows(controller).Where(s => Store.Is(s, "ParentsPhone", route[1]) && (id == Store.Empty || Store.Is(s, "IdClass", id))).ToList();
                    if (controller.Equals("SP_T_Student", IgnoreCase) && route.Length == 3)
                        return db.Rows(controller).FirstOrDefault(s => Store.Is(s, "Code", id) || Store.Is(s, "Tag", id));
                    if (lines != null && route.Length == 2)
                        return route[1].Equals("group", IgnoreCase) ? Store.Group(db.Lines(lines, id), false) : db.Lines(lines, id);
                    if (lines != null && route.Length == 4)
                        return Store.Group(db.Lines(lines, id), true);
                    if (lines != null && route.Length == 3 && Day(route[0]) is DateTime from && Day(route[1]) is DateTime to)
                        return db.Report(lines, from, to);
                    return new JArray();
                case "POST":
                    if (make != null || body is JObject)
                    {
                        var saved = make != null ? db.Make(make, body as JObject) : db.Put(controller, (JObject)body);
                        status = saved == null ? 400 : 200;
                        return saved;
                    }
                    break;
                case "PUT":
                    if (body is JObject row && db.Find(controller, id) is JObject old)
                    {
                        row["Id"] = old.GetValue("Id", IgnoreCase).DeepClone();
                        return db.Put(controller, row);
                    }
                    status = body is JObject ? 404 : 400;
                    return null;
                case "DELETE":
                    if (!db.Delete(make?.HeadTable ?? controller, id))
                        status = 404;
                    return null;
            }
            status = 400;
            return null;
        }
    }
}
