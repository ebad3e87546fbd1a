/*
 * Sends sShop_T_SaleList records to the backend's MakeOrder routes and reads them back as JSON.
 * Add, update, delete, get-by-Guid and the list reads all go through client, with paths rooted at
 * /api/MakeOrder. The string lookup instead goes through client2 and passes its key as the query
 * parameter s. Add and the string lookup turn every failure into null. The other reads and writes
 * let exceptions propagate, and update and delete report the status as a bool.
 */
using Newtonsoft.Json;
using elviZo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;


namespace elviZo.Azures
{
    public class sShop_SaleListDataStore : sShop_IDataStore<sShop_T_SaleList>
    {
        /// <summary>
        /// Its base ends in a slash, and its request paths begin with one, so they resolve from the
        /// host root.
        /// </summary>
        HttpClient client;
        /// <summary>
        /// client2 is rooted at the api path and serves the string lookup.
        /// </summary>
        HttpClient client2;
        IEnumerable<sShop_T_SaleList> items;

        public sShop_SaleListDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
            client2 = new HttpClient();
            // The trailing slash matters: a relative path with no leading slash, such as
            // MakeOrder?s=x, resolves against the api segment and becomes api/MakeOrder?s=x.
            client2.BaseAddress = new Uri($"{App.AzureBackendUrl}/api/");
        }
      
        public async Task<sShop_T_SaleList> AddItemAsync(sShop_T_SaleList item)
        {
            try
            {
                if (item == null)
                    return null;
                var serializedItem = JsonConvert.SerializeObject(item);
                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
                // Posts to MakeOrder rather than a SaleList path. On success it returns the record
                // deserialized from the reply.
                var response = await client.PostAsync($"/api/MakeOrder", byteContent);
                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_SaleList>(json));
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public async Task<bool> UpdateItemAsync(sShop_T_SaleList item)
        {
            if (item == null || item.Id == null)
                return false;
            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
            // Passes the path as a string rather than a Uri. HttpClient resolves it against
            // BaseAddress the same way.
            var response = await client.PutAsync($"/api/MakeOrder/{item.Id}", byteContent);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;
            var response = await client.DeleteAsync($"/api/MakeOrder/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_T_SaleList> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/MakeOrder/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_SaleList>(json));
        }
        /// <summary>
        /// Any exception, including a non-success status or JSON that does not fit
        /// sShop_T_SaleList, yields null.
        /// </summary>
        public async Task<sShop_T_SaleList> GetItemAsync(String s)
        {
            try {
                // s goes into the query string unescaped. For example, s = a&b reaches the server
                // as s=a plus a separate parameter b.
                var json = await client2.GetStringAsync("MakeOrder?s=" + s);
                if (json.Contains("Existing"))
                {
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_SaleList>(json));
                }
                else
                {
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_SaleList>(json));
                }
            }
            catch (Exception e) {
                return null;
            }
            
        }
        /// <summary>
        /// No try block: a failed request or bad JSON throws to the caller.
        /// </summary>
        public async Task<IEnumerable<sShop_T_SaleList>> GetItemsAsync()
        {
            var json = await client.GetStringAsync("/api/MakeOrder");
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_SaleList>>(json));
        }
        /// <summary>
        /// The optional default does not make this the target of a no-argument call; that binds to
        /// the overload above.
        /// </summary>
        public async Task<IEnumerable<sShop_T_SaleList>> GetItemsAsync(string s="")
        {
            var json = await client.GetStringAsync("/api/MakeOrder/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_SaleList>>(json));
        }
        public Task<IEnumerable<sShop_T_SaleList>> GetItemAsync(Guid id, string filter)
        {
            throw new NotSupportedException();
        }

        public class ItemList
        {
            public IEnumerable<sShop_T_SaleList> rows { get; set; }
        }

    }
}
