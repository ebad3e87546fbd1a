/*
 * Wraps the REST endpoints under /api/ProductModel for ProductModel records, sending and receiving
 * JSON with Newtonsoft.Json. It uses an HttpClient created per store from App.AzureBackendUrl, and
 * the methods read and write no shared state besides that client. The list readers and
 * AddItemAsync turn every exception into null, while the single-record readers, UpdateItemAsync
 * and DeleteItemAsync pass errors to the caller.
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

    public class JalmeBex_ProductModelDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductModel>
    {
        HttpClient client;
        IEnumerable<JalmeBex_T_ProductModel> items;
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductModel> rows { get; set; }
        }


        public JalmeBex_ProductModelDataStore()
        {
            client = new HttpClient();
            // Appending '/' lets relative request paths resolve beneath the backend URL instead of
            // replacing its last segment.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Null input, a non-success status and any thrown exception all give null. Only a success
        /// returns the record parsed from the response.
        /// </summary>
        public async Task<JalmeBex_T_ProductModel> AddItemAsync(JalmeBex_T_ProductModel item) {
            try {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ProductModel", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode) {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductModel>(json));
                }

                return null;

            } catch (Exception e) {
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(JalmeBex_T_ProductModel item) {
            if (item == null || item.Id == null) { return false; }
            var serializedItem = JsonConvert.SerializeObject(item);
            // The path ends in the string form of item.Id, and the result is true only for a
            // success status code.
            var response = await client.PutAsync($"/api/ProductModel/{item.Id}", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));
            return response.IsSuccessStatusCode;
        }
        public async Task<bool> DeleteItemAsync(Guid id) {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // Without a leading '/', this path resolves after any path in the base address, unlike
            // the '/api' paths that resolve from the host root.
            var response = await client.DeleteAsync($"api/ProductModel/{id}");

            return response.IsSuccessStatusCode;
        }
        /// <summary>
        /// A non-success status makes GetStringAsync throw, and the exception is not caught here.
        /// </summary>
        public async Task<JalmeBex_T_ProductModel> GetItemAsync(Guid id) {
            var json = await client.GetStringAsync($"/api/ProductModel/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductModel>(json));
        }
        public async Task<JalmeBex_T_ProductModel> GetItemAsync(string sObject = "") {
            var json = await client.GetStringAsync("/api/ProductModel/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductModel>(json));
        }
        /// <summary>
        /// Each argument keeps its slash even when empty: ("", "b", "") requests
        /// /api/ProductModel//b/.
        /// </summary>
        public async Task<JalmeBex_T_ProductModel> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            var json = await client.GetStringAsync("/api/ProductModel/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductModel>(json));
        }
        public async Task<JalmeBex_T_ProductModel> GetItemAsync(string[] sObjectArray) {
            // A null array makes string.Join throw ArgumentNullException.
            var json = await client.GetStringAsync("/api/ProductModel/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductModel>(json));
        }

        public async Task<IEnumerable<JalmeBex_T_ProductModel>> GetItemsAsync() {
            try {
                var json = await client.GetStringAsync($"/api/ProductModel");
                
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductModel>>(json));
			} catch {
                return null;
            }
        }
        /// <summary>
        /// An empty sObject requests /api/ProductModel/ with a trailing slash. Any failure,
        /// including a body that is not a JSON array, returns null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductModel>> GetItemsAsync(string sObject = "") {
            try {
                var json = await client.GetStringAsync("/api/ProductModel/" + sObject);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductModel>>(json));
			} catch {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ProductModel>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            try {
                var json = await client.GetStringAsync("/api/ProductModel/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductModel>>(json));
			} catch {
                return null;
            }
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductModel>> GetItemsAsync(string[] sObjectArray) {
            try {
                // A null array is treated as empty, giving /api/ProductModel/, while ["x", "y"]
                // gives /api/ProductModel/x/y.
                var json = await client.GetStringAsync("/api/ProductModel/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductModel>>(json));
            } catch {
                return null;
            }
        }

        /// <summary>
        /// The dates are formatted without time zone conversion. The ':' in the format is the
        /// current culture's time separator, the space is percent-escaped in the URI, and an empty
        /// sObject leaves a trailing slash.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductModel>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "") {
            try {
                // The dates are written as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/ProductModel/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductModel>>(json));
			} catch {
                return null;
            }
        }


    }
}
