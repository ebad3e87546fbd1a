/*
 * Reads and writes sShop_V_TopSale records through the backend's /api/TopSale resource using JSON
 * over HTTP. The constructor points a private HttpClient at App.AzureBackendUrl. Each method then
 * sends one request relative to that address and either parses the reply or reports whether the
 * status was successful.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using sApp.Models;
using Newtonsoft.Json;
using System.Net.Http;

namespace sApp.Azures
{
    public class sShop_TopSaleDataStore : sShop_IDataStore<sShop_V_TopSale>
    {
        HttpClient client;
        IEnumerable<sShop_V_TopSale> items;
        public sShop_TopSaleDataStore()
        {
            client = new HttpClient();
            // The trailing slash keeps the base path intact for relative paths with no leading
            // slash; paths that start with '/' ignore that base path and resolve from the host
            // root.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sShop_V_TopSale> AddItemAsync(sShop_V_TopSale item)
        {
            try
            {
                // Returns before serializing, so no request is made for a null record; callers
                // cannot tell this apart from a failed request.
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/TopSale", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_V_TopSale>(json); });
                }

                return null;
            }
            catch (Exception e)
            {
                // Exceptions from the network call, the status handling or JSON parsing all end as
                // null here.
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(sShop_V_TopSale item)
        {
            // Update needs both a record and an Id, since the Id forms the last path segment of
            // the PUT.
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/TopSale/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/TopSale/{id}");

            // True only for a 2xx status; exceptions thrown by DeleteAsync are not caught.
            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_V_TopSale> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/TopSale/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_V_TopSale>(json); });
        }

        public async Task<sShop_V_TopSale> GetItemAsync(string s)
        {
            var json = await client.GetStringAsync($"/api/TopSale/" + s);
            // s is concatenated as is: "5" requests /api/TopSale/5, and an empty s requests
            // /api/TopSale/ with a trailing slash.
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_V_TopSale>(json); });
        }

        public async Task<IEnumerable<sShop_V_TopSale>> GetItemsAsync()
        {
            var json = await client.GetStringAsync($"/api/TopSale");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_V_TopSale>>(json); });
        }

        public async Task<IEnumerable<sShop_V_TopSale>> GetItemsAsync(string s = "")
        {
            var json = await client.GetStringAsync($"/api/TopSale/" + s);
            // The reply must be a JSON array for this to parse; an object or a failed status
            // raises an exception to the caller.
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_V_TopSale>>(json); });
        }

        public class ItemList
        {
            /// <summary>
            /// Shape for a JSON object whose rows property lists top-sale records.
            /// </summary>
            public IEnumerable<sShop_V_TopSale> rows { get; set; }
        }
        public Task<IEnumerable<sShop_V_TopSale>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
