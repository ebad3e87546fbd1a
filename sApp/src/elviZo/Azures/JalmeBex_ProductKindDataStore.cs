/*
 * Sends and fetches product-kind records against /api/ProductKind on the backend at
 * App.AzureBackendUrl, encoding bodies as JSON with Json.NET. Every method goes through the one
 * HttpClient the constructor sets up, and none relies on another being called first. The write
 * methods report an unsuccessful status as null or false, and reads form their path by adding
 * segments to the route. The two read families differ on errors: single-item fetches throw, while
 * list fetches return null.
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
    public class JalmeBex_ProductKindDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductKind>
    {
        HttpClient client;
        IEnumerable<JalmeBex_T_ProductKind> items;

        public JalmeBex_ProductKindDataStore()
        {
            client = new HttpClient();
            // The "/" appended to the backend URL matters for DeleteItemAsync's relative
            // "api/ProductKind/..." path, which resolves under any path in that URL; the
            // leading-slash paths used elsewhere resolve from the host root.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region EXECUTION
        public async Task<JalmeBex_T_ProductKind> AddItemAsync(JalmeBex_T_ProductKind item)
        {
            try
            {
                // Returns null without any request; null is also the result for an error status
                // and for any exception caught below.
                if (item == null) { return null; }

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ProductKind", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => { return (JalmeBex_T_ProductKind)JsonConvert.DeserializeObject<JalmeBex_T_ProductKind>(json); });
                }

                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ProductKind item)
        {
            if (item == null || item.Id == null) { return false; }
            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/ProductKind/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            // Exceptions from PutAsync are not caught here, unlike in AddItemAsync; any status
            // outside 2xx returns false.
            return response.IsSuccessStatusCode;
        }
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) { return false; }

            var response = await client.DeleteAsync($"api/ProductKind/{id}");

            // Same contract as the update: the status decides the result and connection failures
            // throw.
            return response.IsSuccessStatusCode;
        }
        #endregion

        #region FETCH SINGLE
        public async Task<JalmeBex_T_ProductKind> GetItemAsync(Guid id)
        {

            // An error status makes GetStringAsync throw, and the exception passes to the caller
            // unchanged.
            var json = await client.GetStringAsync($"/api/ProductKind/{id}");
            return await Task.Run(() => { return (JalmeBex_T_ProductKind)JsonConvert.DeserializeObject<JalmeBex_T_ProductKind>(json); });

        }
        /// <summary>
        /// A lone string argument picks this overload over the three-string one, since C# prefers a
        /// candidate that needs no default values.
        /// </summary>
        public async Task<JalmeBex_T_ProductKind> GetItemAsync(string sObject = "")
        {

            var json = await client.GetStringAsync("/api/ProductKind/" + sObject);
            return await Task.Run(() => { return (JalmeBex_T_ProductKind)JsonConvert.DeserializeObject<JalmeBex_T_ProductKind>(json); });

        }
        public async Task<JalmeBex_T_ProductKind> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {

            // The separators are always written, so ("a", "b") yields /api/ProductKind/a/b/ and
            // empty parts leave empty segments.
            var json = await client.GetStringAsync("/api/ProductKind/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => { return (JalmeBex_T_ProductKind)JsonConvert.DeserializeObject<JalmeBex_T_ProductKind>(json); });

        }
        /// <summary>
        /// The array items are the path segments after the controller.
        /// </summary>
        public async Task<JalmeBex_T_ProductKind> GetItemAsync(string[] sObjectArray)
        {

            // string.Join rejects a null array with ArgumentNullException, which escapes here; an
            // empty array requests /api/ProductKind/.
            var json = await client.GetStringAsync("/api/ProductKind/" + string.Join("/", sObjectArray));
            return await Task.Run(() => { return (JalmeBex_T_ProductKind)JsonConvert.DeserializeObject<JalmeBex_T_ProductKind>(json); });

        }
        #endregion

        #region FETCH
        public async Task<IEnumerable<JalmeBex_T_ProductKind>> GetItemsAsync()
        {
            try
            {

                var json = await client.GetStringAsync("/api/ProductKind");
                // Catching everything means a connection failure, an error status and a non-array
                // body all come back as null, distinct from an empty list.
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductKind>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductKind>>(json); });

            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ProductKind>> GetItemsAsync(string sObject = "")
        {
            try
            {

                var json = await client.GetStringAsync("/api/ProductKind/" + sObject);
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductKind>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductKind>>(json); });

            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ProductKind>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {

                var json = await client.GetStringAsync("/api/ProductKind/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductKind>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductKind>>(json); });

            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductKind>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {

                // A null array falls back to an empty one, so ["a", "b"] gives
                // /api/ProductKind/a/b and null gives /api/ProductKind/.
                var json = await client.GetStringAsync("/api/ProductKind/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductKind>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductKind>>(json); });

            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The dates are written as they are, with no time zone conversion, and ":" in the format
        /// takes the current culture's time separator; the default empty sObject leaves the path
        /// ending in "/".
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductKind>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {

                // The dates go into the path as dd-MM-yyyy HH:mm:ss, the backend's format.
                var json = await client.GetStringAsync($"/api/ProductKind/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => { return (IEnumerable<JalmeBex_T_ProductKind>)JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductKind>>(json); });

            }
            catch
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Models a JSON object whose records sit under "rows"; the reads here deserialize bare
        /// values rather than this wrapper.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductKind> rows { get; set; }
        }
    }
}
