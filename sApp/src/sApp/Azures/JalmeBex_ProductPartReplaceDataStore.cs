/*
 * Connects the JalmeBex_IDataStore operations for JalmeBex_T_ProductPartReplace to the
 * /api/ProductPartReplace endpoints. Each method builds a path, sends it through the instance's
 * HttpClient and parses the JSON reply with Newtonsoft.Json. Outgoing records are serialized to
 * UTF-8 JSON for POST and PUT. Exceptions escape from the update, the delete and the single-record
 * reads, but AddItemAsync and the list reads catch them. The many Get overloads share one pattern:
 * their string arguments become slash-separated path segments after the endpoint name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using System.Text;

using sApp.Models;

namespace sApp.Azures
{
    /// <summary>
    /// Data store for JalmeBex_T_ProductPartReplace records, backed by the /api/ProductPartReplace web
    /// API. Failed list reads and failed adds come back as null rather than throwing.
    /// </summary>
    public class JalmeBex_ProductPartReplaceDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductPartReplace>
    {
        /// <summary>
        /// Created once in the constructor and shared by every call made through this store
        /// instance.
        /// </summary>
        private HttpClient client;
        private IEnumerable<JalmeBex_T_ProductPartReplace> items;

        public JalmeBex_ProductPartReplaceDataStore()
        {
            client = new HttpClient();
            // The slash added after App.AzureBackendUrl makes it the base that each relative path
            // is resolved against.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        /// <summary>
        /// The returned object is the one the server echoes in the POST response, so
        /// server-assigned fields are read from it rather than from the argument.
        /// </summary>
        public async Task<JalmeBex_T_ProductPartReplace> AddItemAsync(JalmeBex_T_ProductPartReplace item)
        {
            try
            {
                if (item == null) { return null; }

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ProductPartReplace", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    // Deserialization is pushed onto the thread pool with Task.Run and then
                    // awaited.
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<JalmeBex_T_ProductPartReplace>(json);
                    });
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// The record goes as the PUT body to a URL ending in its Id. The bool reflects a 2xx
        /// status only, and connection failures are not caught, so they propagate as exceptions.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ProductPartReplace item)
        {
            if (item == null ||  item.Id == null) { return false; }

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/ProductPartReplace/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// A 2xx reply yields true and any other status yields false. Exceptions from the request
        /// itself are not caught.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) { return false; }

            var response = await client.DeleteAsync($"api/ProductPartReplace/{id.ToString()}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Since GetStringAsync throws on a non-success status and there is no catch, a failed
        /// lookup surfaces as an exception instead of null.
        /// </summary>
        public async Task<JalmeBex_T_ProductPartReplace> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/ProductPartReplace/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductPartReplace>(json); });
        }

        public async Task<JalmeBex_T_ProductPartReplace> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/ProductPartReplace/" + sObject);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductPartReplace>(json); });
        }

        /// <summary>
        /// Empty arguments still contribute their slashes; for example ("P", "Q", "") requests
        /// /api/ProductPartReplace/P/Q/.
        /// </summary>
        public async Task<JalmeBex_T_ProductPartReplace> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/ProductPartReplace/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductPartReplace>(json); });
        }

        /// <summary>
        /// Passing null throws ArgumentNullException from string.Join, before any HTTP call is
        /// made.
        /// </summary>
        public async Task<JalmeBex_T_ProductPartReplace> GetItemAsync(string[] sObjectArray)
        {
            var json = await client.GetStringAsync("/api/ProductPartReplace/" + string.Join("/", sObjectArray));
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductPartReplace>(json); });
        }

        /// <summary>
        /// A JSON empty array gives an empty sequence, whereas a network, status or parse failure
        /// gives null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductPartReplace>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ProductPartReplace");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartReplace>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Shares its path with GetItemAsync(string) but expects a JSON array; a lone object fails
        /// deserialization and the method returns null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductPartReplace>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ProductPartReplace/" + sObject);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartReplace>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ProductPartReplace>> GetItemsAsync(string sObjectA= "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ProductPartReplace/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartReplace>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ProductPartReplace>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null argument becomes an empty array here, so the request goes to
                // /api/ProductPartReplace/ with a trailing slash.
                var json = await client.GetStringAsync($"/api/ProductPartReplace/{string.Join("/", sObjectArray ?? new string[0])}");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartReplace>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sends a time window as two path segments followed by sObject, and leaves a trailing
        /// slash when sObject is empty.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductPartReplace>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/ProductPartReplace/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartReplace>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Mirrors a JSON object that wraps the records in a rows property.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductPartReplace> rows { get; set; }
        }
    }
}
