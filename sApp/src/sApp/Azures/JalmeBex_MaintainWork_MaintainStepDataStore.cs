/*
 * Wraps the backend's MaintainWork_MaintainStep REST resource behind the generic data-store
 * interface, turning each add, read, update and delete call into one HTTP request plus a
 * Newtonsoft.Json conversion. Every method shares the one HttpClient that the constructor points
 * at App.AzureBackendUrl. Add and the collection reads catch failures and return null. Single-item
 * reads, update and delete do not catch, so request errors reach the caller as exceptions.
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
    public class JalmeBex_MaintainWork_MaintainStepDataStore : JalmeBex_IDataStore<JalmeBex_T_MaintainWork_MaintainStep>
    {
        /// <summary>
        /// Created once per store and reused by every request; the paths below resolve against its
        /// BaseAddress.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_MaintainWork_MaintainStep> items;

        public JalmeBex_MaintainWork_MaintainStepDataStore()
        {
            client = new HttpClient();

            // The trailing slash keeps the last segment of the backend URL when a relative path
            // without a leading slash is resolved against it.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");

        }

        public async Task<JalmeBex_T_MaintainWork_MaintainStep> AddItemAsync(JalmeBex_T_MaintainWork_MaintainStep item)
        {
            try
            {
                // A null item returns null without a request, the same result as a failed post, so
                // callers cannot tell the two cases apart.
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                // The item is posted as UTF-8 JSON to the collection path, and the object parsed
                // from the response body is returned, not the item that was passed in.
                var response = await client.PostAsync($"/api/MaintainWork_MaintainStep", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    // Task.Run moves the JSON parse onto a thread-pool thread instead of the
                    // caller's context.
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainWork_MaintainStep>(json));
                }

                // A non-success status gives null rather than an exception.
                return null;
            }
            catch (Exception ex)
            {
                // Errors from serializing, sending or parsing also end here, so this method
                // returns null instead of throwing.
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(JalmeBex_T_MaintainWork_MaintainStep item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            // The item goes to the path keyed by its Id. With no try block, a network failure
            // throws, while a non-success status only yields false.
            var response = await client.PutAsync($"/api/MaintainWork_MaintainStep/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // Only the status code counts; the response body is ignored.
            var response = await client.DeleteAsync($"api/MaintainWork_MaintainStep/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<JalmeBex_T_MaintainWork_MaintainStep> GetItemAsync(Guid id)
        {
            // GetStringAsync throws on a non-success status and nothing catches it here, so a
            // failed lookup reaches the caller as an exception, not null.
            var json = await client.GetStringAsync($"/api/MaintainWork_MaintainStep/{id}");

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainWork_MaintainStep>(json));
        }
        /// <summary>
        /// A call with one string binds to this overload rather than the three-string one, because
        /// C# prefers the candidate that needs no default values filled in.
        /// </summary>
        public async Task<JalmeBex_T_MaintainWork_MaintainStep> GetItemAsync(string sObject = "")
        {
            // With the default empty string the request is "/api/MaintainWork_MaintainStep/", the
            // collection path with a trailing slash.
            var json = await client.GetStringAsync($"/api/MaintainWork_MaintainStep/" + sObject);

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainWork_MaintainStep>(json));
        }

        public async Task<JalmeBex_T_MaintainWork_MaintainStep> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Empty parts still add their slashes, so ("x", "", "") requests
            // "/api/MaintainWork_MaintainStep/x//".
            var json = await client.GetStringAsync($"/api/MaintainWork_MaintainStep/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainWork_MaintainStep>(json));
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<JalmeBex_T_MaintainWork_MaintainStep> GetItemAsync(string[] sObjectArray)
        {
            // For example, { "a", "b" } requests "/api/MaintainWork_MaintainStep/a/b".
            var json = await client.GetStringAsync($"/api/MaintainWork_MaintainStep/" + string.Join("/", sObjectArray));

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainWork_MaintainStep>(json));
        }

        /// <summary>
        /// A null result signals a failed request or parse, while an empty JSON array gives an
        /// empty sequence, so callers must check for null before enumerating.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_MaintainWork_MaintainStep>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/MaintainWork_MaintainStep");

                // Json.NET fills an IEnumerable target with a List, so the sequence is fully
                // loaded and can be enumerated more than once.
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainWork_MaintainStep>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_MaintainWork_MaintainStep>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/MaintainWork_MaintainStep/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainWork_MaintainStep>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_MaintainWork_MaintainStep>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/MaintainWork_MaintainStep/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainWork_MaintainStep>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_MaintainWork_MaintainStep>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array counts as empty, which requests the collection path with a trailing
                // slash.
                var json = await client.GetStringAsync($"/api/MaintainWork_MaintainStep/{string.Join("/", sObjectArray ?? new string[0])}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainWork_MaintainStep>>(json));
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// The dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_MaintainWork_MaintainStep>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // In the format string ':' is the culture's time separator, so the text follows
                // the current culture. When the Uri is built, the space is percent-encoded, and an
                // empty sObject leaves a trailing slash.
                var json = await client.GetStringAsync($"/api/MaintainWork_MaintainStep/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainWork_MaintainStep>>(json));
            }
            catch
            {
                return null;
            }
        }

        public class ItemList
        {
            public IEnumerable<JalmeBex_T_MaintainWork_MaintainStep> rows { get; set; }

        }
    }
}
