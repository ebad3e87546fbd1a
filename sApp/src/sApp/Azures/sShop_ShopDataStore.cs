/*
 * Exposes the backend's /api/Shop resource as a data store of sShop_T_Shop records, sending and
 * reading JSON through Newtonsoft.Json. Each method issues one HTTP request through the instance's
 * own HttpClient. Add returns the server's reply or null, update and delete report the status
 * outcome, and the reads deserialize the response body.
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
    public class sShop_ShopDataStore : sShop_IDataStore<sShop_T_Shop>
    {
        HttpClient client;
        IEnumerable<sShop_T_Shop> items;
        public sShop_ShopDataStore()
        {
            client = new HttpClient();
            // With the trailing slash, a path lacking a leading slash resolves beneath the base
            // URL's path, while a path starting with '/' resolves from the host root.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sShop_T_Shop> AddItemAsync(sShop_T_Shop item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/Shop", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    // The returned object is parsed from the server's reply, not from the
                    // argument, so values the server sets appear only on it.
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_Shop>(json); });
                }

                return null;
            }
            catch (Exception e)
            {
                // Null therefore covers a null argument, a non-success status and any exception
                // raised while sending or parsing.
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(sShop_T_Shop item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/Shop/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/Shop/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_T_Shop> GetItemAsync(Guid id)
        {
            // GetStringAsync throws HttpRequestException on a non-success status, so errors reach
            // the caller instead of yielding null.
            var json = await client.GetStringAsync($"/api/Shop/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_Shop>(json); });
        }

        public async Task<sShop_T_Shop> GetItemAsync(string s)
        {
            // s is appended unescaped: "abc" requests /api/Shop/abc, and null yields /api/Shop/
            // because concatenation treats null as empty.
            var json = await client.GetStringAsync($"/api/Shop/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_Shop>(json); });
        }

        public async Task<IEnumerable<sShop_T_Shop>> GetItemsAsync()
        {
            var json = await client.GetStringAsync($"/api/Shop");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_Shop>>(json); });
        }

        /// <summary>
        /// A call with no argument binds to the parameterless overload, which C# prefers; an
        /// explicit "" reaches here and requests /api/Shop/ with a trailing slash.
        /// </summary>
        public async Task<IEnumerable<sShop_T_Shop>> GetItemsAsync(string s = "")
        {
            var json = await client.GetStringAsync($"/api/Shop/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_Shop>>(json); });
        }

        public class ItemList
        {
            public IEnumerable<sShop_T_Shop> rows { get; set; }
        }
        public Task<IEnumerable<sShop_T_Shop>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
