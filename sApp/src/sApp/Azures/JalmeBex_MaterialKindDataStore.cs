/*
 * Exposes the backend's MaterialKind REST resource through the generic data-store interface. Each
 * method sends one HTTP request on a shared HttpClient and converts bodies to and from JSON with
 * Newtonsoft.Json. The constructor fixes the client's base address from App.AzureBackendUrl before
 * any call. The add method and the collection reads report failure as null. Single-item reads,
 * update and delete pass request exceptions through to the caller.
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
    public class JalmeBex_MaterialKindDataStore : JalmeBex_IDataStore<JalmeBex_T_MaterialKind>
    {
        /// <summary>
        /// Reused by every request of this store; the BaseAddress set below is the root that
        /// request paths are resolved against.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_MaterialKind> items;

        public JalmeBex_MaterialKindDataStore()
        {
            client = new HttpClient();

            // The trailing slash stops a relative path that has no leading slash from replacing
            // the last segment of the backend URL.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");

        }

        public async Task<JalmeBex_T_MaterialKind> AddItemAsync(JalmeBex_T_MaterialKind item)
        {
            try
            {
                // Null input short-circuits to null without a request, indistinguishable from a
                // failed post.
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                // The item is sent as UTF-8 JSON; what comes back is the object parsed from the
                // response body, not the instance that was passed in.
                var response = await client.PostAsync($"/api/MaterialKind", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    // Task.Run performs the deserialization on a thread-pool thread instead of the
                    // caller's context.
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaterialKind>(json));
                }

                // A non-success status ends as null, not as an exception.
                return null;
            }
            catch (Exception ex)
            {
                // Failures in serialization, the request or parsing are all caught here and also
                // return null.
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(JalmeBex_T_MaterialKind item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            // The PUT targets the path built from the item's Id. A non-success status gives false,
            // but a transport failure throws, since nothing catches it.
            var response = await client.PutAsync($"/api/MaterialKind/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // The result depends only on the status code; the response body is discarded.
            var response = await client.DeleteAsync($"api/MaterialKind/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<JalmeBex_T_MaterialKind> GetItemAsync(Guid id)
        {
            // GetStringAsync throws on a non-success status and there is no catch, so callers get
            // an exception rather than null for a failed lookup.
            var json = await client.GetStringAsync($"/api/MaterialKind/{id}");

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaterialKind>(json));
        }
        /// <summary>
        /// A single string argument selects this overload over the three-string one, because C#
        /// prefers the candidate needing no defaults.
        /// </summary>
        public async Task<JalmeBex_T_MaterialKind> GetItemAsync(string sObject = "")
        {
            // Left at its default, this requests "/api/MaterialKind/", the collection path with a
            // trailing slash.
            var json = await client.GetStringAsync($"/api/MaterialKind/" + sObject);

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaterialKind>(json));
        }

        public async Task<JalmeBex_T_MaterialKind> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Empty parts keep their separators, so ("x", "", "") requests
            // "/api/MaterialKind/x//".
            var json = await client.GetStringAsync($"/api/MaterialKind/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaterialKind>(json));
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<JalmeBex_T_MaterialKind> GetItemAsync(string[] sObjectArray)
        {
            // For example, { "a", "b" } requests "/api/MaterialKind/a/b".
            var json = await client.GetStringAsync($"/api/MaterialKind/" + string.Join("/", sObjectArray));

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaterialKind>(json));
        }

        /// <summary>
        /// Null means the request or the parse failed, while an empty JSON array yields an empty
        /// sequence, so test for null before enumerating.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_MaterialKind>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/MaterialKind");

                // Json.NET creates a List for an IEnumerable target, so the sequence is already in
                // memory and can be enumerated repeatedly.
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaterialKind>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_MaterialKind>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/MaterialKind/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaterialKind>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_MaterialKind>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/MaterialKind/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaterialKind>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_MaterialKind>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is treated as empty, requesting the collection path with a trailing
                // slash.
                var json = await client.GetStringAsync($"/api/MaterialKind/{string.Join("/", sObjectArray ?? new string[0])}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaterialKind>>(json));
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_MaterialKind>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // ':' stands for the current culture's time separator, so the path text varies
                // with culture. The space is percent-encoded by Uri, and an empty sObject ends the
                // path with a slash.
                var json = await client.GetStringAsync($"/api/MaterialKind/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaterialKind>>(json));
            }
            catch
            {
                return null;
            }
        }

        public class ItemList
        {
            public IEnumerable<JalmeBex_T_MaterialKind> rows { get; set; }

        }
    }
}
