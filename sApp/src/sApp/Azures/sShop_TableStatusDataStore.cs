/*
 * Acts as the HTTP-backed store for sShop_T_TableStatus records, talking to /api/TableStatus on
 * the backend named by App.AzureBackendUrl. Records leave as UTF-8 JSON and come back through
 * Newtonsoft.Json. Each call is a single request on the instance's HttpClient, and no other state
 * carries between calls.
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
    public class sShop_TableStatusDataStore : sShop_IDataStore<sShop_T_TableStatus>
    {
        HttpClient client;
        IEnumerable<sShop_T_TableStatus> items;
        public sShop_TableStatusDataStore()
        {
            // Each store instance builds its own HttpClient here instead of sharing one.
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sShop_T_TableStatus> AddItemAsync(sShop_T_TableStatus item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/TableStatus", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    // Deserializes the server's reply, so values the server assigned appear on the
                    // returned object and not on the argument.
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_TableStatus>(json); });
                }

                return null;
            }
            catch (Exception e)
            {
                // Catching here makes add report failure as null rather than throwing, unlike
                // update, delete and the reads.
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(sShop_T_TableStatus item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            // The Id is formatted into the path, as /api/TableStatus/{Id}, and the whole record is
            // sent again as the body.
            var response = await client.PutAsync($"/api/TableStatus/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // Without a leading slash this path sits under any path segment of the base URL,
            // whereas the other methods' '/api/TableStatus' paths resolve from the host root.
            var response = await client.DeleteAsync($"api/TableStatus/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_T_TableStatus> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/TableStatus/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_TableStatus>(json); });
        }

        public async Task<sShop_T_TableStatus> GetItemAsync(string s)
        {
            // A null s gives /api/TableStatus/, since concatenating null adds nothing.
            var json = await client.GetStringAsync($"/api/TableStatus/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_TableStatus>(json); });
        }

        public async Task<IEnumerable<sShop_T_TableStatus>> GetItemsAsync()
        {
            var json = await client.GetStringAsync($"/api/TableStatus");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_TableStatus>>(json); });
        }

        public async Task<IEnumerable<sShop_T_TableStatus>> GetItemsAsync(string s = "")
        {
            var json = await client.GetStringAsync($"/api/TableStatus/" + s);
            // The body must be a JSON array; a single object makes DeserializeObject throw, and
            // that exception reaches the caller.
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_TableStatus>>(json); });
        }
        public Task<IEnumerable<sShop_T_TableStatus>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
