/*
 * Exposes the backend's Product endpoint as a data store of sShop_T_Product, pairing each create,
 * read, update and delete method with the matching HTTP verb on one HttpClient built in the
 * constructor. Objects travel as JSON written and parsed by Newtonsoft.Json, and reply parsing
 * goes through Task.Run onto a thread-pool thread. AddItemAsync and the parameterless
 * GetItemsAsync catch every exception and return null, while the other reads throw when
 * GetStringAsync meets a non-success status.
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
    public class sShop_ProductDataStore : sShop_IDataStore<sShop_T_Product>
    {
        HttpClient client;
        IEnumerable<sShop_T_Product> items;

        public sShop_ProductDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
           
        }

        public async Task<sShop_T_Product> AddItemAsync(sShop_T_Product item)
        {
            try
            {
                if (item == null) return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                // A success status leads to the body being parsed as the stored product; a null
                // item, a failure status or any exception yields null instead.
                var response = await client.PostAsync("/api/Product", content);

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_Product>(json));
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return null;
        }

        public async Task<bool> UpdateItemAsync(sShop_T_Product item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/Product/{item.Id}", content);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // No leading slash here, so the path is resolved under the base address's path, where
            // the other requests start from the host root.
            var response = await client.DeleteAsync($"api/Product/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_T_Product> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/Product/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_Product>(json));
        }

        /// <summary>
        /// s is concatenated unescaped, so a value holding a slash or query characters changes
        /// which resource is requested.
        /// </summary>
        public async Task<sShop_T_Product> GetItemAsync(string s)
        {
            var json = await client.GetStringAsync($"/api/Product/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_Product>(json));
        }

        /// <summary>
        /// Callers must check for null: a network error, failure status or malformed JSON is caught
        /// and reported as null rather than thrown. A call with no arguments binds here rather than
        /// to the overload with a default parameter.
        /// </summary>
        public async Task<IEnumerable<sShop_T_Product>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/Product");
                
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_Product>>(json));
            }
            catch (Exception ex)
            {
                return null;
            }

            
        }

        public async Task<IEnumerable<sShop_T_Product>> GetItemsAsync(string s="")
        {
            var json = await client.GetStringAsync($"/api/Product/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_Product>>(json));
        }

        public class ItemList
        {
            public IEnumerable<sShop_T_Product> rows { get; set; }


        }
        public Task<IEnumerable<sShop_T_Product>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
