/*
 * Reads and writes IOT board records against the backend's /api/IOTBoard endpoint, using one
 * HttpClient per instance and Json.NET for the JSON bodies. Creates use POST, changes use PUT,
 * removals use DELETE, and reads use GET with path segments taken from a Guid, strings, a string
 * array or two dates. The methods share nothing but the client, so callers may invoke them in any
 * order. AddItemAsync and the list reads report failure as null, updates and deletes as false, and
 * single-item reads throw.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace sApp.Azures
{
    public class sHome_T_IOTBoardDataStore : sHome_IDataStore<sApp.Models.sHome_T_IOTBoard>
    {
        HttpClient client;
        IEnumerable<sApp.Models.sHome_T_IOTBoard> items;

        public sHome_T_IOTBoardDataStore()
        {
            // A slash is appended to App.AzureBackendUrl. Paths starting with '/' replace the base
            // path entirely and keep only its scheme and host. The relative delete path instead
            // nests beneath the base path.
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Sends the board as UTF-8 JSON and hands back whatever object the server returns in its
        /// body. The result is null when the item is null, when the status is not a success, or
        /// when sending or parsing throws.
        /// </summary>
        public async Task<Models.sHome_T_IOTBoard> AddItemAsync(Models.sHome_T_IOTBoard item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/IOTBoard", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string result = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_IOTBoard>(result));
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true only for a success status; the body is ignored. Any exception from PutAsync
        /// propagates to the caller.
        /// </summary>
        public async Task<bool> UpdateItemAsync(Models.sHome_T_IOTBoard item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/IOTBoard/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // There is no leading slash here, unlike the other requests, so the URI is resolved
            // under the base address's path.
            var response = await client.DeleteAsync($"api/IOTBoard/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<Models.sHome_T_IOTBoard> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/IOTBoard/{id}");

            // Task.Run moves the Json.NET parse off the calling context. Because there is no try
            // block, a non-success status from GetStringAsync surfaces as an exception.
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_IOTBoard>(json));
        }

        public async Task<Models.sHome_T_IOTBoard> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/IOTBoard/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_IOTBoard>(json));
        }

        /// <summary>
        /// For example, GetItemAsync("x", "y") resolves to this overload and requests
        /// /api/IOTBoard/x/y/. Calling with a single string picks the one-string overload instead,
        /// since that one fills no defaults.
        /// </summary>
        public async Task<Models.sHome_T_IOTBoard> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/IOTBoard/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_IOTBoard>(json));
        }

        public async Task<Models.sHome_T_IOTBoard> GetItemAsync(string[] sObjectArray)
        {
            // Joins the array with '/', so { "x", "y", "z" } becomes /api/IOTBoard/x/y/z.
            var json = await client.GetStringAsync("/api/IOTBoard/" + string.Join("/", sObjectArray));

            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_IOTBoard>(json));
        }

        public async Task<IEnumerable<Models.sHome_T_IOTBoard>> GetItemsAsync()
        {
            try
            {
                // Any exception is swallowed and reported as null, the same result as a body
                // consisting of the JSON null literal.
                var json = await client.GetStringAsync($"/api/IOTBoard");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_IOTBoard>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_IOTBoard>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/IOTBoard/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_IOTBoard>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_IOTBoard>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/IOTBoard/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_IOTBoard>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_IOTBoard>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is replaced by an empty one, so the request becomes /api/IOTBoard/.
                var json = await client.GetStringAsync("/api/IOTBoard/" + string.Join("/", sObjectArray ?? new string[0]));

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_IOTBoard>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_IOTBoard>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The date format is day-month-year and then a 24-hour time. Because no culture is
                // given, ':' follows the current culture's time separator, and the space between
                // date and time stays in the path segment.
                var json = await client.GetStringAsync($"/api/IOTBoard/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_IOTBoard>>(json));
            }
            catch
            {
                return null;
            }
        }

        public class ItemList
        {
            public IEnumerable<sApp.Models.sHome_T_IOTBoard> rows { get; set; }
        }
    }
}
