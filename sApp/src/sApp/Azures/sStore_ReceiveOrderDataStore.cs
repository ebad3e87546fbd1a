/*
 * Moves receive-order records between the app and the backend's /api/ReceiveOrder endpoint over
 * HTTP, converting sStore_T_ReceiveOrder objects to and from JSON with Newtonsoft.Json. The
 * constructor builds one HttpClient from App.AzureBackendUrl, and every call uses it. Adding posts
 * the item and returns the server's copy. Updating puts the item to a path keyed by its Id.
 * Deleting and the single-item reads address records by Guid or by path segments built from
 * strings, and list reads can also take a date range. Adding and the list reads turn failures into
 * null, while update, delete and the single-item reads let request errors reach the caller.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

using Newtonsoft.Json;

using sApp.Models;

namespace sApp.Azures
{
    public class sStore_ReceiveOrderDataStore : sStore_IDataStore<sStore_T_ReceiveOrder>
    {
        /// <summary>
        /// Created once per store instance and reused by every request. Its BaseAddress ends in a
        /// slash so that relative paths combine with it.
        /// </summary>
        HttpClient client;
        IEnumerable<sStore_T_ReceiveOrder> items;

        public sStore_ReceiveOrderDataStore()
        {
            client = new HttpClient();
            // A request path with a leading slash starts at the host root and replaces any path
            // part of this base URL. A path without one, as in DeleteItemAsync, is resolved after
            // that path part.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Returns the server's deserialized response on success. It returns null for a null item,
        /// a non-success status, or any exception thrown while sending, reading or parsing.
        /// </summary>
        public async Task<sStore_T_ReceiveOrder> AddItemAsync(sStore_T_ReceiveOrder item)
        {
            try
            {
                if (item == null)
                {
                    return (null);
                }
                var serializedItem = JsonConvert.SerializeObject(item);
                var content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");
                HttpResponseMessage message = await client.PostAsync($"/api/ReceiveOrder", content);
                if (message.IsSuccessStatusCode)
                {
                    string res = message.Content.ReadAsStringAsync().Result;
                    // Parsing runs on a thread-pool thread, away from the caller's context.
                    return (await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReceiveOrder>(res)));
                }
                return (null);
            }
            catch (Exception error)
            {
                return (null);
            }

        }

        /// <summary>
        /// Returns whether the PUT to the Id-keyed path succeeded. Exceptions from serializing or
        /// sending are not caught here and reach the caller.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sStore_T_ReceiveOrder item)
        {
            if (item == null || item.Id == null)
            {
                return await Task.FromResult(false);
            }
            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");

            HttpResponseMessage message = await client.PutAsync($"/api/ReceiveOrder/{item.Id}", content);
            return (message.IsSuccessStatusCode);
        }

        /// <summary>
        /// Returns whether the DELETE succeeded. There is no catch, so a failed request throws to
        /// the caller.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return await Task.FromResult(false);

            var message = await client.DeleteAsync($"api/ReceiveOrder/{id}");
            return message.IsSuccessStatusCode;
        }

        /// <summary>
        /// GetStringAsync throws HttpRequestException on a non-success status, and nothing here
        /// catches it. A JSON body of null yields a null result.
        /// </summary>
        public async Task<sStore_T_ReceiveOrder> GetItemAsync(Guid id)
        {
            var response = await client.GetStringAsync($"/api/ReceiveOrder/{id}");

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReceiveOrder>(json));
        }

        /// <summary>
        /// sObject becomes the second path segment, after a freshly constructed Guid. A call with
        /// one string argument binds to this overload rather than the three-string one, because C#
        /// prefers the candidate that needs no default values filled in.
        /// </summary>
        public async Task<sStore_T_ReceiveOrder> GetItemAsync(string sObject = "")
        {
            var response = await client.GetStringAsync($"/api/ReceiveOrder/{new Guid()}/{sObject}");

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReceiveOrder>(json));
        }

        /// <summary>
        /// Empty parts are kept as empty segments. For example, "A", "", "" produces
        /// /api/ReceiveOrder/A//.
        /// </summary>
        public async Task<sStore_T_ReceiveOrder> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var response = await client.GetStringAsync($"/api/ReceiveOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReceiveOrder>(json));
        }

        public async Task<sStore_T_ReceiveOrder> GetItemAsync(string[] sObjectArray)
        {
            // The array items become the path segments of the request.
            var response = await client.GetStringAsync($"/api/ReceiveOrder/" + string.Join("/", sObjectArray));

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReceiveOrder>(json));
        }

        /// <summary>
        /// Returns the whole collection, or null on any failure, including a non-success status or
        /// unparsable JSON. A caller therefore cannot tell an error apart from a body of null.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReceiveOrder>> GetItemsAsync()
        {
            try
            {
                var response = await client.GetStringAsync($"/api/ReceiveOrder");

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrder>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReceiveOrder>> GetItemsAsync(string sObject = "")
        {
            try
            {
                // sObject is appended unchanged, so a value that contains slashes adds further
                // segments.
                var response = await client.GetStringAsync($"/api/ReceiveOrder/" + sObject);

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrder>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReceiveOrder>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var response = await client.GetStringAsync($"/api/ReceiveOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrder>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReceiveOrder>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // The array items become the path segments of the request.
                var response = await client.GetStringAsync($"/api/ReceiveOrder/{string.Join("/", sObjectArray ?? new string[0])}");

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrder>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The two bounds and sObject become three path segments. Failures return null, as in the
        /// other list reads.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReceiveOrder>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var response = await client.GetStringAsync($"/api/ReceiveOrder/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrder>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Holds a rows collection, matching a JSON object whose rows property is an array of
        /// orders.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<sStore_T_ReceiveOrder> rows { get; set; }
        }
        public Task<IEnumerable<sStore_T_ReceiveOrder>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }

}
