/*
 * Handles create, read, update and delete of ProductMaterialOnTag records against a REST backend,
 * each store holding its own HttpClient based on App.AzureBackendUrl. Requests go to
 * /api/ProductMaterialOnTag with extra path segments taken from an Id, strings, an array or two
 * dates, and bodies are converted with Newtonsoft.Json. AddItemAsync and the list readers report
 * failure as null, update and delete return false on a non-success status, and every other
 * exception goes to the caller.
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

    public class JalmeBex_ProductMaterialOnTagDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag>
    {
        /// <summary>
        /// Shared by every call of this store. HttpClient rejects a BaseAddress change after its
        /// first request, so the constructor is the one place it is set.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ProductMaterialOnTag> items;
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductMaterialOnTag> rows { get; set; }
        }


        public JalmeBex_ProductMaterialOnTagDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<JalmeBex_T_ProductMaterialOnTag> AddItemAsync(JalmeBex_T_ProductMaterialOnTag item) {
            try {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ProductMaterialOnTag", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));

                // The body is read and parsed only for a success status; any other status returns
                // null without looking at what the server sent.
                if (response.IsSuccessStatusCode) {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductMaterialOnTag>(json));
                }

                return null;

            } catch (Exception e) {
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(JalmeBex_T_ProductMaterialOnTag item) {
            // The null checks come before serialization, so an item without an Id never reaches
            // the server and the call reports false.
            if (item == null || item.Id == null) { return false; }
            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/ProductMaterialOnTag/{item.Id}", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));
            return response.IsSuccessStatusCode;
        }
        public async Task<bool> DeleteItemAsync(Guid id) {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // Unlike the '/api' paths in the other methods, this one has no leading '/', so it is
            // resolved after any path the base address carries rather than from the host root.
            var response = await client.DeleteAsync($"api/ProductMaterialOnTag/{id}");

            return response.IsSuccessStatusCode;
        }
        public async Task<JalmeBex_T_ProductMaterialOnTag> GetItemAsync(Guid id) {
            var json = await client.GetStringAsync($"/api/ProductMaterialOnTag/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductMaterialOnTag>(json));
        }
        /// <summary>
        /// sObject is concatenated without escaping of its own. An empty value requests
        /// /api/ProductMaterialOnTag/, and a value containing '/' adds further segments.
        /// </summary>
        public async Task<JalmeBex_T_ProductMaterialOnTag> GetItemAsync(string sObject = "") {
            var json = await client.GetStringAsync("/api/ProductMaterialOnTag/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductMaterialOnTag>(json));
        }
        public async Task<JalmeBex_T_ProductMaterialOnTag> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            var json = await client.GetStringAsync("/api/ProductMaterialOnTag/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductMaterialOnTag>(json));
        }
        /// <summary>
        /// A null array is passed straight to string.Join, which throws ArgumentNullException.
        /// </summary>
        public async Task<JalmeBex_T_ProductMaterialOnTag> GetItemAsync(string[] sObjectArray) {
            var json = await client.GetStringAsync("/api/ProductMaterialOnTag/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ProductMaterialOnTag>(json));
        }

        /// <summary>
        /// Every exception is caught, so a server error and a body that is not a JSON array both
        /// come back as null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductMaterialOnTag>> GetItemsAsync() {
            try {
                var json = await client.GetStringAsync($"/api/ProductMaterialOnTag");
                
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductMaterialOnTag>>(json));
			} catch {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ProductMaterialOnTag>> GetItemsAsync(string sObject = "") {
            try {
                var json = await client.GetStringAsync("/api/ProductMaterialOnTag/" + sObject);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductMaterialOnTag>>(json));
			} catch {
                return null;
            }
        }
        /// <summary>
        /// Empty arguments still get their slash: ("a", "", "c") requests
        /// /api/ProductMaterialOnTag/a//c.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductMaterialOnTag>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            try {
                var json = await client.GetStringAsync("/api/ProductMaterialOnTag/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductMaterialOnTag>>(json));
			} catch {
                return null;
            }
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductMaterialOnTag>> GetItemsAsync(string[] sObjectArray) {
            try {
                // A null array becomes empty and requests /api/ProductMaterialOnTag/, while ["x",
                // "y"] requests /api/ProductMaterialOnTag/x/y.
                var json = await client.GetStringAsync("/api/ProductMaterialOnTag/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductMaterialOnTag>>(json));
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Both dates are formatted as they stand, with no conversion between local and UTC time.
        /// The ':' follows the current culture's time separator, and the space is percent-escaped
        /// in the URI.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductMaterialOnTag>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "") {
            try {
                // Each DateTime is sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/ProductMaterialOnTag/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductMaterialOnTag>>(json));
			} catch {
                return null;
            }
        }


    }
}
