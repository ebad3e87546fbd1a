/*
 * Maps the backend's TableArea REST route onto sStore_IDataStore for sStore_TableArea, and every
 * method sends one HTTP request through the HttpClient the constructor creates for
 * App.AzureBackendUrl. Adds and updates send the area as JSON. Reads put a Guid, strings, an array
 * or a date range into the URL path and parse the reply with Json.NET on a thread-pool task. Adds
 * and list reads give null on failure, updates and deletes give false on a non-success status, and
 * single-item reads throw.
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
    public class sStore_T_TableAreaDataStore : sStore_IDataStore<sStore_TableArea>
    {
        HttpClient client;
        IEnumerable<sStore_TableArea> items;

        public sStore_T_TableAreaDataStore()
        {
            client = new HttpClient();
            // Built once per instance from the URL current at construction; the trailing '/'
            // matters only for the one path below that has no leading slash.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sStore_TableArea> AddItemAsync(sStore_TableArea item)
        {
            try
            {
                // Null input returns null before any request, the same as a failed post.
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/TableArea", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    // On success the server's reply is parsed and returned in place of the area
                    // that was passed in.
                    string result = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sStore_TableArea>(result));
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                // Any exception during the post or the parse is reported only as null.
                return null;
            }

        }

        public async Task<bool> UpdateItemAsync(sStore_TableArea item)
        {
            // A null area or Id gives false without a request; otherwise the area is PUT at
            // '/api/TableArea/{Id}', and network exceptions pass to the caller.
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/TableArea/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // This relative path resolves under the BaseAddress path, unlike the '/api/TableArea'
            // paths, which begin at the host root.
            var response = await client.DeleteAsync($"api/TableArea/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sStore_TableArea> GetItemAsync(Guid id)
        {
            // A non-success status throws HttpRequestException out of GetStringAsync, and it is
            // not caught here.
            var json = await client.GetStringAsync($"/api/TableArea/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_TableArea>(json));
        }

        public async Task<sStore_TableArea> GetItemAsync(String sObject = "")
        {
            var json = await client.GetStringAsync("/api/TableArea/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_TableArea>(json));
        }
        public async Task<sStore_TableArea> GetItemAsync(String sObjectA = "", String sObjectB = "", String sObjectC = "")
        {
            // Each empty part still contributes a '/', so A = "x" alone requests
            // '/api/TableArea/x//'.
            var json = await client.GetStringAsync("/api/TableArea/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_TableArea>(json));
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<sStore_TableArea> GetItemAsync(String[] sObjectArray)
        {
            // {"a", "b"} requests '/api/TableArea/a/b'; a null array throws ArgumentNullException
            // to the caller.
            var json = await client.GetStringAsync($"/api/TableArea/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_TableArea>(json));
        }

        public async Task<IEnumerable<sStore_TableArea>> GetItemsAsync()
        {
            try
            {
                // A call with no arguments resolves to this overload, since the optional-parameter
                // overloads would need defaults.
                var json = await client.GetStringAsync($"/api/TableArea");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_TableArea>>(json));
            }
            catch
            {
                // Failure of any kind, including a non-success status, comes back as null instead
                // of an exception.
                return null;
            }
        }

        public async Task<IEnumerable<sStore_TableArea>> GetItemsAsync(String sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/TableArea/" + sObject);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_TableArea>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sStore_TableArea>> GetItemsAsync(String sObjectA = "", String sObjectB = "", String sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/TableArea/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_TableArea>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_TableArea>> GetItemsAsync(String[] sObjectArray)
        {
            try
            {
                // A null array is turned into an empty one, requesting '/api/TableArea/'.
                var json = await client.GetStringAsync($"/api/TableArea/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_TableArea>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
        /// </summary>
        public async Task<IEnumerable<sStore_TableArea>> GetItemsAsync(DateTime fromDate, DateTime toDate, String sObject = "")
        {
            try
            {
                // HH is 24-hour time and ':' follows the current culture's time separator; the
                // dates are formatted as given, with no time-zone conversion.
                var json = await client.GetStringAsync($"/api/TableArea/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_TableArea>>(json));
            }
            catch
            {
                return null;
            }
        }

        public class ItemList
        {
            /// <summary>
            /// Holds the items of a JSON object shaped as {"rows": [...]}.
            /// </summary>
            public IEnumerable<sStore_TableArea> rows { get; set; }

        }

        public Task<IEnumerable<sStore_TableArea>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
