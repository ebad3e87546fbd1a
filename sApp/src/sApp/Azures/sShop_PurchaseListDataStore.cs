/*
 * Sends purchase lists to the backend's MakePurchaseOrder endpoint and reads them back, using the
 * same JSON-over-HttpClient pattern for create, read, update and delete as the other data stores.
 * The HttpClient is built in the constructor with the app's backend address as base and is the
 * only state the methods use. AddItemAsync returns null on any failure, update and delete return
 * the success flag, and the network reads throw on a failure status; the string lookup answers
 * locally without a request.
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
    public class sShop_PurchaseListDataStore : sShop_IDataStore<sShop_T_PurchaseList>
    {
        HttpClient client;
        HttpClient client2;
        IEnumerable<sShop_T_PurchaseList> items;

        public sShop_PurchaseListDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sShop_T_PurchaseList> AddItemAsync(sShop_T_PurchaseList item)
        {
            try
            {
                if (item == null) return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                // The list is posted as JSON; a success reply is parsed and returned, while a null
                // item, a failure status or an exception gives null.
                var response = await client.PostAsync("/api/MakePurchaseOrder", content);

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_PurchaseList>(json));
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return null;
        }

        public async Task<bool> UpdateItemAsync(sShop_T_PurchaseList item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/MakePurchaseOrder/{item.Id}", content);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // This delete path keeps its leading slash, so it resolves from the host root like the
            // other requests here.
            var response = await client.DeleteAsync($"/api/MakePurchaseOrder/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_T_PurchaseList> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/MakePurchaseOrder/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_PurchaseList>(json));
        }

        /// <summary>
        /// Makes no request and ignores s, returning a new default sShop_T_PurchaseList every time.
        /// </summary>
        public async Task<sShop_T_PurchaseList> GetItemAsync(string s)
        {
            try
            {
                return new sShop_T_PurchaseList();
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<IEnumerable<sShop_T_PurchaseList>> GetItemsAsync()
        {
            var json = await client.GetStringAsync($"/api/MakePurchaseOrder");
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_PurchaseList>>(json));
        }

        /// <summary>
        /// s is added after the slash without escaping; a call with no arguments goes to the
        /// parameterless GetItemsAsync instead of this overload.
        /// </summary>
        public async Task<IEnumerable<sShop_T_PurchaseList>> GetItemsAsync(string s="")
        {
            var json = await client.GetStringAsync($"/api/MakePurchaseOrder/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_PurchaseList>>(json));
        }

        public class ItemList
        {
            public IEnumerable<sShop_T_PurchaseList> rows { get; set; }


        }
        public Task<IEnumerable<sShop_T_PurchaseList>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
