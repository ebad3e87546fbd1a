/*
 * Maps the ProductPartOnTag REST endpoints onto the JalmeBex_IDataStore contract. Each call turns
 * into an HTTP request on one HttpClient held by the instance, and each JSON reply is turned back
 * into JalmeBex_T_ProductPartOnTag objects with Newtonsoft.Json. Writes send the record as UTF-8
 * JSON with an application/json content type. The single-record reads, the update and the delete
 * let HTTP and parse exceptions reach the caller, while AddItemAsync and every list read turn them
 * into null. The lookup overloads differ only in how they build the path after
 * /api/ProductPartOnTag/, joining their string arguments with slashes.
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
    /// Data store for JalmeBex_T_ProductPartOnTag records, backed by the /api/ProductPartOnTag web
    /// API. Failed list reads and failed adds come back as null rather than throwing.
    /// </summary>
    public class JalmeBex_ProductPartOnTagDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag>
    {
        /// <summary>
        /// A single client is created per store instance in the constructor, and every request from
        /// this instance reuses it.
        /// </summary>
        private HttpClient client;
        private IEnumerable<JalmeBex_T_ProductPartOnTag> items;

        public JalmeBex_ProductPartOnTagDataStore()
        {
            client = new HttpClient();
            // A slash is appended to App.AzureBackendUrl to form the base address that each
            // relative request path is resolved against.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        /// <summary>
        /// Returns the record parsed from the POST response body, not the instance passed in, so
        /// values the server fills in appear only on the returned object.
        /// </summary>
        public async Task<JalmeBex_T_ProductPartOnTag> AddItemAsync(JalmeBex_T_ProductPartOnTag item)
        {
            try
            {
                if (item == null) { return null; }

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ProductPartOnTag", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    // The JSON parse runs on a thread-pool thread through Task.Run, and its result
                    // is awaited before returning.
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<JalmeBex_T_ProductPartOnTag>(json);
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
        /// Sends the whole record by PUT to the path ending in its Id and reports only whether the
        /// status was in the 2xx range. Unlike AddItemAsync, transport errors are not caught here
        /// and surface as exceptions.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ProductPartOnTag item)
        {
            if (item == null ||  item.Id == null) { return false; }

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/ProductPartOnTag/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// True only for a 2xx reply to the DELETE; a failed connection throws instead of returning
        /// false.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) { return false; }

            var response = await client.DeleteAsync($"api/ProductPartOnTag/{id.ToString()}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// GetStringAsync throws on a non-success status and nothing here catches it, so the caller
        /// receives an exception rather than null.
        /// </summary>
        public async Task<JalmeBex_T_ProductPartOnTag> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/ProductPartOnTag/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductPartOnTag>(json); });
        }

        public async Task<JalmeBex_T_ProductPartOnTag> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/ProductPartOnTag/" + sObject);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductPartOnTag>(json); });
        }

        /// <summary>
        /// All three arguments are joined with slashes even when some are empty, so ("A", "", "")
        /// requests /api/ProductPartOnTag/A//.
        /// </summary>
        public async Task<JalmeBex_T_ProductPartOnTag> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/ProductPartOnTag/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductPartOnTag>(json); });
        }

        /// <summary>
        /// A null array makes string.Join throw ArgumentNullException before any request is sent.
        /// </summary>
        public async Task<JalmeBex_T_ProductPartOnTag> GetItemAsync(string[] sObjectArray)
        {
            var json = await client.GetStringAsync($"/api/ProductPartOnTag/" + string.Join("/", sObjectArray));
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductPartOnTag>(json); });
        }

        /// <summary>
        /// Reads the whole collection from the bare endpoint. An empty JSON array gives an empty
        /// sequence, while any failure gives null, so callers must handle the two cases
        /// differently.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductPartOnTag>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ProductPartOnTag");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartOnTag>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same path as GetItemAsync(string), but the reply must be a JSON array; a single
        /// object fails the parse and yields null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductPartOnTag>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ProductPartOnTag/" + sObject);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartOnTag>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ProductPartOnTag>> GetItemsAsync(string sObjectA= "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ProductPartOnTag/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartOnTag>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ProductPartOnTag>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is replaced by an empty one, which gives the path
                // /api/ProductPartOnTag/ with a trailing slash.
                var json = await client.GetStringAsync($"/api/ProductPartOnTag/{string.Join("/", sObjectArray ?? new string[0])}");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartOnTag>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Filters by a time window plus an optional third segment; when sObject is left empty, the
        /// path ends in a slash after the second date.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductPartOnTag>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Each DateTime is written as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/ProductPartOnTag/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartOnTag>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Shape for a JSON object whose rows property holds a list of records.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductPartOnTag> rows { get; set; }
        }
    }
}
