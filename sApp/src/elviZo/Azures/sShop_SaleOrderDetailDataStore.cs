/*
 * Client for the backend's SaleOrderDetail routes, moving sShop_T_SaleOrderDetail rows as JSON
 * over one HttpClient created per store. New rows are posted to a nested MakeOrder route. Update
 * and delete address a row by id. The lines of one parent are read as a list through the
 * two-argument GetItemAsync, with the filter as an extra path segment. Add and the parameterless
 * list read return null on any failure, the other reads throw, and the single-Guid lookup throws
 * NotSupportedException.
 */
using Newtonsoft.Json;
using elviZo.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;


namespace elviZo.Azures
{
    public class sShop_SaleOrderDetailDataStore : sShop_IDataStore<sShop_T_SaleOrderDetail>
    {
        /// <summary>
        /// Shared by all calls. The leading slash on each request path resolves it from the host
        /// root of BaseAddress.
        /// </summary>
        HttpClient client;
        IEnumerable<sShop_T_SaleOrderDetail> items;

        public sShop_SaleOrderDetailDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sShop_T_SaleOrderDetail> AddItemAsync(sShop_T_SaleOrderDetail item)
        {
            try
            {
                if (item == null)
                    return null;
                var serializedItem = JsonConvert.SerializeObject(item);
                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
                // Posts to the MakeOrder route under SaleOrderDetail. The reply body,
                // deserialized, is returned as the created row.
                var response = await client.PostAsync($"/api/SaleOrderDetail/MakeOrder", byteContent);
                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_SaleOrderDetail>(json));
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Not wrapped in a try block, so network errors throw instead of returning false.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sShop_T_SaleOrderDetail item)
        {
            if (item == null || item.Id == null)
                return false;
            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
            var response = await client.PutAsync(new Uri($"/api/SaleOrderDetail/{item.Id}", UriKind.Relative), byteContent);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;
            var response = await client.DeleteAsync($"/api/SaleOrderDetail/{id}");
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// filter becomes the last path segment unescaped, after id. A filter containing a slash
        /// adds further segments, and an empty one leaves a trailing slash. The reply is read as a
        /// JSON array of rows.
        /// </summary>
        public async Task<IEnumerable<sShop_T_SaleOrderDetail>> GetItemAsync(Guid id, string filter)
        {
            var json = await client.GetStringAsync($"/api/SaleOrderDetail/{id}/{filter}");
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_SaleOrderDetail>>(json));
        }
        public async Task<sShop_T_SaleOrderDetail> GetItemAsync(String s)
        {
            var json = await client.GetStringAsync("/api/SaleOrderDetail/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_SaleOrderDetail>(json));
        }
        /// <summary>
        /// Failures of any kind come back as null, not as an empty list.
        /// </summary>
        public async Task<IEnumerable<sShop_T_SaleOrderDetail>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync("/api/SaleOrderDetail");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_SaleOrderDetail>>(json); });
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Selected only when an argument is supplied, because a no-argument call binds to the
        /// overload above.
        /// </summary>
        public async Task<IEnumerable<sShop_T_SaleOrderDetail>> GetItemsAsync(string s = "")
        {
            var json = await client.GetStringAsync("/api/SaleOrderDetail/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_SaleOrderDetail>>(json); });
        }
        /// <summary>
        /// Single rows are fetched through the string overload here; this Guid form always throws.
        /// </summary>
        public Task<sShop_T_SaleOrderDetail> GetItemAsync(Guid id)
        {
            throw new NotSupportedException();
        }        

        public class ItemList
        {
            public IEnumerable<sShop_T_SaleOrderDetail> rows { get; set; }
        }

    }
}
