/*
 * Implements JalmeBex_IDataStore for JalmeBex_T_ProductType over the /api/ProductType web API. It
 * turns each operation into a request on an HttpClient owned by the instance and reads replies
 * back with Newtonsoft.Json. Records are posted and put as UTF-8 JSON bodies. Single-record reads,
 * updates and both delete overloads pass HTTP or parse exceptions to the caller, while
 * AddItemAsync and the list reads catch them. Besides the Guid delete, a second delete takes a
 * long key. The read overloads build their paths by joining string segments with slashes after
 * /api/ProductType/.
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
    /// Data store for JalmeBex_T_ProductType records, using the /api/ProductType web API. Failed adds
    /// and list reads return null instead of throwing.
    /// </summary>
    public class JalmeBex_ProductTypeDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductType>
    {
        /// <summary>
        /// Built once in the constructor; every request this instance makes goes through it.
        /// </summary>
        private HttpClient client;
        private IEnumerable<JalmeBex_T_ProductType> items;

        public JalmeBex_ProductTypeDataStore()
        {
            client = new HttpClient();
            // The base address is App.AzureBackendUrl followed by a slash, and all request paths
            // are resolved relative to it.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        /// <summary>
        /// Gives back the record parsed from the POST reply body rather than the argument, so any
        /// fields the server sets are only on the returned object.
        /// </summary>
        public async Task<JalmeBex_T_ProductType> AddItemAsync(JalmeBex_T_ProductType item)
        {
            try
            {
                if (item == null) { return null; }

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ProductType", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    // Task.Run moves the JSON parse to a thread-pool thread, and the awaited
                    // result is returned.
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<JalmeBex_T_ProductType>(json);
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
        /// The full record is sent by PUT to the URL ending in its Id. Only a 2xx status returns
        /// true, and network exceptions are left uncaught for the caller.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ProductType item)
        {
            if (item == null ||  item.Id == null) { return false; }

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/ProductType/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Returns whether the DELETE got a 2xx reply; exceptions from sending the request are not
        /// handled here.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) { return false; }

            var response = await client.DeleteAsync($"api/ProductType/{id.ToString()}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Product types have long keys; this is the delete their view model calls.
        /// </summary>
        public async Task<bool> DeleteItemAsync(long id)
        {
            // The long is formatted into the path with its default ToString, so 42 requests
            // api/ProductType/42. A non-success status returns false, and transport errors throw.
            var response = await client.DeleteAsync($"api/ProductType/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// There is no catch, and GetStringAsync throws when the status is not successful, so the
        /// caller sees an exception rather than a null record.
        /// </summary>
        public async Task<JalmeBex_T_ProductType> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/ProductType/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductType>(json); });
        }

        public async Task<JalmeBex_T_ProductType> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/ProductType/" + sObject);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductType>(json); });
        }

        /// <summary>
        /// Every argument adds its slash even when empty, so ("T", "", "") requests
        /// /api/ProductType/T//.
        /// </summary>
        public async Task<JalmeBex_T_ProductType> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/ProductType/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductType>(json); });
        }

        /// <summary>
        /// string.Join throws ArgumentNullException for a null array, so nothing is sent in that
        /// case.
        /// </summary>
        public async Task<JalmeBex_T_ProductType> GetItemAsync(string[] sObjectArray)
        {
            var json = await client.GetStringAsync("/api/ProductType/" + string.Join("/", sObjectArray));
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ProductType>(json); });
        }

        /// <summary>
        /// An empty JSON array comes back as an empty sequence, while any failure comes back as
        /// null, so the two results mean different things.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductType>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ProductType");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductType>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same URL as GetItemAsync(string), but the body must be a JSON array; a single object
        /// makes the parse fail and the method return null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductType>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ProductType/" + sObject);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductType>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ProductType>> GetItemsAsync(string sObjectA= "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ProductType/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductType>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ProductType>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // Substituting an empty array for null gives the path /api/ProductType/ with a
                // trailing slash.
                var json = await client.GetStringAsync($"/api/ProductType/{string.Join("/", sObjectArray ?? new string[0])}");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductType>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The window's two dates become path segments ahead of sObject, and the path ends in a
        /// slash when sObject is left at its empty default.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductType>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The DateTime values are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/ProductType/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductType>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Matches a JSON object that carries the records in a rows property.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductType> rows { get; set; }
        }
    }
}
