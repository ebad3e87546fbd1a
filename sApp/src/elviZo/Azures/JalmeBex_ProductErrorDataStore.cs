/*
 * Exchanges product-error records with the backend at App.AzureBackendUrl as JSON over HTTP, using
 * Json.NET in both directions. The one HttpClient built in the constructor is shared by every
 * method, so calls need no set order. Writes send POST, PUT or DELETE under /api/ProductError and
 * turn a non-success status into null or false. Reads append a Guid, caller strings or formatted
 * dates to that path as segments. Single-item reads let exceptions reach the caller, whereas list
 * reads catch every exception and return null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using elviZo.Models;
using System.Text;

namespace elviZo.Azures
{
    public class JalmeBex_ProductErrorDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductError>
    {
        HttpClient client;
        IEnumerable<JalmeBex_T_ProductError> items;

        public JalmeBex_ProductErrorDataStore()
        {
            client = new HttpClient();
            // The trailing slash makes the backend URL act as a directory: a relative path without
            // a leading slash, as DeleteItemAsync sends, resolves beneath any path the URL has,
            // while paths starting with "/" resolve from the host root.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region EXECUTION
        public async Task<JalmeBex_T_ProductError> AddItemAsync(JalmeBex_T_ProductError item)
        {
            try
            {
                // A null item, a non-success status and any caught exception all return null, so
                // the caller cannot tell them apart.
                if (item == null) { return null; }

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ProductError", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => { return (JalmeBex_T_ProductError)JsonConvert.DeserializeObject<JalmeBex_T_ProductError>(json); });
                }

                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ProductError item)
        {
            if (item == null || item.Id == null) { return false; }
            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/ProductError/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            // Only an error status gives false; with no try/catch, a failed connection from
            // PutAsync reaches the caller as an exception.
            return response.IsSuccessStatusCode;
        }
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) { return false; }

            var response = await client.DeleteAsync($"api/ProductError/{id}");

            return response.IsSuccessStatusCode;
        }
        #endregion

        #region FETCH SINGLE
        public async Task<JalmeBex_T_ProductError> GetItemAsync(Guid id)
        {

            // GetStringAsync throws on any non-success status and nothing here catches it, so a
            // 404 or other error status surfaces as an exception rather than null.
            var json = await client.GetStringAsync($"/api/ProductError/{id}");
            return await Task.Run(() => { return (JalmeBex_T_ProductError)JsonConvert.DeserializeObject<JalmeBex_T_ProductError>(json); });

        }
        /// <summary>
        /// A call with a single string binds here rather than to the three-string overload, since
        /// C# prefers the candidate that needs no default values; an empty sObject requests
        /// /api/ProductError/ itself.
        /// </summary>
        public async Task<JalmeBex_T_ProductError> GetItemAsync(string sObject = "")
        {

            var json = await client.GetStringAsync("/api/ProductError/" + sObject);
            return await Task.Run(() => { return (JalmeBex_T_ProductError)JsonConvert.DeserializeObject<JalmeBex_T_ProductError>(json); });

        }
        public async Task<JalmeBex_T_ProductError> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {

            // Every part is joined with "/" even when empty, so ("a", "b") requests
            // /api/ProductError/a/b/ with a trailing empty segment.
            var json = await client.GetStringAsync("/api/ProductError/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => { return (JalmeBex_T_ProductError)JsonConvert.DeserializeObject<JalmeBex_T_ProductError>(json); });

        }
        /// <summary>
        /// The array items are the path segments after the controller.
        /// </summary>
        public async Task<JalmeBex_T_ProductError> GetItemAsync(string[] sObjectArray)
        {

            // sObjectArray must not be null, since string.Join throws ArgumentNullException for it
            // and this overload has no catch.
            var json = await client.GetStringAsync("/api/ProductError/" + string.Join("/", sObjectArray));
            return await Task.Run(() => { return (JalmeBex_T_ProductError)JsonConvert.DeserializeObject<JalmeBex_T_ProductError>(json); });

        }
        #endregion

        #region FETCH
        public async Task<IEnumerable<JalmeBex_T_ProductError>> GetItemsAsync()
        {
            try
            {

                var json = await client.GetStringAsync("/api/ProductError");
                // A request error, an error status or a body that is not a JSON array all become
                // null, so callers must check for null as well as for an empty list.
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductError>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductError>>(json); });

            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ProductError>> GetItemsAsync(string sObject = "")
        {
            try
            {

                var json = await client.GetStringAsync("/api/ProductError/" + sObject);
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductError>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductError>>(json); });

            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ProductError>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {

                var json = await client.GetStringAsync("/api/ProductError/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductError>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductError>>(json); });

            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductError>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {

                // A null array counts as empty, giving /api/ProductError/; ["a", "b"] gives
                // /api/ProductError/a/b.
                var json = await client.GetStringAsync("/api/ProductError/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductError>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductError>>(json); });

            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// ":" in a custom format is the current culture's time separator, and the dates go in as
        /// they are with no time zone conversion; an empty sObject leaves a trailing slash.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductError>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {

                // The dates are formatted as dd-MM-yyyy HH:mm:ss, the backend's format, so each
                // stays within one segment.
                var json = await client.GetStringAsync($"/api/ProductError/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductError>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductError>>(json); });

            }
            catch
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Shape for a JSON object holding records under "rows"; the methods above deserialize bare
        /// values instead.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductError> rows { get; set; }
        }
    }
}
