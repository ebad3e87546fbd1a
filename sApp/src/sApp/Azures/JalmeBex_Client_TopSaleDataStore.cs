/*
 * Wraps the backend's TopSale route in async calls that send and receive JalmeBex_T_TopSale
 * records as JSON, for callers typed against JalmeBex_Client_IDataStore. Each instance owns one
 * HttpClient whose base address is read from App.AzureBackendUrl at construction. Every method
 * adds /api/TopSale and any caller-given path segments to that address. Writes report the outcome
 * as a bool or the returned record, reads parse the response body with Newtonsoft, and list reads
 * return null on any failure while single-item reads throw.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using sApp.Models;
using Newtonsoft.Json;

namespace sApp.Azures
{
    public class JalmeBex_Client_TopSaleDataStore : JalmeBex_Client_IDataStore<JalmeBex_T_TopSale>
    {
        HttpClient client;

        IEnumerable<JalmeBex_T_TopSale> items;
        #region Constructor
        public JalmeBex_Client_TopSaleDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        #endregion

        #region method
        public async Task<JalmeBex_T_TopSale> AddItemAsync(JalmeBex_T_TopSale item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }
                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/TopSale", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    // Parsing is handed to a thread-pool thread, and the method completes only
                    // after it finishes.
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TopSale>(json));
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }

        }

        /// <summary>
        /// Sends the whole item as the PUT body to the route plus its Id and returns whether the
        /// status was 2xx. A null item or a null Id returns false with no request sent, and
        /// transport errors are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_TopSale item)
        {
            if (item == null || item.Id == null)
            {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/TopSale/{item.Id}", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }

            // DeleteAsync does not throw on an error status, so an id the server rejects gives
            // false; only transport failures escape as exceptions.
            var response = await client.DeleteAsync($"api/TopSale/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<JalmeBex_T_TopSale> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/TopSale/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TopSale>(json));
        }

        public async Task<JalmeBex_T_TopSale> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync($"/api/TopSale/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TopSale>(json));
        }
        public async Task<JalmeBex_T_TopSale> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync($"/api/TopSale/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TopSale>(json));
        }

        /// <summary>
        /// The segments are joined with '/', so {"x", "y"} requests /api/TopSale/x/y. A null array
        /// makes string.Join throw before any request is sent.
        /// </summary>
        public async Task<JalmeBex_T_TopSale> GetItemAsync(string[] sObjectArray)
        {
            var json = await client.GetStringAsync($"/api/TopSale/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TopSale>(json));
        }

        public async Task<IEnumerable<JalmeBex_T_TopSale>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/TopSale");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TopSale>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// sObject is appended as is, so a value holding '/' spans several segments: "a/b" requests
        /// /api/TopSale/a/b.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_TopSale>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/TopSale/" + sObject);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TopSale>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_TopSale>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/TopSale/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TopSale>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_TopSale>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is replaced by an empty one, so the call falls back to
                // /api/TopSale/ instead of throwing.
                var json = await client.GetStringAsync($"/api/TopSale/{string.Join("/", sObjectArray ?? new string[0])}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TopSale>>(json));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Both dates and the filter become path segments in that order; an empty filter leaves the
        /// path ending in a slash after the end date.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_TopSale>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates are sent as dd-MM-yyyy HH:mm:ss, for example "03-02-2024 00:00:00",
                // so each stays one path segment.
                var json = await client.GetStringAsync($"/api/TopSale/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TopSale>>(json));
            }
            catch
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Holds records under a rows property, for responses that wrap the list in an object
        /// rather than sending a bare array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_TopSale> rows { get; set; }
        }
    }
}
