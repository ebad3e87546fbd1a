/*
 * Exposes the backend's MakeReturnOrder REST route as an sStore_IDataStore of
 * sStore_T_ReturnOrderList, so each store call becomes one HTTP request sent through a single
 * HttpClient that the constructor aims at App.AzureBackendUrl. Items are posted and put as JSON.
 * Reads build the path from a Guid, strings, a string array or a date range, then parse the reply
 * with Json.NET on a thread-pool task. AddItemAsync and the list reads turn failures into null,
 * UpdateItemAsync and DeleteItemAsync report the status as a bool, and the single-item reads let
 * exceptions propagate.
 */
using Newtonsoft.Json;
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace sApp.Azures
{
    public class sStore_ReturnOrderListDataStore : sStore_IDataStore<sStore_T_ReturnOrderList>
    {
        HttpClient client;
        IEnumerable<sStore_T_ReturnOrderList> items;

        public sStore_ReturnOrderListDataStore()
        {
            client = new HttpClient();
            // The URL is read once here; the trailing '/' makes relative paths without a leading
            // slash resolve under the base path.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sStore_T_ReturnOrderList> AddItemAsync(sStore_T_ReturnOrderList item)
        {
            try
            {
                // A null item returns null with no request, which is also the result for any
                // failed call.
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/MakeReturnOrder", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    // The result is the order parsed from the server's reply, which may differ
                    // from the item that was sent.
                    string result = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrderList>(result));
                }
                else
                    return null;
            }

            catch (Exception ex)
            {
                // Network, status-read and deserialization exceptions all turn into null here.
                return null;
            }

        }

        public async Task<bool> UpdateItemAsync(sStore_T_ReturnOrderList item)
        {
            // No request is made when the item or its Id is null; network exceptions from the PUT
            // are not caught.
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/MakeReturnOrder/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // Without a leading slash this path resolves under the BaseAddress path, while the
            // '/api/...' paths used elsewhere start from the host root.
            var response = await client.DeleteAsync($"api/MakeReturnOrder/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sStore_T_ReturnOrderList> GetItemAsync(Guid id)
        {
            // A non-success status makes GetStringAsync throw, and this method passes that
            // exception to its caller.
            var json = await client.GetStringAsync($"/api/MakeReturnOrder/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrderList>(json));
        }

        public async Task<sStore_T_ReturnOrderList> GetItemAsync(String sObject = "")
        {
            var json = await client.GetStringAsync("/api/MakeReturnOrder/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrderList>(json));
        }
        public async Task<sStore_T_ReturnOrderList> GetItemAsync(String sObjectA = "", String sObjectB = "", String sObjectC = "")
        {
            // Parts are joined with '/' even when empty, so A = "x" alone requests
            // '/api/MakeReturnOrder/x//'; values are not escaped.
            var json = await client.GetStringAsync("/api/MakeReturnOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrderList>(json));
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<sStore_T_ReturnOrderList> GetItemAsync(String[] sObjectArray)
        {
            // {"a", "b"} requests '/api/MakeReturnOrder/a/b'; a null array throws
            // ArgumentNullException out of string.Join, with nothing here to catch it.
            var json = await client.GetStringAsync($"/api/MakeReturnOrder/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrderList>(json));
        }

        public async Task<IEnumerable<sStore_T_ReturnOrderList>> GetItemsAsync()
        {
            try
            {
                // A call with no arguments picks this overload over the all-optional ones, since
                // it needs no defaults filled in.
                var json = await client.GetStringAsync($"/api/MakeReturnOrder");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrderList>>(json));
            }
            catch
            {
                // Every failure returns null, so null and an empty sequence mean different things
                // to callers.
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReturnOrderList>> GetItemsAsync(String sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/MakeReturnOrder/" + sObject);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrderList>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sStore_T_ReturnOrderList>> GetItemsAsync(String sObjectA = "", String sObjectB = "", String sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/MakeReturnOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrderList>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReturnOrderList>> GetItemsAsync(String[] sObjectArray)
        {
            try
            {
                // Null is replaced by an empty array, giving a request to '/api/MakeReturnOrder/'.
                var json = await client.GetStringAsync($"/api/MakeReturnOrder/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrderList>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReturnOrderList>> GetItemsAsync(DateTime fromDate, DateTime toDate, String sObject = "")
        {
            try
            {
                // The ':' in the format is the current culture's time separator, and both dates
                // are formatted as given, with no conversion to UTC.
                var json = await client.GetStringAsync($"/api/MakeReturnOrder/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrderList>>(json));
            }
            catch
            {
                return null;
            }
        }

        public class ItemList
        {
            /// <summary>
            /// Models a JSON object of the form {"rows": [...]}.
            /// </summary>
            public IEnumerable<sStore_T_ReturnOrderList> rows { get; set; }
        }
        public Task<IEnumerable<sStore_T_ReturnOrderList>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
