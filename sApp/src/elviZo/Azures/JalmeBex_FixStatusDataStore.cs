/*
 * Gives typed create, read, update and delete access to the backend's /api/FixStatus route. All
 * methods share the HttpClient built in the constructor and map JalmeBex_T_FixStatus to and from
 * JSON with Newtonsoft.Json. Add and update send the serialized item as the request body.
 * Single-item reads pass exceptions to the caller, and list reads turn every failure into a null
 * result.
 */
using Newtonsoft.Json;
using elviZo.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace elviZo.Azures
{
    public class JalmeBex_FixStatusDataStore : JalmeBex_IDataStore<JalmeBex_T_FixStatus>
    {
        /// <summary>
        /// Per-instance client whose BaseAddress every relative path below is resolved against.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_FixStatus> items;

        public JalmeBex_FixStatusDataStore()
        {
            client = new HttpClient();
            // Reads App.AzureBackendUrl once, so a URL changed later does not reach an existing
            // store.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");

        }

        /// <summary>
        /// Null input, a failed status and a thrown exception all end in a null result.
        /// </summary>
        public async Task<JalmeBex_T_FixStatus> AddItemAsync(JalmeBex_T_FixStatus item)
        {
            try {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                var response = await client.PostAsync($"/api/FixStatus", byteContent);

                // Only a success reply is parsed. Any other status drops to the final return null.
                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_FixStatus>(json));
                }
            }
            catch(Exception ex)
			{
                return null;
			}
            return null;
        }

        /// <summary>
        /// Only the status outcome comes back. An exception from PutAsync is left to propagate.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_FixStatus item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            // The item's Id picks the target record in the path, and its full JSON goes in the
            // body.
            var response = await client.PutAsync($"/api/FixStatus/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/FixStatus/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// No try block: an HTTP error status or unparseable JSON throws to the caller.
        /// </summary>
        public async Task<JalmeBex_T_FixStatus> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/FixStatus/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_FixStatus>(json));
        }

        public async Task<JalmeBex_T_FixStatus> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync($"/api/FixStatus/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_FixStatus>(json));
        }

        /// <summary>
        /// Segments are joined with '/' without checks, so ("x", "y", "") requests
        /// /api/FixStatus/x/y/.
        /// </summary>
        public async Task<JalmeBex_T_FixStatus> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync($"/api/FixStatus/" + sObjectA + @"/" + sObjectB + @"/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_FixStatus>(json));
        }

        public async Task<JalmeBex_T_FixStatus> GetItemAsync(string[] sObjectArray)
        {
            // Unlike the list version below, this join has no null guard, so a null array throws
            // ArgumentNullException.
            var json = await client.GetStringAsync($"/api/FixStatus/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_FixStatus>(json));
        }

        /// <summary>
        /// A parameterless call binds here rather than to the overloads whose parameters all have
        /// defaults.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_FixStatus>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/FixStatus");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_FixStatus>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null on any failure. A JSON literal null also deserializes to null, so null does
        /// not always mean an error.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_FixStatus>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/FixStatus/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_FixStatus>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_FixStatus>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/FixStatus/" + sObjectA + @"/" + sObjectB + @"/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_FixStatus>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_FixStatus>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is replaced by an empty one, which leaves the path as
                // /api/FixStatus/.
                var json = await client.GetStringAsync($"/api/FixStatus/{string.Join("/", sObjectArray ?? new string[0])}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_FixStatus>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The dates use the backend's dd-MM-yyyy HH:mm:ss format, so each date stays a single
        /// path segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_FixStatus>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Because the format's ':' follows the current culture's time separator, the text
                // sent can change with the device culture. The space is escaped as %20 in the
                // request URI.
                var json = await client.GetStringAsync($"/api/FixStatus/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_FixStatus>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Wrapper type with a rows property for a JSON object that carries a list of FixStatus
        /// items.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_FixStatus> rows { get; set; }
        }
    }
}
