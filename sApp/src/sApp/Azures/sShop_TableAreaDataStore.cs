/*
 * Maps create, read, update and delete on sShop_T_TableArea records onto HTTP calls against the
 * backend's /api/TableArea resource, with request bodies serialized as UTF-8 JSON. The constructor
 * fixes the base address once. Every method then builds a path from it, sends a single request,
 * and either deserializes the body or returns whether the status code was a success.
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
    public class sShop_TableAreaDataStore : sShop_IDataStore<sShop_T_TableArea>
    {
        HttpClient client;
        IEnumerable<sShop_T_TableArea> items;
        public sShop_TableAreaDataStore()
        {
            // Each instance creates its own HttpClient and reads App.AzureBackendUrl only here, so
            // a later change to that value does not affect an existing store.
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sShop_T_TableArea> AddItemAsync(sShop_T_TableArea item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/TableArea", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_TableArea>(json); });
                }

                return null;
            }
            catch (Exception e)
            {
                // Every exception in the try block, including connection failures and malformed
                // reply JSON, is turned into a null result.
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(sShop_T_TableArea item)
        {
            // Returns false without contacting the server when there is no record, or no Id to
            // place in the path.
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/TableArea/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // This path has no leading slash, so it resolves under any path segment of the base
            // URL. The other methods' leading-slash paths resolve from the host root instead.
            var response = await client.DeleteAsync($"api/TableArea/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_T_TableArea> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/TableArea/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_TableArea>(json); });
        }

        public async Task<sShop_T_TableArea> GetItemAsync(string s)
        {
            // s is inserted raw, so "7" requests /api/TableArea/7, and a '/' or '?' inside s
            // changes the route or starts a query.
            var json = await client.GetStringAsync($"/api/TableArea/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<sShop_T_TableArea>(json); });
        }

        public async Task<IEnumerable<sShop_T_TableArea>> GetItemsAsync()
        {
            var json = await client.GetStringAsync($"/api/TableArea");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_TableArea>>(json); });
        }

        public async Task<IEnumerable<sShop_T_TableArea>> GetItemsAsync(string s = "")
        {
            var json = await client.GetStringAsync($"/api/TableArea/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_TableArea>>(json); });
        }
        public Task<IEnumerable<sShop_T_TableArea>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
