/*
 * Sends vendor records to and from the backend at App.AzureBackendUrl over HTTP, behind the
 * sShop_IDataStore<sShop_T_Vendor> contract. One HttpClient created in the constructor serves
 * every call. Create and update send JSON to /api/Vendor routes, and delete targets
 * api/Vendor/{id}. Reads fetch /api/Vendor or /api/Vendor/{key} and deserialize the JSON reply
 * directly with Json.NET, with no text cleanup. Only AddItemAsync turns exceptions into a null
 * result; the other methods let them reach the caller.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using elviZo.Models;

namespace elviZo.Azures
{
    public class sShop_VendorDataStore : sShop_IDataStore<sShop_T_Vendor>
    {

        HttpClient client;

        IEnumerable<sShop_T_Vendor> items;

        public class ItemList
        {
            public IEnumerable<sShop_T_Vendor> rows { get; set; }
        }

        public sShop_VendorDataStore()
        {
            client = new HttpClient();
            // The trailing slash lets relative paths such as api/Vendor/{id} append to the backend
            // URL instead of replacing its last segment.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region INSERT
        public async Task<sShop_T_Vendor> AddItemAsync(sShop_T_Vendor item)
        {
            try
            {
                // A null item, a non-success status or any exception all yield null.
                if (item == null)
                {
                    return null;
                }
                var serializedItem = JsonConvert.SerializeObject(item);
                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync($"/api/Vendor", content);
                if (response.IsSuccessStatusCode)
                {
                    // On success, the reply body is deserialized as the created vendor.
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<sShop_T_Vendor>(json);
                    });
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion


        #region UPDATE
        public async Task<bool> UpdateItemAsync(sShop_T_Vendor item)
        {
            // Without an item or an Id, nothing is sent and false is returned.
            if (item == null || item.Id == null)
            {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);
            // Sent as UTF-8 JSON with an application/json content type. Only the status code of
            // the reply decides the result.
            var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");
            HttpResponseMessage response = null;
            response = await client.PutAsync($"/api/Vendor/{item.Id}", content);

            return response.IsSuccessStatusCode;
        }
        #endregion


        #region DELETE
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }

            // This path has no leading slash, so it is resolved against the BaseAddress path.
            // Request errors propagate to the caller.
            var response = await client.DeleteAsync($"api/Vendor/{id}");

            return response.IsSuccessStatusCode;
        }
        #endregion


        #region READ ID
        public async Task<sShop_T_Vendor> GetItemAsync(Guid id)
        {
            // GetStringAsync throws on a non-success status, so a missing vendor surfaces as an
            // exception rather than as null.
            var getdata = await client.GetStringAsync($"/api/Vendor/{id}");

            var json = getdata;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sShop_T_Vendor>(json);
            });
        }

        public async Task<sShop_T_Vendor> GetItemAsync(string s)
        {
            // Same as the Guid lookup, but the key string is placed into the path as is.
            var getdata = await client.GetStringAsync($"/api/Vendor/{s}");

            var json = getdata;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sShop_T_Vendor>(json);
            });
        }

        #endregion


        #region READ LIST
        public async Task<IEnumerable<sShop_T_Vendor>> GetItemsAsync()
        {
            var getdata = await client.GetStringAsync($"/api/Vendor");

            var json = getdata;
            return await Task.Run(() =>
            {
                // Expects the reply to be a bare JSON array of vendors.
                return JsonConvert.DeserializeObject<IEnumerable<sShop_T_Vendor>>(json);
            });


        }

        public async Task<IEnumerable<sShop_T_Vendor>> GetItemsAsync(String s = "")
        {
            // With the default empty s, the path is /api/Vendor/. Any other value is appended as
            // one more path segment, and the reply must still be a JSON array.
            var getdata = await client.GetStringAsync($"/api/Vendor/{s}");

            var json = getdata;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<sShop_T_Vendor>>(json);
            });


        }

        #endregion
        public Task<IEnumerable<sShop_T_Vendor>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
