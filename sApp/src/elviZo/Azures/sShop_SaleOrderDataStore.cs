/*
 * Client for the backend's SaleOrder routes, exchanging sShop_V_SaleOrder records as JSON over one
 * HttpClient created per store. Beyond the usual add, update, delete and reads, it exposes table
 * operations. MoveServiceTableAsync and AddUpServiceTableAsync issue GET requests whose path
 * segments carry the ids, and each returns the resulting order. Lookup by table uses a separate
 * TableSaleOrder route. Add and the parameterless list read return null on any failure. The other
 * reads throw on a non-success status, and update and delete return the status as a bool.
 */
using Newtonsoft.Json;
using elviZo.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;


namespace elviZo.Azures
{
    public class sShop_SaleOrderDataStore : sShop_IDataStoreForSaleOrder<sShop_V_SaleOrder>
    {
        /// <summary>
        /// Every request path starts with a slash, so it resolves from the host root of this
        /// BaseAddress.
        /// </summary>
        HttpClient client;
        IEnumerable<sShop_V_SaleOrder> items;

        public sShop_SaleOrderDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Posts to the nested MakeOrder route under SaleOrder, not to the SaleOrder collection
        /// itself. Null item, error status and exceptions all give null.
        /// </summary>
        public async Task<sShop_V_SaleOrder> AddItemAsync(sShop_V_SaleOrder item)
        {
            try
            {
                if (item == null)
                    return null;
                var serializedItem = JsonConvert.SerializeObject(item);
                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
                var response = await client.PostAsync($"/api/SaleOrder/MakeOrder", byteContent);
                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_V_SaleOrder>(json));
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// A network exception here reaches the caller; only the HTTP status is turned into the
        /// bool.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sShop_V_SaleOrder item)
        {
            if (item == null || item.Id == null)
                return false;
            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
            var response = await client.PutAsync(new Uri($"/api/SaleOrder/{item.Id}", UriKind.Relative), byteContent);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;
            var response = await client.DeleteAsync($"/api/SaleOrder/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_V_SaleOrder> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/SaleOrder/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_V_SaleOrder>(json));
        }
        /// <summary>
        /// Only idTable goes into the request, on the TableSaleOrder route; action does not affect
        /// the URL.
        /// </summary>
        public async Task<sShop_V_SaleOrder> GetItemAsync(Guid idTable, Int64 action)
        {
            var json = await client.GetStringAsync($"/api/TableSaleOrder/{idTable}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_V_SaleOrder>(json));
        }
        /// <summary>
        /// s is appended unescaped, so an s that contains slashes reaches the same multi-segment
        /// routes as the table operations below.
        /// </summary>
        public async Task<sShop_V_SaleOrder> GetItemAsync(String s)
        {
            var json = await client.GetStringAsync("/api/SaleOrder/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_V_SaleOrder>(json));
        }
        /// <summary>
        /// Returns null rather than an empty sequence when the request or parsing fails.
        /// </summary>
        public async Task<IEnumerable<sShop_V_SaleOrder>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync("/api/SaleOrder");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_V_SaleOrder>>(json); });
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Runs only with an explicit argument; a call without one binds to the parameterless
        /// overload.
        /// </summary>
        public async Task<IEnumerable<sShop_V_SaleOrder>> GetItemsAsync(string s = "")
        {
            var json = await client.GetStringAsync("/api/SaleOrder/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_V_SaleOrder>>(json); });
        }
        public Task<IEnumerable<sShop_V_SaleOrder>> GetItemAsync(Guid id, string filter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The server tells these routes apart only by the number of segments after SaleOrder: one
        /// is a single order, two is AddUpServiceTableAsync, three is this move. The filter
        /// argument is not sent. The reply is read as the updated order.
        /// </summary>
        public async Task<sShop_V_SaleOrder> MoveServiceTableAsync(Guid id, Guid idTableOld, Guid idTableNew, string filter)
        {
            
            var json = await client.GetStringAsync($"/api/SaleOrder/{id}/{idTableOld}/{idTableNew}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_V_SaleOrder>(json));
        }
        /// <summary>
        /// Destination id comes first and source id second in the path, so swapping the arguments
        /// swaps the roles on the server.
        /// </summary>
        public async Task<sShop_V_SaleOrder> AddUpServiceTableAsync(Guid idSaleOrderDes, Guid idSaleOrderSource)
        {

            var json = await client.GetStringAsync($"/api/SaleOrder/{idSaleOrderDes}/{idSaleOrderSource}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_V_SaleOrder>(json));
        }
        public class ItemList
        {
            public IEnumerable<sShop_V_SaleOrder> rows { get; set; }
        }

    }
}
