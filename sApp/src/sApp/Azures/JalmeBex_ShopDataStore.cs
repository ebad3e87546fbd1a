/*
 * Wraps the backend's /api/Shop REST resource for shop records: each call builds a path, sends it
 * through one HttpClient rooted at App.AzureBackendUrl, and turns the JSON reply into
 * JalmeBex_T_Shop objects with Newtonsoft.Json. The add, update and delete calls send or target a
 * single item, while the read overloads differ only in how they assemble the path segments after
 * /api/Shop. AddItemAsync and every GetItemsAsync overload catch exceptions and return null,
 * whereas UpdateItemAsync, DeleteItemAsync and the GetItemAsync overloads let network and status
 * errors reach the caller.
 */
using Newtonsoft.Json;
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text;

namespace sApp.Azures
{
    /// <summary>
    /// Quản lý dữ liệu.
    /// </summary>
    public class JalmeBex_ShopDataStore : JalmeBex_IDataStore<JalmeBex_T_Shop>
    {
        /// <summary>
        /// One client per store instance, shared by every call; its BaseAddress is set once in the
        /// constructor, and HttpClient rejects a change to it after the first request has been
        /// sent.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_Shop> items;

        public JalmeBex_ShopDataStore()
        {
            client = new HttpClient();
            // With the trailing slash, a relative path that starts with "/" resolves from the host
            // root, while one without it is appended after any path the base address carries.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<JalmeBex_T_Shop> AddItemAsync(JalmeBex_T_Shop item)
        {
            try
            {
                if (item == null)
                    return null;
                var serializedItem = JsonConvert.SerializeObject(item);
                // The item goes out as a UTF-8 JSON body; on success the returned object is parsed
                // from the server's reply, not taken from the argument.
                var response = await client.PostAsync($"/api/Shop", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    string content = await response.Content.ReadAsStringAsync();
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_Shop>(content); });
                }
                return null;
            }
            catch (Exception)
            {
                // Null here covers network errors, serialization errors and malformed replies
                // alike, on top of the null input and non-success cases above.
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(JalmeBex_T_Shop item)
        {
            if (item == null)
                return false;
            var serializedItem = JsonConvert.SerializeObject(item);
            // The record's Id becomes the last path segment; PutAsync does not throw on an error
            // status, so a rejected update yields false, while a network failure still throws.
            var response = await client.PutAsync($"/api/Shop/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;
            // This path has no leading slash, so it is appended after the base address's path
            // rather than starting at the host root.
            var response = await client.DeleteAsync($"api/Shop/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<JalmeBex_T_Shop> GetItemAsync(Guid id)
        {
            // GetStringAsync throws HttpRequestException on a non-success status and nothing here
            // catches it, so a not-found reply reaches the caller as an exception, not null.
            var json = await client.GetStringAsync($"/api/Shop/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_Shop>(json); });
        }
        public async Task<JalmeBex_T_Shop> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/Shop/" + sObject);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_Shop>(json); });
        }

        public async Task<JalmeBex_T_Shop> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Empty parts stay as empty segments: with sObjectA "x" and the others left as "", the
            // path becomes "/api/Shop/x//".
            var json = await client.GetStringAsync("/api/Shop/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_Shop>(json); });
        }

        public async Task<JalmeBex_T_Shop> GetItemAsync(string[] sObjectArray)
        {
            // string.Join throws ArgumentNullException for a null array, so callers must pass one;
            // an empty array gives "/api/Shop/".
            var json = await client.GetStringAsync("/api/Shop/" + string.Join("/", sObjectArray));
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_Shop>(json); });
        }

        public async Task<IEnumerable<JalmeBex_T_Shop>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/Shop");
                // Parsing runs on a thread-pool task; a JSON null reply gives a null sequence, the
                // same result the catch returns on failure.
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Shop>>(json); });
            }
            catch { return null; }
            
        }
        public async Task<IEnumerable<JalmeBex_T_Shop>> GetItemsAsync(string sObject = "") 
        {
            try
            {
                var json = await client.GetStringAsync("/api/Shop/" + sObject);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Shop>>(json); });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_Shop>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Shop/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Shop>>(json); });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_Shop>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is swapped for an empty one, so the request goes to "/api/Shop/"
                // instead of throwing inside the try.
                var json = await client.GetStringAsync("/api/Shop/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Shop>>(json); });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_Shop>> GetItemsAsync(System.DateTime fromDate, System.DateTime toDate, string sObject = "")
        {
            // In the date format, ':' is the current culture's time separator, so the path text
            // depends on the device culture; an empty sObject leaves the path ending in a slash.
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/Shop/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Shop>>(json); });
            }
            catch { return null; }
        }

        /// <summary>
        /// Gives a shape for a JSON object whose "rows" field is an array of shop records.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_Shop> rows { get; set; }
        }
    }
}
