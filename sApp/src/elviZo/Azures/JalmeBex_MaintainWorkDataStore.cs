/*
 * Calls the backend's MaintainWork REST endpoints, sending and reading JSON with Newtonsoft.Json
 * over one HttpClient per instance, which the constructor points at App.AzureBackendUrl. Creation
 * uses POST, updates PUT and removal DELETE; the read overloads differ only in how they assemble
 * the path after /api/MaintainWork/. AddItemAsync and the list reads swallow exceptions and return
 * null. The single-item reads, UpdateItemAsync and DeleteItemAsync let exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using elviZo.Models;

namespace elviZo.Azures
{
    public class JalmeBex_MaintainWorkDataStore : JalmeBex_IDataStore<JalmeBex_T_MaintainWork>
    {
        /// <summary>
        /// The client lives as long as the store. A request path with a leading slash resolves from
        /// the host root of the slash-terminated BaseAddress. DeleteItemAsync's path lacks that
        /// slash, so it resolves beneath any path in the base URL.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_MaintainWork> items;

        public JalmeBex_MaintainWorkDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region <<< items >>>

        /// <summary>
        /// Gives null for a null item, an unsuccessful status or any exception. A successful call
        /// returns the object parsed from the response body rather than the one passed in.
        /// </summary>
        public async Task<JalmeBex_T_MaintainWork> AddItemAsync(JalmeBex_T_MaintainWork item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/MaintainWork", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainWork>(json));
                }

                return null;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// The Id fills the last path segment and the serialized item is the body. Only the success
        /// flag is returned, and exceptions while sending are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_MaintainWork item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/MaintainWork/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Exceptions are not caught; the result is true only for a 2xx status.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/MaintainWork/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Throws on a non-success status (HttpRequestException from GetStringAsync) or on
        /// unparsable JSON. Callers need their own handling.
        /// </summary>
        public async Task<JalmeBex_T_MaintainWork> GetItemAsync(Guid id)
        {
            string json = await client.GetStringAsync($"/api/MaintainWork/{id}");

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainWork>(json));
        }

        public async Task<JalmeBex_T_MaintainWork> GetItemAsync(string sObject = "")
        {
            string json = await client.GetStringAsync("/api/MaintainWork/" + sObject);

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainWork>(json));
        }

        /// <summary>
        /// Separators stay even when arguments are empty. ("a", "", "") requests
        /// /api/MaintainWork/a// and ("a", "b", "c") requests /api/MaintainWork/a/b/c.
        /// </summary>
        public async Task<JalmeBex_T_MaintainWork> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            string json = await client.GetStringAsync("/api/MaintainWork/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainWork>(json));
        }

        /// <summary>
        /// The array items are the path segments after the controller.
        /// </summary>
        public async Task<JalmeBex_T_MaintainWork> GetItemAsync(String[] sObjectArray)
        {
            // With a null array string.Join throws ArgumentNullException. ["p", "q"] becomes
            // /api/MaintainWork/p/q.
            string json = await client.GetStringAsync("/api/MaintainWork/" + string.Join("/", sObjectArray));

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainWork>(json));
        }

        /// <summary>
        /// A null return means an exception was swallowed or the body was JSON null. An empty array
        /// yields an empty sequence, so the two cases can be told apart.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_MaintainWork>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync("/api/MaintainWork");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainWork>>(json));
            }
            catch
            { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_MaintainWork>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/MaintainWork/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainWork>>(json));
            }
            catch
            { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_MaintainWork>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/MaintainWork/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainWork>>(json));
            }
            catch
            { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_MaintainWork>> GetItemsAsync(String[] sObjectArray)
        {
            try
            {
                // A null array is swapped for an empty one, so the request goes to
                // /api/MaintainWork/ instead of throwing.
                string json = await client.GetStringAsync("/api/MaintainWork/" + string.Join("/", sObjectArray ?? new string[0]));

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainWork>>(json));
            }
            catch
            { return null; }
        }

        /// <summary>
        /// The dates are sent without time zone conversion, and the pattern's ':' uses the current
        /// culture's time separator. An empty sObject leaves a trailing slash.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_MaintainWork>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates are inserted in the backend's dd-MM-yyyy HH:mm:ss form, each one path segment.
                string json = await client.GetStringAsync($"/api/MaintainWork/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainWork>>(json));
            }
            catch
            { return null; }
        }

        #endregion

        #region <<< public class ItemList >>>
        public class ItemList
        {
            /// <summary>
            /// Matches a JSON object whose rows property holds the list; the methods above parse a
            /// bare array instead.
            /// </summary>
            public IEnumerable<JalmeBex_T_MaintainWork> rows { get; set; }
        }
        #endregion

    }
}
