/*
 * Serves sShop_T_ProductGroup records from the backend's ProductGroup endpoint, with each
 * data-store method mapping to one HTTP request on the HttpClient the constructor creates. Bodies
 * are JSON written and read by Newtonsoft.Json. Only AddItemAsync traps exceptions, turning them
 * into null; update and delete report success as a bool, and the reads throw through
 * GetStringAsync on a failure status or from the parser on bad JSON.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using sApp.Models;

namespace sApp.Azures
{
    public class sShop_ProductGroupDataStore : sShop_IDataStore<sShop_T_ProductGroup>
    {
        HttpClient client;
        IEnumerable<sShop_T_ProductGroup> items;

        public sShop_ProductGroupDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sShop_T_ProductGroup> AddItemAsync(sShop_T_ProductGroup item)
        {
            try
            {
                if (item == null) return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                // Null is the answer for a null item, a non-success reply, or any exception while
                // sending or parsing, so callers cannot tell those cases apart.
                var response = await client.PostAsync("/api/ProductGroup", content);

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_ProductGroup>(json));
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return null;
        }

        public async Task<bool> UpdateItemAsync(sShop_T_ProductGroup item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            // The Id goes into the route, and only the success status is reported back; the reply
            // body is not read.
            var response = await client.PutAsync($"/api/ProductGroup/{item.Id}", content);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // Relative path without the leading slash: it resolves under any path in the base
            // address instead of at the host root like the other calls.
            var response = await client.DeleteAsync($"api/ProductGroup/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_T_ProductGroup> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/ProductGroup/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_ProductGroup>(json));
        }

        public async Task<sShop_T_ProductGroup> GetItemAsync(string s)
        {
            var json = await client.GetStringAsync($"/api/ProductGroup/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_ProductGroup>(json));
        }

        public async Task<IEnumerable<sShop_T_ProductGroup>> GetItemsAsync()
        {
            var json = await client.GetStringAsync($"/api/ProductGroup");
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_ProductGroup>>(json));
        }

        /// <summary>
        /// With s left empty, the request goes to the collection path plus a trailing slash; a bare
        /// GetItemsAsync() call picks the parameterless overload instead.
        /// </summary>
        public async Task<IEnumerable<sShop_T_ProductGroup>> GetItemsAsync(string s="")
        {
            var json = await client.GetStringAsync($"/api/ProductGroup/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_ProductGroup>>(json));
        }

        public class ItemList
        {
            public IEnumerable<sShop_T_ProductGroup> rows { get; set; }


        }
        public Task<IEnumerable<sShop_T_ProductGroup>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
