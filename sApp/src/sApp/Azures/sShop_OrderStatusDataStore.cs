/*
 * Wraps the backend's OrderStatus REST endpoint as a data store: each operation sends
 * sShop_T_OrderStatus objects as JSON on the one HttpClient and parses replies back with
 * Newtonsoft.Json. The client is created in the constructor with the app's backend address as base
 * and is the only state the calls share, so they can come in any order. Failures surface
 * differently: AddItemAsync turns every problem into null, update and delete report the status as
 * a bool, and the reads let GetStringAsync throw on a non-success status.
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
    public class sShop_OrderStatusDataStore : sShop_IDataStore<sShop_T_OrderStatus>
    {
        HttpClient client;
        IEnumerable<sShop_T_OrderStatus> items;

        public sShop_OrderStatusDataStore()
        {
            client = new HttpClient();
            // A trailing slash is appended to the base address; request paths that begin with a
            // slash keep only its scheme and host and replace any path it has.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Returns the record as the server sends it back; null means the input was null, the
        /// status was not a success, or sending or parsing threw.
        /// </summary>
        public async Task<sShop_T_OrderStatus> AddItemAsync(sShop_T_OrderStatus item)
        {
            try
            {
                if (item == null) return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                var response = await client.PostAsync("/api/OrderStatus", content);

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_OrderStatus>(json));
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return null;
        }

        public async Task<bool> UpdateItemAsync(sShop_T_OrderStatus item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/OrderStatus/{item.Id}", content);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // Unlike the other calls, this path has no leading slash, so it resolves beneath the
            // base address's own path rather than from the host root.
            var response = await client.DeleteAsync($"api/OrderStatus/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_T_OrderStatus> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/OrderStatus/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_OrderStatus>(json));
        }

        public async Task<sShop_T_OrderStatus> GetItemAsync(string s)
        {
            var json = await client.GetStringAsync($"/api/OrderStatus/"+s);
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_OrderStatus>(json));
        }

        public async Task<IEnumerable<sShop_T_OrderStatus>> GetItemsAsync()
        {
            var json =await client.GetStringAsync($"/api/OrderStatus");
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_OrderStatus>>(json));
        }

        /// <summary>
        /// Appends s unescaped; with the default empty string the path ends in a trailing slash. A
        /// call with no arguments binds to the parameterless overload above, not to this one.
        /// </summary>
        public async Task<IEnumerable<sShop_T_OrderStatus>> GetItemsAsync(string s="")
        {
            var json = await client.GetStringAsync($"/api/OrderStatus/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_OrderStatus>>(json));
        }

        public class ItemList
        {
            public IEnumerable<sShop_T_OrderStatus> rows { get; set; }


        }
        public Task<IEnumerable<sShop_T_OrderStatus>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
