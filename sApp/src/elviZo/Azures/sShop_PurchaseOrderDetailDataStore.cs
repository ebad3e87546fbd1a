/*
 * Client for the backend's PurchaseOrderDetail routes, reading and writing
 * sShop_T_PurchaseOrderDetail rows as JSON over one HttpClient created per store. Add posts a row
 * and returns the server's copy, or null on any failure. Update and delete put or delete by id and
 * return whether the status was a success. Reads deserialize on a thread-pool task. The detail
 * rows of one parent are fetched as a list through the two-argument GetItemAsync. The single-Guid
 * lookup throws NotSupportedException, so callers must look up single rows by string.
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
    public class sShop_PurchaseOrderDetailDataStore : sShop_IDataStore<sShop_T_PurchaseOrderDetail>
    {
        /// <summary>
        /// Shared by all requests from this store. The leading slash on each request path makes it
        /// resolve from the host root of the BaseAddress.
        /// </summary>
        HttpClient client;
        IEnumerable<sShop_T_PurchaseOrderDetail> items;

        public sShop_PurchaseOrderDetailDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Null item, non-success status and any thrown exception all collapse to a null result, so
        /// a caller cannot tell them apart.
        /// </summary>
        public async Task<sShop_T_PurchaseOrderDetail> AddItemAsync(sShop_T_PurchaseOrderDetail item)
        {
            try
            {
                if (item == null)
                    return null;
                var serializedItem = JsonConvert.SerializeObject(item);
                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
                var response = await client.PostAsync($"/api/PurchaseOrderDetail", byteContent);
                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_PurchaseOrderDetail>(json));
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Exceptions from PutAsync are not caught here, unlike in AddItemAsync.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sShop_T_PurchaseOrderDetail item)
        {
            if (item == null || item.Id == null)
                return false;
            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
            var response = await client.PutAsync(new Uri($"/api/PurchaseOrderDetail/{item.Id}", UriKind.Relative), byteContent);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;
            var response = await client.DeleteAsync($"/api/PurchaseOrderDetail/{id}");
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// The request path is built from id plus the fixed segment all, and filter is not part of
        /// it. The reply is read as a JSON array of rows.
        /// </summary>
        public async Task<IEnumerable<sShop_T_PurchaseOrderDetail>> GetItemAsync(Guid id, string filter)
        {
            var json = await client.GetStringAsync($"/api/PurchaseOrderDetail/{id}/all");
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_PurchaseOrderDetail>>(json));
        }
        /// <summary>
        /// Appends s unescaped to the route and expects a single JSON object back.
        /// </summary>
        public async Task<sShop_T_PurchaseOrderDetail> GetItemAsync(String s)
        {
            var json = await client.GetStringAsync("/api/PurchaseOrderDetail/" + s);
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_PurchaseOrderDetail>(json));
        }
        /// <summary>
        /// Any failure, whether network, status or parsing, comes back as null instead of an empty
        /// list, so callers must check for null before enumerating.
        /// </summary>
        public async Task<IEnumerable<sShop_T_PurchaseOrderDetail>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync("/api/PurchaseOrderDetail");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_PurchaseOrderDetail>>(json); });
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Reached only when an argument is passed, because a call with none binds to the
        /// parameterless overload.
        /// </summary>
        public async Task<IEnumerable<sShop_T_PurchaseOrderDetail>> GetItemsAsync(string s = "")
        {
            var json = await client.GetStringAsync("/api/PurchaseOrderDetail/" + s);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sShop_T_PurchaseOrderDetail>>(json); });
        }
        /// <summary>
        /// Single rows by Guid are not served here; use the string overload or the two-argument
        /// list lookup.
        /// </summary>
        public Task<sShop_T_PurchaseOrderDetail> GetItemAsync(Guid id)
        {
            throw new NotSupportedException();
        }        

        public class ItemList
        {
            public IEnumerable<sShop_T_PurchaseOrderDetail> rows { get; set; }
        }

    }
}
