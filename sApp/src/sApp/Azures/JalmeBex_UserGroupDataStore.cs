/*
 * Sends user group records to and from the backend's /api/UserGroup routes as JSON, using
 * Newtonsoft.Json in both directions. The constructor prepares a single HttpClient with the
 * backend base address, and every later call reuses it. Add and update send the serialized item,
 * while delete and the reads put identifiers or strings into the path and parse the replies back
 * into models. Only the list reads and the add catch errors and turn them into null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using sApp.Models;
using System.Net.Http;

namespace sApp.Azures
{
    public class JalmeBex_UserGroupDataStore : JalmeBex_IDataStore<sApp.Models.JalmeBex_T_UserGroup>
    {
        /// <summary>
        /// Created once per store and shared by every request; the paths below are resolved against
        /// its BaseAddress.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_UserGroup> items;

        public JalmeBex_UserGroupDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");

        }

        public async Task<JalmeBex_T_UserGroup> AddItemAsync(JalmeBex_T_UserGroup item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync("/api/UserGroup", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    // Blocks on the body read instead of awaiting it; the status has already been
                    // checked as successful here.
                    var json = response.Content.ReadAsStringAsync().Result;
                    // Task.Run moves the JSON parse onto a thread-pool thread, and its result is
                    // then awaited here.
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_UserGroup>(json));
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(JalmeBex_T_UserGroup item)
        {
            // A null item returns false without a request, and a non-success status also returns
            // false, but network exceptions propagate.
            if (item == null || item.Id == null) { return false; }


            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/UserGroup/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(System.Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) { return false; }

            // Written without a leading slash, so it is resolved relative to the BaseAddress path.
            // The other routes begin with '/' and resolve from the host root, which differs when
            // the backend URL carries a path.
            var response = await client.DeleteAsync($"api/UserGroup/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<JalmeBex_T_UserGroup> GetItemAsync(System.Guid id)
        {
            // A non-success status makes GetStringAsync throw, and nothing here catches it, so
            // callers receive the exception instead of null.
            var json = await client.GetStringAsync($"/api/UserGroup/{id}");

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_UserGroup>(json));
        }

        public async Task<JalmeBex_T_UserGroup> GetItemAsync(string sObject ="")
        {
            var json = await client.GetStringAsync("/api/UserGroup/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_UserGroup>(json));
        }

        public async Task<JalmeBex_T_UserGroup> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/UserGroup/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_UserGroup>(json));
        }

        /// <summary>
        /// The array items are joined as path segments.
        /// </summary>
        public async Task<JalmeBex_T_UserGroup> GetItemAsync(string[] sObjectArray)
        {
            // string.Join throws on a null array; {"x", "y"} becomes /api/UserGroup/x/y.
            var json = await client.GetStringAsync("/api/UserGroup/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_UserGroup>(json));
        }

        public async Task<IEnumerable<JalmeBex_T_UserGroup>> GetItemsAsync()
        {
            try
            {
               
                    var json = await client.GetStringAsync("/api/UserGroup");
                    return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_UserGroup>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        /// <summary>
        /// An empty sObject requests /api/UserGroup/, which is not the same path as /api/UserGroup
        /// used by the parameterless overload.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_UserGroup>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/UserGroup/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_UserGroup>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_UserGroup>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                // Empty parts still add slashes, so ("a", "b", "") requests /api/UserGroup/a/b/.
                var json = await client.GetStringAsync("/api/UserGroup/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_UserGroup>>(json));

            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_UserGroup>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                var json = await client.GetStringAsync("/api/UserGroup/" + string.Join("/", sObjectArray ?? new string[0]));

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_UserGroup>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        /// <summary>
        /// The ':' in the date format is replaced by the current culture's time separator, so the
        /// path text follows the thread culture.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_UserGroup>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/UserGroup/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_UserGroup>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        /// <summary>
        /// Returns an already completed task holding null, with no request, whatever id and filter
        /// are passed.
        /// </summary>
        public Task<IEnumerable<JalmeBex_T_UserGroup>> GetItemsAsync(System.Guid id, string filter = "order")
        {
            return Task.FromResult<IEnumerable<JalmeBex_T_UserGroup>>(null);
        }

        public class ItemList
        {
            public IEnumerable<JalmeBex_T_UserGroup> rows { get; set; }
        }
    }
}
