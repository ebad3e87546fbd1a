/*
 * Reads and writes customer records over the backend's /api/Customer REST endpoint, with one
 * HttpClient per instance and Json.NET for serialization. Records are created by POST, updated by
 * PUT using the item's Id, deleted by Guid, and read by GET with a Guid or a string appended to
 * the path. Only the client is shared between calls. AddItemAsync and the parameterless list read
 * turn failures into null, updates and deletes return false on a non-success status, and the other
 * reads let exceptions through.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace sApp.Azures
{
    public class sShop_CustomerDataStore : sShop_IDataStore<sApp.Models.sShop_T_Customer>
    {
        HttpClient client;
        IEnumerable<sApp.Models.sShop_T_Customer> items;

        public sShop_CustomerDataStore()
        {
            // A slash is appended to App.AzureBackendUrl. Every request path here starts with '/',
            // so each one resolves from the host root of this base.
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Posts the customer as UTF-8 JSON and returns the copy parsed from the response body. The
        /// result is null for a null item, a non-success status or any exception.
        /// </summary>
        public async Task<Models.sShop_T_Customer> AddItemAsync(Models.sShop_T_Customer item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/Customer", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string result = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sShop_T_Customer>(result));
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(Models.sShop_T_Customer item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/Customer/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"/api/Customer/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<Models.sShop_T_Customer> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/Customer/{id}");

            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sShop_T_Customer>(json));
        }

        public async Task<Models.sShop_T_Customer> GetItemAsync(string s)
        {
            // The string is appended as one raw path piece. A non-success status throws from
            // GetStringAsync and is not caught.
            var json = await client.GetStringAsync("/api/Customer/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sShop_T_Customer>(json));
        }

        public async Task<IEnumerable<Models.sShop_T_Customer>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/Customer");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sShop_T_Customer>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the parameterless overload, this one has no try block, so request and parse
        /// errors reach the caller. Calling GetItemsAsync() with no argument picks the
        /// parameterless overload, not this one.
        /// </summary>
        public async Task<IEnumerable<Models.sShop_T_Customer>> GetItemsAsync(string s = "")
        {
            var json = await client.GetStringAsync("/api/Customer/" + s);

            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sShop_T_Customer>>(json));
        }

        public class ItemList
        {
            public IEnumerable<sApp.Models.sShop_T_Customer> rows { get; set; }
        }
        public Task<IEnumerable<sShop_T_Customer>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
