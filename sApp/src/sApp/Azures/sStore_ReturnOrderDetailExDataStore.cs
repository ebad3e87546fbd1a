/*
 * Wraps the backend's ReturnOrderDetailEx REST route as an sStore_IDataStore of
 * sStore_T_ReturnOrderDetailEx, and each call makes one HTTP request whose JSON is handled by
 * Json.NET. One HttpClient, built in the constructor against App.AzureBackendUrl, serves every
 * method of an instance. Writes send the item as a JSON body. Reads build the URL path from a
 * Guid, strings, a string array or dates, then parse the reply on a thread-pool task. AddItemAsync
 * and most list reads return null on failure, UpdateItemAsync and DeleteItemAsync return false on
 * a non-success status, and the single-item reads let exceptions reach the caller.
 */
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using XLabs.Enums;

namespace sApp.Azures
{
    public class sStore_ReturnOrderDetailExDataStore : sStore_IDataStore<sStore_T_ReturnOrderDetailEx>
    {
        /// <summary>
        /// Created once per store instance and reused by every request below.
        /// </summary>
        HttpClient client;
        IEnumerable<sStore_T_ReturnOrderDetailEx> items;

        public sStore_ReturnOrderDetailExDataStore()
        {
            client = new HttpClient();
            // App.AzureBackendUrl is read only here, so changing it later does not affect a store
            // that already exists.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sStore_T_ReturnOrderDetailEx> AddItemAsync(sStore_T_ReturnOrderDetailEx item)
        {
            try
            {
                // A null item gives null without any request, the same value returned for an HTTP
                // or parse failure.
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/ReturnOrderDetailEx", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    // On success the method returns the object parsed from the server's reply
                    // body, not the item that was passed in.
                    string result = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrderDetailEx>(result));
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                // Any exception from sending, reading or deserializing ends here as null.
                return null;
            }

        }

        public async Task<bool> UpdateItemAsync(sStore_T_ReturnOrderDetailEx item)
        {
            // Returns false with no request when the item or its Id is null; otherwise the item is
            // PUT to a path ending in its Id, and network errors throw because nothing here
            // catches them.
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/ReturnOrderDetailEx/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // This path has no leading slash, so it resolves under the BaseAddress path; the paths
            // that start with '/' resolve from the host root instead.
            var response = await client.DeleteAsync($"api/ReturnOrderDetailEx/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sStore_T_ReturnOrderDetailEx> GetItemAsync(Guid id)
        {
            // GetStringAsync throws HttpRequestException on a non-success status, and with no
            // catch here that exception reaches the caller.
            var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrderDetailEx>(json));
        }

        public async Task<IEnumerable<sStore_T_ReturnOrderDetailEx>> GetItemsAsync(Guid id, string filter)
        {
            // With no catch, a failed request or bad JSON throws to the caller, unlike the list
            // reads below that return null; an id with filter "open" requests
            // '/api/ReturnOrderDetailEx/{id}/open'.
            var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx/{id}/{filter}");
            return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrderDetailEx>>(json));
        }

        public async Task<sStore_T_ReturnOrderDetailEx> GetItemAsync(String sObject = "")
        {
            // sObject is appended without escaping, so a '/' inside it adds path segments; the
            // default empty value requests '/api/ReturnOrderDetailEx/'.
            var json = await client.GetStringAsync("/api/ReturnOrderDetailEx/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrderDetailEx>(json));
        }
        public async Task<sStore_T_ReturnOrderDetailEx> GetItemAsync(String sObjectA = "", String sObjectB = "", String sObjectC = "")
        {
            // Empty parts keep their slashes: A = "x" with B and C left empty requests
            // '/api/ReturnOrderDetailEx/x//'.
            var json = await client.GetStringAsync("/api/ReturnOrderDetailEx/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrderDetailEx>(json));
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<sStore_T_ReturnOrderDetailEx> GetItemAsync(String[] sObjectArray)
        {
            // {"a", "b"} requests '/api/ReturnOrderDetailEx/a/b'; a null array makes string.Join
            // throw ArgumentNullException, which reaches the caller.
            var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrderDetailEx>(json));
        }

        public async Task<IEnumerable<sStore_T_ReturnOrderDetailEx>> GetItemsAsync()
        {
            try
            {
                // A call with no arguments binds here rather than to the all-optional overloads,
                // because C# prefers the candidate that needs no default values.
                var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrderDetailEx>>(json));
            }
            catch
            {
                // Any failure, including the exception GetStringAsync throws for a non-success
                // status, becomes null, so callers must check for null as well as for an empty
                // sequence.
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReturnOrderDetailEx>> GetItemsAsync(String sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ReturnOrderDetailEx/" + sObject);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrderDetailEx>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the other list reads, the reply is parsed as sStore_T_G_ReturnOrderDetailEx; the
        /// id always fills the first segment, so A = "a" alone requests
        /// '/api/ReturnOrderDetailEx/{id}/a//'.
        /// </summary>
        public async Task<IEnumerable<sStore_T_G_ReturnOrderDetailEx>> GetItemsAsync(Guid id, String sObjectA = "", String sObjectB = "", String sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx/{id}/{sObjectA}/{sObjectB}/{sObjectC}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_G_ReturnOrderDetailEx>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReturnOrderDetailEx>> GetItemsAsync(String sObjectA = "", String sObjectB = "", String sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ReturnOrderDetailEx/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrderDetailEx>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReturnOrderDetailEx>> GetItemsAsync(String[] sObjectArray)
        {
            try
            {
                // A null array counts as empty and requests '/api/ReturnOrderDetailEx/' instead of
                // throwing.
                var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrderDetailEx>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// HH gives 24-hour time, no time-zone conversion is done, and ':' in the format is the
        /// current culture's time separator; the space in each segment is escaped when the request
        /// Uri is built.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReturnOrderDetailEx>> GetItemsAsync(DateTime fromDate, DateTime toDate, String sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrderDetailEx>>(json));
            }
            catch
            {
                return null;
            }
        }

        public class ItemList
        {
            /// <summary>
            /// Matches a JSON object whose "rows" property holds an array of items.
            /// </summary>
            public IEnumerable<sStore_T_ReturnOrderDetailEx> rows { get; set; }

        }

    }
}
