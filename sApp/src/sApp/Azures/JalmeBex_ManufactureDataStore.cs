/*
 * Maps the backend's Manufacture REST resource onto the generic data-store interface, so each
 * operation becomes one HTTP request whose body is converted to and from JSON with
 * Newtonsoft.Json. The constructor builds a single HttpClient based on App.AzureBackendUrl, and
 * every method sends through it. Add and the list reads turn failures into null. Update, delete
 * and the single-item reads let exceptions from the request propagate to the caller.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net.Http;
using sApp.Models;

using Newtonsoft.Json;
using System.Text;

namespace sApp.Azures
{
    public class JalmeBex_ManufactureDataStore : JalmeBex_IDataStore<JalmeBex_T_Manufacture>
    {
        /// <summary>
        /// Shared by all methods of this store; request paths are resolved against the BaseAddress
        /// set in the constructor.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_Manufacture> items;

        public JalmeBex_ManufactureDataStore()
        {
            client = new HttpClient();

            // Ending the base URI with a slash keeps its last path segment when a relative path
            // that has no leading slash is combined with it.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");

        }

        public async Task<JalmeBex_T_Manufacture> AddItemAsync(JalmeBex_T_Manufacture item)
        {
            try
            {
                // A null item gives null without any request, the same value a failed post
                // returns.
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                // The returned object is parsed from the server's response body, not the item that
                // was passed in.
                var response = await client.PostAsync($"/api/Manufacture", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    // The parse runs on the thread pool through Task.Run instead of on the
                    // caller's context.
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Manufacture>(json));
                }

                // A non-success status is reported as null, not as an exception.
                return null;
            }
            catch (Exception ex)
            {
                // Any error while serializing, sending or parsing also becomes null, so callers
                // see null for every kind of failure.
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(JalmeBex_T_Manufacture item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            // Sends a PUT to the path built from the item's Id. Only a non-success status maps to
            // false; a failed connection throws, because there is no catch.
            var response = await client.PutAsync($"/api/Manufacture/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // Only the status code decides the result; the response body is not read.
            var response = await client.DeleteAsync($"api/Manufacture/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<JalmeBex_T_Manufacture> GetItemAsync(Guid id)
        {
            // No catch here: GetStringAsync throws on a non-success status, so a failed lookup
            // surfaces as an exception.
            var json = await client.GetStringAsync($"/api/Manufacture/{id}");

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Manufacture>(json));
        }
        /// <summary>
        /// One-string calls bind here rather than to the three-string overload, since C# prefers a
        /// candidate that fills in no defaults.
        /// </summary>
        public async Task<JalmeBex_T_Manufacture> GetItemAsync(string sObject = "")
        {
            // The default empty string requests "/api/Manufacture/", the collection path with a
            // trailing slash.
            var json = await client.GetStringAsync($"/api/Manufacture/" + sObject);

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Manufacture>(json));
        }

        public async Task<JalmeBex_T_Manufacture> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Slashes are added even for empty parts, so ("x", "", "") requests
            // "/api/Manufacture/x//".
            var json = await client.GetStringAsync($"/api/Manufacture/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Manufacture>(json));
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<JalmeBex_T_Manufacture> GetItemAsync(string[] sObjectArray)
        {
            // For example, { "a", "b" } requests "/api/Manufacture/a/b".
            var json = await client.GetStringAsync($"/api/Manufacture/" + string.Join("/", sObjectArray));

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Manufacture>(json));
        }

        /// <summary>
        /// Returns null when the request or the parse fails, but an empty sequence for an empty
        /// JSON array, so callers should test for null first.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Manufacture>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/Manufacture");

                // Json.NET materializes an IEnumerable target as a List, so the result is already
                // fully read.
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Manufacture>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_Manufacture>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/Manufacture/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Manufacture>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_Manufacture>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/Manufacture/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Manufacture>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Manufacture>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is treated as empty, giving the collection path with a trailing
                // slash.
                var json = await client.GetStringAsync($"/api/Manufacture/{string.Join("/", sObjectArray ?? new string[0])}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Manufacture>>(json));
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Manufacture>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // ':' in the format is the current culture's time separator, so the text depends
                // on that culture. The space is percent-encoded when the Uri is built, and an
                // empty sObject leaves a trailing slash.
                var json = await client.GetStringAsync($"/api/Manufacture/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Manufacture>>(json));
            }
            catch
            {
                return null;
            }
        }

        public class ItemList
        {
            public IEnumerable<JalmeBex_T_Manufacture> rows { get; set; }

        }
    }
}
