/*
 * Provides async create, read, update and delete calls for JalmeBex_T_User records over the
 * backend's User route. The constructor builds the one HttpClient the store uses, and each method
 * serializes or parses JSON with Newtonsoft around a single request. The overloads differ only in
 * how the path after /api/User is formed: a Guid, one string, three strings, an array, or a date
 * range with a filter. List reads and AddItemAsync give null on failure, single-item reads throw,
 * and UpdateItemAsync and DeleteItemAsync give false for an error status.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using sApp.Models;
using Newtonsoft.Json;

namespace sApp.Azures
{
    public class JalmeBex_Client_UserDataStore : JalmeBex_Client_IDataStore<JalmeBex_T_User>
    {
        HttpClient client;

        IEnumerable<JalmeBex_T_User> items;
        #region Constructor
        public JalmeBex_Client_UserDataStore()
        {
            client = new HttpClient();
            // The added '/' lets the delete route, written without a leading slash, resolve under
            // the base path instead of replacing its last segment.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        #endregion

        #region method
        /// <summary>
        /// Returns whatever the server sends back for the POST, parsed as a user record; null
        /// covers a null item, a non-2xx status and any exception.
        /// </summary>
        public async Task<JalmeBex_T_User> AddItemAsync(JalmeBex_T_User item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }
                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/User", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_User>(json));
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }

        }

        public async Task<bool> UpdateItemAsync(JalmeBex_T_User item)
        {
            if (item == null || item.Id == null)
            {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);

            // Returns true only for a 2xx status; a failed connection throws out of this method,
            // since nothing here catches it.
            var response = await client.PutAsync($"/api/User/{item.Id}", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }

            var response = await client.DeleteAsync($"api/User/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// There is no catch here, so a non-success status or malformed JSON reaches the caller as
        /// an exception.
        /// </summary>
        public async Task<JalmeBex_T_User> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/User/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_User>(json));
        }

        public async Task<JalmeBex_T_User> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync($"/api/User/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_User>(json));
        }
        /// <summary>
        /// Segments are concatenated unchanged: ("u1", "", "") requests /api/User/u1//, with the
        /// empty values kept as empty segments.
        /// </summary>
        public async Task<JalmeBex_T_User> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync($"/api/User/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_User>(json));
        }

        public async Task<JalmeBex_T_User> GetItemAsync(string[] sObjectArray)
        {
            var json = await client.GetStringAsync($"/api/User/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_User>(json));
        }

        /// <summary>
        /// Returns null, not an empty list, when either the request or the parsing fails.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_User>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/User");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_User>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/User/" + sObject);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_User>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/User/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_User>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // The ?? guard turns a null array into an empty path tail, /api/User/, where the
                // single-item array overload would throw.
                var json = await client.GetStringAsync($"/api/User/{string.Join("/", sObjectArray ?? new string[0])}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The format's ':' is the current culture's time separator, and the space is
        /// percent-escaped in the request URI, so the server receives the dates in that escaped
        /// form.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_User>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment. For
                // example, "03-02-2024 00:00:00".
                var json = await client.GetStringAsync($"/api/User/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }
        #endregion

        public class ItemList
        {
            public IEnumerable<JalmeBex_T_User> rows { get; set; }
        }
    }
}
