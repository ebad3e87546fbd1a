/*
 * Sends sShop_T_Table records to and from the backend's /api/Table resource as JSON over HTTP.
 * Writes go through POST, PUT and DELETE, with the record's Id in the path where one is needed.
 * Reads go through GET and are parsed with Newtonsoft.Json. Only add absorbs failures into a null
 * result; the other methods let exceptions from the request reach the caller.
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
    public class sShop_TableDataStore : sShop_IDataStore<sShop_T_Table>
    {
        HttpClient client;
        IEnumerable<sShop_T_Table> items;
        public sShop_TableDataStore()
        {
            client = new HttpClient();
            // The base URL gains a trailing slash so that relative paths without a leading slash
            // append to it rather than replacing its last segment.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sShop_T_Table> AddItemAsync(sShop_T_Table item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/Table", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    // The reply body is read only after a success status; on any other status the
                    // method returns null without reading it.
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_Table>(json); });
                }

                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(sShop_T_Table item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/Table/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            // The outcome is only whether the status was in the 200–299 range; the response body
            // is not inspected.
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/Table/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_T_Table> GetItemAsync(Guid id)
        {
            // A non-success status makes GetStringAsync throw HttpRequestException, which is not
            // caught here.
            var json = await client.GetStringAsync($"/api/Table/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_Table>(json); });
        }

        public async Task<sShop_T_Table> GetItemAsync(string s)
        {
            var json = await client.GetStringAsync($"/api/Table/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_Table>(json); });
        }

        public async Task<IEnumerable<sShop_T_Table>> GetItemsAsync()
        {
            var json = await client.GetStringAsync($"/api/Table");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_Table>>(json); });
        }

        /// <summary>
        /// Reached only when s is passed explicitly, because a no-argument call prefers the
        /// parameterless overload; "" then requests /api/Table/ and "x" requests /api/Table/x.
        /// </summary>
        public async Task<IEnumerable<sShop_T_Table>> GetItemsAsync(string s = "")
        {
            var json = await client.GetStringAsync($"/api/Table/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_Table>>(json); });
        }

        public class ItemList
        {
            /// <summary>
            /// Shape for a JSON object whose rows property carries a list of tables.
            /// </summary>
            public IEnumerable<sShop_T_Table> rows { get; set; }
        }
        public Task<IEnumerable<sShop_T_Table>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
