/*
 * Provides an HTTP client-side store for sShop_T_Unit records against the backend's /api/Unit
 * resource, exchanging JSON through Newtonsoft.Json. Add posts the record and returns the server's
 * parsed reply, or null on any failure. Update and delete return the status outcome, and the get
 * methods fetch by Guid, by raw path suffix or as a whole list.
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
    public class sShop_UnitDataStore : sShop_IDataStore<sShop_T_Unit>
    {
        HttpClient client;
        IEnumerable<sShop_T_Unit> items;
        public sShop_UnitDataStore()
        {
            // A new HttpClient is created per store instance, with App.AzureBackendUrl captured
            // only at construction.
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sShop_T_Unit> AddItemAsync(sShop_T_Unit item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/Unit", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    // The result comes from the reply body, so fields the server fills in appear
                    // on it rather than on the argument.
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_Unit>(json); });
                }

                return null;
            }
            catch (Exception e)
            {
                // Any failure in the try block yields null, the same value returned for a null
                // argument or a non-success status.
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(sShop_T_Unit item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            // Sends the whole record as the body, with its Id formatted into the path.
            var response = await client.PutAsync($"/api/Unit/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/Unit/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_T_Unit> GetItemAsync(Guid id)
        {
            // The Guid is formatted in its default hyphenated form in the path; a non-success
            // status throws from GetStringAsync.
            var json = await client.GetStringAsync($"/api/Unit/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_Unit>(json); });
        }

        public async Task<sShop_T_Unit> GetItemAsync(string s)
        {
            var json = await client.GetStringAsync($"/api/Unit/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_Unit>(json); });
        }

        public async Task<IEnumerable<sShop_T_Unit>> GetItemsAsync()
        {
            var json = await client.GetStringAsync($"/api/Unit");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_Unit>>(json); });
        }

        public async Task<IEnumerable<sShop_T_Unit>> GetItemsAsync(string s = "")
        {
            // Runs only when s is passed, since a call with no argument binds to the parameterless
            // overload; "" requests /api/Unit/ and "x" requests /api/Unit/x.
            var json = await client.GetStringAsync($"/api/Unit/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_Unit>>(json); });
        }

        public class ItemList
        {
            /// <summary>
            /// Shape for a JSON object whose rows property holds a unit list.
            /// </summary>
            public IEnumerable<sShop_T_Unit> rows { get; set; }
        }
        public Task<IEnumerable<sShop_T_Unit>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
