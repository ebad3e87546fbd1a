/*
 * Reads and writes ProductMaterialOnKind records through a REST backend. Each store has one
 * HttpClient, aimed at App.AzureBackendUrl when the store is built. Each method builds a path
 * under /api/ProductMaterialOnKind, adding an Id, free strings, array items or formatted dates as
 * segments, and moves JSON through Newtonsoft.Json. The single-record readers, update and delete
 * let HTTP and parse errors reach the caller, while AddItemAsync and the list readers catch every
 * exception and return null instead.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using sApp.Models;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace sApp.Azures
{

    public class JalmeBex_ProductMaterialOnKindDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnKind>
    {
        HttpClient client;
        IEnumerable<JalmeBex_T_ProductMaterialOnKind> items;
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductMaterialOnKind> rows { get; set; }
        }


        public JalmeBex_ProductMaterialOnKindDataStore()
        {
            client = new HttpClient();
            // The added '/' makes relative paths resolve beneath the backend URL instead of
            // replacing its last segment.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Returns null for a null item, a non-success status or any exception while sending or
        /// parsing. On success it returns a new object parsed from the response body, not the
        /// instance passed in.
        /// </summary>
        public async Task<JalmeBex_T_ProductMaterialOnKind> AddItemAsync(JalmeBex_T_ProductMaterialOnKind item) {
            try {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ProductMaterialOnKind", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode) {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductMaterialOnKind>(json));
                }

                return null;

            } catch (Exception e) {
                return null;
            }
        }

        /// <summary>
        /// Returns false without sending anything when the item or its Id is null. Otherwise it
        /// PUTs the whole item to a path ending in the Id, and network errors are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ProductMaterialOnKind item) {
            if (item == null || item.Id == null) { return false; }
            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/ProductMaterialOnKind/{item.Id}", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));
            return response.IsSuccessStatusCode;
        }
        public async Task<bool> DeleteItemAsync(Guid id) {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // This path has no leading '/', so it resolves after any path in the base address,
            // while the '/api' paths elsewhere resolve from the host root.
            var response = await client.DeleteAsync($"api/ProductMaterialOnKind/{id}");

            return response.IsSuccessStatusCode;
        }
        /// <summary>
        /// GetStringAsync throws on a non-success status and nothing here catches it, so a failed
        /// lookup surfaces as an exception, not as null.
        /// </summary>
        public async Task<JalmeBex_T_ProductMaterialOnKind> GetItemAsync(Guid id) {
            var json = await client.GetStringAsync($"/api/ProductMaterialOnKind/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductMaterialOnKind>(json));
        }
        public async Task<JalmeBex_T_ProductMaterialOnKind> GetItemAsync(string sObject = "") {
            var json = await client.GetStringAsync("/api/ProductMaterialOnKind/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductMaterialOnKind>(json));
        }
        /// <summary>
        /// Segments are joined as given, so an empty one still leaves its slash: ("a", "b")
        /// requests /api/ProductMaterialOnKind/a/b/ with a trailing slash.
        /// </summary>
        public async Task<JalmeBex_T_ProductMaterialOnKind> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            var json = await client.GetStringAsync("/api/ProductMaterialOnKind/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductMaterialOnKind>(json));
        }
        /// <summary>
        /// A null array reaches string.Join, which throws ArgumentNullException.
        /// </summary>
        public async Task<JalmeBex_T_ProductMaterialOnKind> GetItemAsync(string[] sObjectArray) {
            var json = await client.GetStringAsync("/api/ProductMaterialOnKind/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductMaterialOnKind>(json));
        }

        /// <summary>
        /// A non-success status, a network error or a body that is not a JSON array all end in
        /// null, so callers must tell null apart from an empty list.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductMaterialOnKind>> GetItemsAsync() {
            try {
                var json = await client.GetStringAsync($"/api/ProductMaterialOnKind");
                
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductMaterialOnKind>>(json));
			} catch {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ProductMaterialOnKind>> GetItemsAsync(string sObject = "") {
            try {
                var json = await client.GetStringAsync("/api/ProductMaterialOnKind/" + sObject);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductMaterialOnKind>>(json));
			} catch {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ProductMaterialOnKind>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            try {
                var json = await client.GetStringAsync("/api/ProductMaterialOnKind/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductMaterialOnKind>>(json));
			} catch {
                return null;
            }
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductMaterialOnKind>> GetItemsAsync(string[] sObjectArray) {
            try {
                // With a null array this requests /api/ProductMaterialOnKind/, while ["x", "y"]
                // requests /api/ProductMaterialOnKind/x/y.
                var json = await client.GetStringAsync("/api/ProductMaterialOnKind/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductMaterialOnKind>>(json));
            } catch {
                return null;
            }
        }

        /// <summary>
        /// In the custom format ':' stands for the current culture's time separator, so the culture
        /// can change that character. The space is percent-escaped when the URI is built, and an
        /// empty sObject leaves a trailing slash.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductMaterialOnKind>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "") {
            try {
                // The dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/ProductMaterialOnKind/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductMaterialOnKind>>(json));
			} catch {
                return null;
            }
        }


    }
}
