/*
 * Reads and writes sStore_T_ReceiveOrderList records through the backend's /api/MakeReceiveOrder
 * endpoint, serializing them as JSON with Newtonsoft.Json. A single HttpClient, based on
 * App.AzureBackendUrl, is created in the constructor and shared by every call. AddItemAsync posts
 * a record and hands back the server's reply. UpdateItemAsync sends a PUT to the record's Id. The
 * read methods build their path from a Guid, from one to three strings, from a string array, or
 * from a date range plus a filter string. Adding and the list reads swallow errors and return
 * null. Update, delete and the single-record reads do not catch, so network and status errors
 * surface as exceptions.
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
    public class sStore_ReceiveOrderListDataStore : sStore_IDataStore<sStore_T_ReceiveOrderList>
    {
        /// <summary>
        /// One client per store, reused across all requests. The trailing slash added to its base
        /// address lets relative paths be appended to it.
        /// </summary>
        HttpClient client;
        IEnumerable<sStore_T_ReceiveOrderList> items;

        public sStore_ReceiveOrderListDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Posts to /api/MakeReceiveOrder and returns the deserialized reply. A null item, a
        /// non-success status and any thrown exception all produce null instead.
        /// </summary>
        public async Task<sStore_T_ReceiveOrderList> AddItemAsync(sStore_T_ReceiveOrderList item)
        {
            try
            {
                if (item == null)
                {
                    return (null);
                }
                var serializedItem = JsonConvert.SerializeObject(item);
                var content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");
                HttpResponseMessage message = await client.PostAsync($"/api/MakeReceiveOrder", content);
                if (message.IsSuccessStatusCode)
                {
                    string res = message.Content.ReadAsStringAsync().Result;
                    // Deserialization is pushed onto the thread pool and awaited, so the caller's
                    // context is not tied up while parsing.
                    return (await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReceiveOrderList>(res)));
                }
                return (null);
            }
            catch (Exception error)
            {
                return (null);
            }

        }

        /// <summary>
        /// The result is just IsSuccessStatusCode of the PUT. Serialization or transport exceptions
        /// are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sStore_T_ReceiveOrderList item)
        {
            if (item == null || item.Id == null)
            {
                return await Task.FromResult(false);
            }
            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");

            HttpResponseMessage message = await client.PutAsync($"/api/MakeReceiveOrder/{item.Id}", content);
            return (message.IsSuccessStatusCode);
        }

        /// <summary>
        /// Reports only whether the server answered with a success status. An exception during the
        /// request is not caught.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return await Task.FromResult(false);

            // Because this path has no leading slash, it is resolved relative to the base
            // address's own path. The other requests, whose paths begin with a slash, resolve from
            // the host root.
            var message = await client.DeleteAsync($"api/MakeReceiveOrder/{id}");
            return message.IsSuccessStatusCode;
        }

        /// <summary>
        /// A non-success status makes GetStringAsync throw HttpRequestException, which this method
        /// lets through. A JSON body of null returns null.
        /// </summary>
        public async Task<sStore_T_ReceiveOrderList> GetItemAsync(Guid id)
        {
            var response = await client.GetStringAsync($"/api/MakeReceiveOrder/{id}");

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReceiveOrderList>(json));
        }

        /// <summary>
        /// sObject is appended directly after the endpoint, so "x/y" reaches
        /// /api/MakeReceiveOrder/x/y. One string argument selects this overload over the
        /// three-string one, since C# prefers the overload that fills in no defaults.
        /// </summary>
        public async Task<sStore_T_ReceiveOrderList> GetItemAsync(string sObject = "")
        {
            var response = await client.GetStringAsync($"/api/MakeReceiveOrder/" + sObject);

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReceiveOrderList>(json));
        }

        public async Task<sStore_T_ReceiveOrderList> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Separators are always inserted, so empty parts leave empty segments. For example,
            // "A", "B", "" gives /api/MakeReceiveOrder/A/B/.
            var response = await client.GetStringAsync($"/api/MakeReceiveOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReceiveOrderList>(json));
        }

        public async Task<sStore_T_ReceiveOrderList> GetItemAsync(string[] sObjectArray)
        {
            // The array entries become successive path segments, as in the three-string overload.
            var response = await client.GetStringAsync($"/api/MakeReceiveOrder/" + string.Join("/", sObjectArray ?? new string[0]));

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReceiveOrderList>(json));
        }

        /// <summary>
        /// Fetches the full list. Any exception, whether from the status, the transport or the
        /// parsing, turns into a null return rather than an empty collection.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReceiveOrderList>> GetItemsAsync()
        {
            try
            {
                var response = await client.GetStringAsync($"/api/MakeReceiveOrder");

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrderList>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReceiveOrderList>> GetItemsAsync(string sObject = "")
        {
            try
            {
                // Like the single-record read, sObject is added unchanged, and a slash inside it
                // creates extra segments.
                var response = await client.GetStringAsync($"/api/MakeReceiveOrder/" + sObject);

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrderList>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReceiveOrderList>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                // Each part is joined with a slash whether or not it is empty, and any failure
                // returns null.
                var response = await client.GetStringAsync($"/api/MakeReceiveOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrderList>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReceiveOrderList>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // The array entries become successive path segments, as in the three-string overload.
                var response = await client.GetStringAsync($"/api/MakeReceiveOrder/" + string.Join("/", sObjectArray ?? new string[0]));

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrderList>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Puts the two bounds and sObject into three path segments and returns null if the request
        /// or the parsing fails.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReceiveOrderList>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var response = await client.GetStringAsync($"/api/MakeReceiveOrder/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrderList>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Shape for a JSON object that carries its records in a rows array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<sStore_T_ReceiveOrderList> rows { get; set; }
        }
        public Task<IEnumerable<sStore_T_ReceiveOrderList>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }

}
