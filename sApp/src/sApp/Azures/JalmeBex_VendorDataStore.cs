/*
 * Moves vendor records between the app and the backend's /api/Vendor routes, serializing with
 * Newtonsoft.Json on the way out and parsing replies on the way back. A single HttpClient, given
 * its base address by the constructor, carries every request. Reads build the route from a Guid,
 * one to three strings, a string array, or a date range plus a string. Failed list reads come back
 * as null, while exceptions from single-item reads, updates and deletes reach the caller.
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
    public class JalmeBex_VendorDataStore : JalmeBex_IDataStore<JalmeBex_T_Vendor>
    {
        HttpClient client;
        IEnumerable<JalmeBex_T_Vendor> items;

        public JalmeBex_VendorDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");

        }

        /// <summary>
        /// Returns null for a null item, a non-success status or any exception. On success the
        /// returned vendor is a new object parsed from the reply body.
        /// </summary>
        public async Task<JalmeBex_T_Vendor> AddItemAsync(JalmeBex_T_Vendor item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync("/api/Vendor", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Vendor>(json));
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(JalmeBex_T_Vendor item)
        {
            // Returns false for a null item with no request. The id goes in the path and the whole
            // item in the body.
            if (item == null || item.Id == null) { return false; }


            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/Vendor/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(System.Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) { return false; }

            // Lacks the leading slash the other routes have, so it resolves beneath the
            // BaseAddress path instead of from the host root. The URLs match only when the backend
            // URL has no path.
            var response = await client.DeleteAsync($"api/Vendor/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Uncaught: a non-success status throws from GetStringAsync, so a missing vendor surfaces
        /// as an exception.
        /// </summary>
        public async Task<JalmeBex_T_Vendor> GetItemAsync(System.Guid id)
        {
            var json = await client.GetStringAsync($"/api/Vendor/{id}");

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Vendor>(json));
        }

        public async Task<JalmeBex_T_Vendor> GetItemAsync(string sObject ="")
        {
            var json = await client.GetStringAsync("/api/Vendor/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Vendor>(json));
        }

        /// <summary>
        /// Empty parts keep their separators, so calling with all defaults requests /api/Vendor///.
        /// </summary>
        public async Task<JalmeBex_T_Vendor> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/Vendor/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Vendor>(json));
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<JalmeBex_T_Vendor> GetItemAsync(string[] sObjectArray)
        {
            // A null array throws from string.Join before any request; unlike the list overload,
            // there is no empty-array fallback.
            var json = await client.GetStringAsync("/api/Vendor/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Vendor>(json));
        }

        /// <summary>
        /// A non-success status, a network error or malformed JSON all give null, so null means any
        /// failure, not an absence of vendors.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Vendor>> GetItemsAsync()
        {
            try
            {
               
                    var json = await client.GetStringAsync("/api/Vendor");
                    return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Vendor>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_Vendor>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Vendor/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Vendor>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_Vendor>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Vendor/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Vendor>>(json));

            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_Vendor>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array becomes empty, so the request goes to /api/Vendor/.
                var json = await client.GetStringAsync("/api/Vendor/" + string.Join("/", sObjectArray ?? new string[0]));

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Vendor>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        /// <summary>
        /// Each date is formatted with the current culture's time separator standing in for ':', so
        /// the path text depends on the thread culture.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Vendor>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/Vendor/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Vendor>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        /// <summary>
        /// No request is made; the completed task holds null for any id and filter.
        /// </summary>
        public Task<IEnumerable<JalmeBex_T_Vendor>> GetItemsAsync(System.Guid id, string filter = "order")
        {
            return Task.FromResult<IEnumerable<JalmeBex_T_Vendor>>(null);
        }

        /// <summary>
        /// Gives JSON a rows property holding the vendor list; the reads here deserialize straight
        /// to IEnumerable instead.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_Vendor> rows { get; set; }
        }
    }
}
