/*
 * Calls the backend's MaintainPhase REST endpoints, sending and reading JSON with Newtonsoft.Json
 * over one HttpClient per instance, which the constructor points at App.AzureBackendUrl.
 * AddItemAsync posts, UpdateItemAsync puts and DeleteItemAsync deletes; the read overloads differ
 * only in how they build the path after /api/MaintainPhase/. AddItemAsync and the list reads turn
 * any exception into null. The single-item reads, UpdateItemAsync and DeleteItemAsync let
 * exceptions reach the caller.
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
    public class JalmeBex_MaintainPhaseDataStore : JalmeBex_IDataStore<JalmeBex_T_MaintainPhase>
    {
        /// <summary>
        /// BaseAddress ends in a slash. Paths that start with a slash resolve from the host root
        /// and drop any path in the base URL. DeleteItemAsync's path has no leading slash, so it
        /// resolves under that path.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_MaintainPhase> items;

        public JalmeBex_MaintainPhaseDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region <<< items >>>

        /// <summary>
        /// Returns null for a null item, a non-success status or any exception, including network
        /// and JSON errors. Otherwise it returns the item parsed from the response body, not the
        /// instance passed in.
        /// </summary>
        public async Task<JalmeBex_T_MaintainPhase> AddItemAsync(JalmeBex_T_MaintainPhase item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/MaintainPhase", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainPhase>(json));
                }

                return null;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Sends the whole item as the JSON body with its Id in the path. Exceptions from sending
        /// are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_MaintainPhase item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/MaintainPhase/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Returns true only for a 2xx status; exceptions propagate.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/MaintainPhase/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// A non-success status makes GetStringAsync throw HttpRequestException, and bad JSON
        /// throws from the deserializer, so callers must catch both.
        /// </summary>
        public async Task<JalmeBex_T_MaintainPhase> GetItemAsync(Guid id)
        {
            string json = await client.GetStringAsync($"/api/MaintainPhase/{id}");

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainPhase>(json));
        }

        public async Task<JalmeBex_T_MaintainPhase> GetItemAsync(string sObject = "")
        {
            string json = await client.GetStringAsync("/api/MaintainPhase/" + sObject);

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainPhase>(json));
        }

        /// <summary>
        /// Empty arguments keep their separators. ("a", "", "") requests /api/MaintainPhase/a// and
        /// ("a", "b", "c") requests /api/MaintainPhase/a/b/c.
        /// </summary>
        public async Task<JalmeBex_T_MaintainPhase> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            string json = await client.GetStringAsync("/api/MaintainPhase/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainPhase>(json));
        }

        /// <summary>
        /// The array items are the path segments after the controller.
        /// </summary>
        public async Task<JalmeBex_T_MaintainPhase> GetItemAsync(String[] sObjectArray)
        {
            // A null array makes string.Join throw ArgumentNullException. ["a", "b"] gives
            // /api/MaintainPhase/a/b.
            string json = await client.GetStringAsync("/api/MaintainPhase/" + string.Join("/", sObjectArray));

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_MaintainPhase>(json));
        }

        /// <summary>
        /// A null result comes from a swallowed exception or a literal null body. An empty JSON
        /// array gives an empty sequence, so an empty list is distinguishable from a failure.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_MaintainPhase>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync("/api/MaintainPhase");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainPhase>>(json));
            }
            catch
            { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_MaintainPhase>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/MaintainPhase/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainPhase>>(json));
            }
            catch
            { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_MaintainPhase>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/MaintainPhase/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainPhase>>(json));
            }
            catch
            { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_MaintainPhase>> GetItemsAsync(String[] sObjectArray)
        {
            try
            {
                // A null array becomes an empty one, which requests /api/MaintainPhase/ with a
                // trailing slash instead of throwing.
                string json = await client.GetStringAsync("/api/MaintainPhase/" + string.Join("/", sObjectArray ?? new string[0]));

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainPhase>>(json));
            }
            catch
            { return null; }
        }

        /// <summary>
        /// The dates are formatted as given, with no time zone conversion. The ':' in the pattern
        /// is the current culture's time separator. An empty sObject leaves a trailing slash.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_MaintainPhase>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates are inserted in the backend's dd-MM-yyyy HH:mm:ss form, each one path segment.
                string json = await client.GetStringAsync($"/api/MaintainPhase/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_MaintainPhase>>(json));
            }
            catch
            { return null; }
        }

        #endregion

        #region <<< public class ItemList >>>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_MaintainPhase> rows { get; set; }
        }
        #endregion

    }
}
