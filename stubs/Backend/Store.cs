// Stands in for the app's REST backend (App.AzureBackendUrl): its tables, kept in memory as JSON rows
// (every field a DataStore sends is kept), and the order writes and views the DataStores read.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend
{
    /// <summary>A Make* route: the body's header and lines fields, their tables and the lines' key to the header.</summary>
    public record Order(string Head, string Lines, string HeadTable, string LineTable, string Fk);

    public class Store
    {
        const StringComparison IgnoreCase = StringComparison.OrdinalIgnoreCase;
        public const string Ok = "Thành công";
        public static readonly string Empty = Guid.Empty.ToString();

        public static readonly Dictionary<string, Order> Orders = new(StringComparer.OrdinalIgnoreCase)
        {
            ["MakeReceiveOrder"] = new("ReceiveOrder", "ReceiveOrderDetailList", "ReceiveOrder", "ReceiveOrderDetailEx", "IdReceiveOrder"),
            ["MakeReturnOrder"] = new("ReturnOrder", "ReturnOrderDetailList", "ReturnOrder", "ReturnOrderDetailEx", "IdReturnOrder"),
            ["MakePromotion"] = new("Promotion", "PromotionDetails", "Promotion", "PromotionDetail", "IdPromotion"),
            ["MakeOrder"] = new("SaleOrder", "SaleList", "SaleOrder", "SaleOrderDetail", "IdSaleOrder"),
            ["MakePurchaseOrder"] = new("PurchaseOrder", "PurchaseList", "PurchaseOrder", "PurchaseOrderDetail", "IdPurchaseOrder"),
        };

        /// <summary>The fields a login name is matched against, per controller.</summary>
        public static readonly Dictionary<string, string[]> Logins = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Customer"] = new[] { "UserName", "Phone" },
            ["User"] = new[] { "Name", "Phone" },
            ["Staff"] = new[] { "Phone", "Name" },
            ["Student"] = new[] { "UserName", "ParentsPhone" },
        };

        readonly Dictionary<string, List<JObject>> tables = new(StringComparer.OrdinalIgnoreCase);

        public List<JObject> Rows(string table) => tables.TryGetValue(table, out var t) ? t : tables[table] = new List<JObject>();

        /// <summary>Reads JSON keeping date strings as sent.</summary>
        public static JToken Parse(string text)
        {
            using var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
            return JToken.ReadFrom(reader);
        }

        /// <summary>Loads {"Controller": [rows], ...}.</summary>
        public void Load(string json)
        {
            foreach (var p in ((JObject)Parse(json)).Properties())
                foreach (var row in p.Value.OfType<JObject>())
                    Put(p.Name, (JObject)row.DeepClone());
        }

        #region Fields
        public static string Text(JToken o, string field)
        {
            var v = (o as JObject)?.GetValue(field, IgnoreCase) as JValue;
            return v?.Value == null ? null : Convert.ToString(v.Value, CultureInfo.InvariantCulture);
        }

        public static bool Is(JToken o, string field, string value) => !string.IsNullOrEmpty(value) && string.Equals(Text(o, field), value, IgnoreCase);

        static decimal Numeric(JToken o, string field) => decimal.TryParse(Text(o, field), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;

        static JValue Num(decimal d) => d == decimal.Truncate(d) ? new JValue((long)d) : new JValue((double)d);

        static DateTime? Date(JToken o, string field) =>
            DateTimeOffset.TryParse(Text(o, field), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.DateTime : null;

        /// <summary>Copies fields ("Target=Source" or "Same") that the row lacks from another row.</summary>
        static void Fill(JObject to, JObject from, params string[] fields)
        {
            foreach (var f in fields)
            {
                var p = f.Split('=');
                if (from?.GetValue(p[^1], IgnoreCase) is JValue v && v.Value != null && string.IsNullOrEmpty(Text(to, p[0])))
                    to[p[0]] = v.DeepClone();
            }
        }

        static List<JObject> Number(List<JObject> rows, long from = 0)
        {
            foreach (var r in rows)
                r["Id"] = ++from;
            return rows;
        }
        #endregion

        #region Rows
        public JObject Find(string table, string id) => Rows(table).FirstOrDefault(r => Is(r, "Id", id));

        /// <summary>Inserts or replaces by Id; an empty Guid or 0 Id gets a new one.</summary>
        public JObject Put(string table, JObject row)
        {
            var rows = Rows(table);
            var id = row.GetValue("Id", IgnoreCase);
            if (id == null || id.Type == JTokenType.Null || id.Type == JTokenType.Integer && (long)id == 0 || Is(row, "Id", Empty))
                row["Id"] = id?.Type == JTokenType.Integer
                    ? rows.Select(r => r.GetValue("Id", IgnoreCase)).Where(v => v?.Type == JTokenType.Integer).Select(v => (long)v).DefaultIfEmpty(0).Max() + 1
                    : Guid.NewGuid().ToString();
            var old = Find(table, Text(row, "Id"));
            var at = old == null ? rows.Count : rows.IndexOf(old);
            if (old != null)
                rows.RemoveAt(at);
            rows.Insert(at, row);
            Seat(table, old, row);
            return row;
        }

        /// <summary>Deletes a row; a header takes its lines with it.</summary>
        public bool Delete(string table, string id)
        {
            var old = Find(table, id);
            if (old == null)
                return false;
            Rows(table).Remove(old);
            foreach (var m in Orders.Values.Where(o => o.HeadTable.Equals(table, IgnoreCase)))
                Rows(m.LineTable).RemoveAll(l => Is(l, m.Fk, id));
            Seat(table, old, null);
            return true;
        }
        #endregion

        #region Tables
        static IEnumerable<string> TableIds(JObject o) =>
            new[] { Text(o, "IdProductSubOwner"), Text(o, "IdTable") }.Where(s => !string.IsNullOrEmpty(s) && s != Empty);

        static bool Open(JObject o) => !Is(o, "IsFinished", "True") && !Is(o, "IsFinish", "True") && Numeric(o, "IdOrderStatus") >= 0;

        /// <summary>The open order sitting on a table.</summary>
        public JObject OnTable(string tableId, string table) =>
            Rows(table).LastOrDefault(o => Open(o) && TableIds(o).Contains(tableId, StringComparer.OrdinalIgnoreCase));

        /// <summary>A table the changed order left or took is free while no open order sits on it.</summary>
        void Seat(string table, JObject old, JObject row)
        {
            if (!table.Equals("ReturnOrder", IgnoreCase) && !table.Equals("SaleOrder", IgnoreCase))
                return;
            foreach (var id in TableIds(old).Concat(TableIds(row)).Distinct(StringComparer.OrdinalIgnoreCase).ToList())
                if (Find("Table", id) is JObject t)
                    t["IsAvailable"] = OnTable(id, "ReturnOrder") == null && OnTable(id, "SaleOrder") == null;
        }
        #endregion

        #region Orders
        /// <summary>Saves header and lines in one call; a header without Quantity or OrderStatus gets its lines' summed Quantity and the Name of the OrderStatus row its IdOrderStatus names. ReturnCode "{sourceOrderId}:{sourceTableId}" merges the source order into this one.</summary>
        public object Make(Order m, JObject body)
        {
            if (body?.GetValue(m.Head, IgnoreCase) is not JObject sent)
                return null;
            var head = (JObject)sent.DeepClone();
            var merge = Text(body, "ReturnCode")?.Split(':');
            Fill(head, Find("Customer", Text(head, "IdProductOwner") ?? Text(head, "IdCustomer")), "CustomerCode=Code", "CustomerName=Name", "CustomerPhone=Phone", "CustomerAddress=Address");
            Fill(head, Find("Table", Text(head, "IdProductSubOwner")), "TableCode=Code", "TableName=Name");
            Fill(head, Find("OrderStatus", Text(head, "IdOrderStatus")), "OrderStatus=Name");
            Put(m.HeadTable, head);
            var id = Text(head, "Id");
            Rows(m.LineTable).RemoveAll(l => Is(l, m.Fk, id));
            var lines = new List<JObject>();
            foreach (var line in (body.GetValue(m.Lines, IgnoreCase) as JArray ?? new JArray()).OfType<JObject>().Select(l => (JObject)l.DeepClone()))
            {
                line["Id"] = Guid.NewGuid().ToString();
                line[m.Fk] = id;
                Fill(line, Find("Product", Text(line, "IdProduct")), "Code", "Name", "Unit", "UnitName", "ImageURI");
                Fill(line, head, "OrderNo", "OrderDate", "OrderDateEx", "IdProductOwner", "CustomerCode", "CustomerName", "IdShop", "IdBranch", "IdOrg");
                Rows(m.LineTable).Add(line);
                lines.Add(line);
            }
            if (string.IsNullOrEmpty(Text(head, "Quantity")))
                head["Quantity"] = Num(lines.Sum(l => Numeric(l, "Quantity")));
            if (merge?.Length == 2 && !Is(head, "Id", merge[0]))
                Delete(m.HeadTable, merge[0]);
            return new Dictionary<string, object> { ["Id"] = head["Id"], [m.Head] = head, [m.Lines] = lines, ["ReturnCode"] = Ok };
        }

        public List<JObject> Lines(Order m, string orderId) => Rows(m.LineTable).Where(l => Is(l, m.Fk, orderId)).ToList();

        /// <summary>One row per product, quantities and amounts summed; numbered rows for the long-Id views.</summary>
        public static List<JObject> Group(IEnumerable<JObject> lines, bool numbered)
        {
            var rows = lines.GroupBy(l => Text(l, "IdProduct") ?? Text(l, "Code")).Select(g =>
            {
                var row = (JObject)g.First().DeepClone();
                row["Quantity"] = Num(g.Sum(l => Numeric(l, "Quantity")));
                row["Amount"] = Num(g.Sum(l => Numeric(l, "Amount")));
                return row;
            }).ToList();
            return numbered ? Number(rows) : rows;
        }

        /// <summary>Lines whose order date falls in [from, to].</summary>
        public List<JObject> Report(Order m, DateTime from, DateTime to) => Number(Rows(m.LineTable)
            .Where(l => (Date(l, "OrderDate") ?? Date(Find(m.HeadTable, Text(l, m.Fk)), "OrderDate")) is DateTime d && d >= from && d <= to)
            .Select(l => (JObject)l.DeepClone()).ToList());

        /// <summary>Lines of the orders in a header table that are not cancelled, with their header's date and customer and the product's names.</summary>
        IEnumerable<JObject> Moves(string headTable, bool input = false)
        {
            var m = Orders.Values.First(o => o.HeadTable.Equals(headTable, IgnoreCase));
            foreach (var l in Rows(m.LineTable))
                if (Find(headTable, Text(l, m.Fk)) is JObject h && Numeric(h, "IdOrderStatus") >= 0)
                {
                    var row = (JObject)l.DeepClone();
                    Fill(row, h, "OrderDate", "OrderDateEx", "IdProductOwner", "CustomerCode", "CustomerName", "IdShop", "IdBranch", "IdOrg");
                    Fill(row, Find("Product", Text(row, "IdProduct")), "Code", "Name", "Unit", "UnitName", "ImageURI", "PriceOut");
                    row["Order"] = Text(h, "Id");
                    row["In"] = input;
                    yield return row;
                }
        }

        static JObject First(IEnumerable<JObject> lines, params string[] fields)
        {
            var row = new JObject();
            foreach (var l in lines)
                Fill(row, l, fields);
            return row;
        }

        /// <summary>Stock moves per order and product: QuantityIn from ReceiveOrder lines, QuantityOut from ReturnOrder lines; then the stored rows.</summary>
        public List<JObject> InStock()
        {
            var rows = Moves("ReceiveOrder", true).Concat(Moves("ReturnOrder")).GroupBy(l => (Text(l, "Order"), Text(l, "IdProduct") ?? Text(l, "Code"))).Select(g =>
            {
                var row = First(g, "OrderDate", "OrderDateEx", "IdProductOwner", "IdProduct", "Code", "Name", "Unit", "UnitName", "StaffCode", "StaffName", "CustomerCode", "CustomerName", "IdShop", "IdBranch", "IdOrg");
                decimal qin = g.Where(l => Is(l, "In", "True")).Sum(l => Numeric(l, "Quantity")), qout = g.Where(l => !Is(l, "In", "True")).Sum(l => Numeric(l, "Quantity"));
                row["QuantityIn"] = Num(qin);
                row["QuantityOut"] = Num(qout);
                row["Quantity"] = Num(qin - qout);
                return row;
            }).ToList();
            var stored = Rows("ReceiveReturnQuantity");
            return Number(rows, stored.Select(r => (long)Numeric(r, "Id")).DefaultIfEmpty(0).Max()).Concat(stored).ToList();
        }

        /// <summary>Sold quantity and amount per product and shop (ReturnOrder and SaleOrder lines), most sold first.</summary>
        public List<JObject> TopSale() => Moves("ReturnOrder").Concat(Moves("SaleOrder"))
            .GroupBy(l => (Text(l, "IdProduct") ?? Text(l, "Code"), Text(l, "IdShop"))).Select(g =>
            {
                var row = First(g, "IdProduct", "Code", "Name", "ImageURI", "PriceOut", "IdShop", "IdBranch", "IdOrg");
                row["Id"] = Guid.TryParse(Text(row, "IdProduct"), out var id) ? id.ToString() : Guid.NewGuid().ToString();
                row["Quantity"] = Num(g.Sum(l => Numeric(l, "Quantity")));
                row["Amount"] = Num(g.Sum(l => Numeric(l, "Amount")));
                return row;
            }).OrderByDescending(r => Numeric(r, "Quantity")).ToList();
        #endregion

        /// <summary>The row whose login name field and Password match; shop limits it to that shop.</summary>
        public JObject Login(string table, string name, string password, string shop = null) =>
            Rows(table).FirstOrDefault(r => Logins[table].Any(f => Is(r, f, name)) && Text(r, "Password") == password && (shop == null || Is(r, "IdShop", shop)));
    }
}
