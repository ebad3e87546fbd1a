/*
 * Reads and writes product groups through the backend's /api/ProductGroup routes, sending and
 * receiving JSON with Json.NET. The constructor's HttpClient, rooted at App.AzureBackendUrl,
 * serves every request, so methods can be called in any order. AddItemAsync, UpdateItemAsync and
 * DeleteItemAsync map a failed status to null or false. The GetItemAsync overloads throw on
 * failure, while the GetItemsAsync overloads swallow it and return null. Each read builds its path
 * by appending a Guid, caller strings or formatted dates as segments.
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
    public class JalmeBex_ProductGroupDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductGroup>
    {
        HttpClient client;
        IEnumerable<JalmeBex_T_ProductGroup> items;

        public JalmeBex_ProductGroupDataStore()
        {
            client = new HttpClient();
            // BaseAddress ends in "/" so relative URIs resolve inside it: "api/ProductGroup/..."
            // in DeleteItemAsync is appended to any path the backend URL carries, whereas the
            // "/api/..." paths elsewhere replace that path.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region EXECUTION
        public async Task<JalmeBex_T_ProductGroup> AddItemAsync(JalmeBex_T_ProductGroup item)
        {
            try
            {
                if (item == null) { return null; }

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ProductGroup", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    // The result is a new object parsed from the response body, not the item
                    // passed in; every exception on the way, including a failed parse, is caught
                    // below and returns null.
                    return await Task.Run(() => { return (JalmeBex_T_ProductGroup)JsonConvert.DeserializeObject<JalmeBex_T_ProductGroup>(json); });
                }

                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ProductGroup item)
        {
            if (item == null || item.Id == null) { return false; }
            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/ProductGroup/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            // A failed request throws out of this method, as nothing catches it; an error status
            // only makes the result false.
            return response.IsSuccessStatusCode;
        }
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) { return false; }

            var response = await client.DeleteAsync($"api/ProductGroup/{id}");

            return response.IsSuccessStatusCode;
        }
        #endregion

        #region FETCH SINGLE
        public async Task<JalmeBex_T_ProductGroup> GetItemAsync(Guid id)
        {

            // With no catch, an error status from GetStringAsync reaches the caller as an
            // HttpRequestException; parsing then runs on the thread pool through Task.Run.
            var json = await client.GetStringAsync($"/api/ProductGroup/{id}");
            return await Task.Run(() => { return (JalmeBex_T_ProductGroup)JsonConvert.DeserializeObject<JalmeBex_T_ProductGroup>(json); });

        }
        public async Task<JalmeBex_T_ProductGroup> GetItemAsync(string sObject = "")
        {

            // One string argument selects this overload over the three-string one, because C#
            // favours the candidate that fills in no default values.
            var json = await client.GetStringAsync("/api/ProductGroup/" + sObject);
            return await Task.Run(() => { return (JalmeBex_T_ProductGroup)JsonConvert.DeserializeObject<JalmeBex_T_ProductGroup>(json); });

        }
        public async Task<JalmeBex_T_ProductGroup> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {

            // Empty parts still get their separator, so ("a", "", "c") becomes
            // /api/ProductGroup/a//c.
            var json = await client.GetStringAsync("/api/ProductGroup/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => { return (JalmeBex_T_ProductGroup)JsonConvert.DeserializeObject<JalmeBex_T_ProductGroup>(json); });

        }
        /// <summary>
        /// The array items are the path segments after the controller.
        /// </summary>
        public async Task<JalmeBex_T_ProductGroup> GetItemAsync(string[] sObjectArray)
        {

            // There is no null guard here, unlike the list version, so a null array makes
            // string.Join throw ArgumentNullException to the caller; ["x"] requests
            // /api/ProductGroup/x.
            var json = await client.GetStringAsync("/api/ProductGroup/" + string.Join("/", sObjectArray));
            return await Task.Run(() => { return (JalmeBex_T_ProductGroup)JsonConvert.DeserializeObject<JalmeBex_T_ProductGroup>(json); });

        }
        #endregion

        #region FETCH
        public async Task<IEnumerable<JalmeBex_T_ProductGroup>> GetItemsAsync()
        {
            try
            {

                var json = await client.GetStringAsync("/api/ProductGroup");
                // Every exception, whether from the connection, an error status or a body that
                // cannot parse as a list, is caught and turned into null, while a "[]" body gives
                // an empty list.
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductGroup>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductGroup>>(json); });

            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ProductGroup>> GetItemsAsync(string sObject = "")
        {
            try
            {

                var json = await client.GetStringAsync("/api/ProductGroup/" + sObject);
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductGroup>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductGroup>>(json); });

            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ProductGroup>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {

                var json = await client.GetStringAsync("/api/ProductGroup/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductGroup>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductGroup>>(json); });

            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductGroup>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {

                // The ?? turns a null array into an empty one, so the call requests
                // /api/ProductGroup/ instead of throwing.
                var json = await client.GetStringAsync("/api/ProductGroup/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductGroup>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductGroup>>(json); });

            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The date text depends on the current culture, since ":" in a custom format is its time
        /// separator; the values are sent without time zone conversion, and the default sObject of
        /// "" ends the path with "/".
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductGroup>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {

                // Dates are formatted as dd-MM-yyyy HH:mm:ss, the backend's format, so the URL
                // contains no "/" within a date.
                var json = await client.GetStringAsync($"/api/ProductGroup/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductGroup>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductGroup>>(json); });

            }
            catch
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Holds a list under a "rows" property for a JSON object of that shape; the fetch methods
        /// parse bare values and do not go through it.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductGroup> rows { get; set; }
        }
    }
}
