/*
 * Wraps the backend's PurchaseOrder REST routes for sShop_V_PurchaseOrder. Each working method
 * builds a path under /api/PurchaseOrder, sends it through the store's one HttpClient, and turns
 * the JSON reply into model objects with Json.NET. Writes send the item as UTF-8 JSON. Reads fetch
 * the body with GetStringAsync and deserialize it on a thread-pool task. Failures surface in three
 * ways. AddItemAsync and the parameterless GetItemsAsync return null on any exception. Update and
 * delete report the HTTP status as a bool. The other reads let a non-success status or bad JSON
 * throw to the caller.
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
    public class sShop_PurchaseOrderDataStore : sShop_IDataStore<sShop_V_PurchaseOrder>
    {
        /// <summary>
        /// The constructor creates this client once, and every call on the store shares it. Its
        /// BaseAddress ends in a slash, and every request path here starts with one, so each path
        /// resolves from the host root.
        /// </summary>
        HttpClient client;
        IEnumerable<sShop_V_PurchaseOrder> items;

        public sShop_PurchaseOrderDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Gives null for a null item, for a non-success status, or for any exception while sending
        /// or parsing. On success it returns a new object deserialized from the response body, not
        /// the instance passed in.
        /// </summary>
        public async Task<sShop_V_PurchaseOrder> AddItemAsync(sShop_V_PurchaseOrder item)
        {
            try
            {
                if (item == null)
                    return null;
                var serializedItem = JsonConvert.SerializeObject(item);
                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
                var response = await client.PostAsync($"/api/PurchaseOrder", byteContent);
                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_V_PurchaseOrder>(json));
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// No try block here, so a network failure throws to the caller, while an HTTP error status
        /// only yields false.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sShop_V_PurchaseOrder item)
        {
            if (item == null || item.Id == null)
                return false;
            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
            var response = await client.PutAsync(new Uri($"/api/PurchaseOrder/{item.Id}", UriKind.Relative), byteContent);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;
            var response = await client.DeleteAsync($"/api/PurchaseOrder/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_V_PurchaseOrder> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/PurchaseOrder/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_V_PurchaseOrder>(json));
        }
        /// <summary>
        /// s is appended without escaping, so a slash or query text in it becomes part of the
        /// route.
        /// </summary>
        public async Task<sShop_V_PurchaseOrder> GetItemAsync(String s)
        {
            var json = await client.GetStringAsync("/api/PurchaseOrder/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_V_PurchaseOrder>(json));
        }
        public async Task<IEnumerable<sShop_V_PurchaseOrder>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync("/api/PurchaseOrder");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_V_PurchaseOrder>>(json); });
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// A call with no argument binds to the parameterless overload above, so this one runs only
        /// with an explicit s. Passing an empty string requests the collection path with a trailing
        /// slash.
        /// </summary>
        public async Task<IEnumerable<sShop_V_PurchaseOrder>> GetItemsAsync(string s = "")
        {
            var json = await client.GetStringAsync("/api/PurchaseOrder/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_V_PurchaseOrder>>(json); });
        }
        public Task<IEnumerable<sShop_V_PurchaseOrder>> GetItemAsync(Guid id, string filter)
        {
            throw new NotSupportedException();
        }

        public class ItemList
        {
            public IEnumerable<sShop_V_PurchaseOrder> rows { get; set; }
        }

    }
}
