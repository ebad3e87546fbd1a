/*
 * Reads and writes user records on the remote backend under the api/User route, with
 * Newtonsoft.Json converting them to and from JSON. One HttpClient, created in the constructor
 * with App.AzureBackendUrl as its base address, sends every request. The fetch overloads vary only
 * in how the path is formed, from a Guid, strings, a string array or a date range. Creating and
 * listing report failure as null, whereas fetching one user, updating and deleting pass client
 * exceptions on to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using elviZo.Models;
using System.Net.Http;

namespace elviZo.Azures
{
    public class JalmeBex_UserDataStore : JalmeBex_IDataStore<JalmeBex_T_User>
    {
        HttpClient client;


        public class ItemList
        {
            public IEnumerable<JalmeBex_T_User> rows { get; set; }
        }

        IEnumerable<JalmeBex_T_User> items;

        public JalmeBex_UserDataStore()
        {
            client = new HttpClient();
            // Without the trailing slash, a relative path such as api/User/{id} would replace the
            // last segment of the backend URL instead of being added after it.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Posts the user as UTF-8 JSON and returns the user parsed from the reply. Every failure,
        /// from a null argument to a network or JSON error, comes back as null.
        /// </summary>
        public async Task<JalmeBex_T_User> AddItemAsync(JalmeBex_T_User item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/User", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_User>(json));
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }

        }


        /// <summary>
        /// Only a 2xx reply gives true. A null item or Id short-circuits to false, while exceptions
        /// from PutAsync are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_User item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/User/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // The relative path without a leading slash is resolved under the base address path.
            var response = await client.DeleteAsync($"api/User/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// A non-success status makes GetStringAsync throw, and the exception is not caught, so a
        /// missing user is not reported as null.
        /// </summary>
        public async Task<JalmeBex_T_User> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/User/{id}");


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_User>(json));
        }

        /// <summary>
        /// With the default empty string the request goes to /api/User/; a '/' or '?' in the
        /// argument changes the URL because nothing is escaped.
        /// </summary>
        public async Task<JalmeBex_T_User> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/User/" + sObject);


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_User>(json));
        }

        /// <summary>
        /// Each part is followed by its slash even when empty, so ("a", "b") requests
        /// /api/User/a/b/ with a trailing slash.
        /// </summary>
        public async Task<JalmeBex_T_User> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/User/" + sObjectA + "/" + sObjectB + "/" + sObjectC);


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_User>(json));
        }

        /// <summary>
        /// A null array throws ArgumentNullException from string.Join, and nothing here catches it.
        /// </summary>
        public async Task<JalmeBex_T_User> GetItemAsync(string[] sObjectArray)
        {
            var json = await client.GetStringAsync("/api/User/" + string.Join("/", sObjectArray));


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_User>(json));
        }

        /// <summary>
        /// Returns null instead of throwing on any network, status or parse error, so an empty list
        /// and a failure are distinct.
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
                var json = await client.GetStringAsync("/api/User/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same three-part path as the single-user overload, with errors turned into null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_User>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/User/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A null array falls back to an empty one, giving /api/User/.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_User>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // The array items become the path segments of the request.
                var json = await client.GetStringAsync($"/api/User/{string.Join("/", sObjectArray ?? new string[0])}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// An empty sObject leaves the request ending in a slash after the second date; the dates
        /// are not checked for order.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_User>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are written in the backend's dd-MM-yyyy HH:mm:ss format, so each stays a
                // single path segment.
                var json = await client.GetStringAsync($"/api/User/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }
    }
}
