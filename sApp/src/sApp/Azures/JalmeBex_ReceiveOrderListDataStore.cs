/*
 * Sends receive-order-list records to and from the MakeReceiveOrder web API, turning objects into
 * UTF-8 JSON for POST and PUT and turning JSON replies back into objects with Json.NET. Every call
 * builds a path under /api/MakeReceiveOrder on the one HttpClient made in the constructor, and
 * extra arguments become path segments. Insert and the list reads catch every exception and return
 * null. Update and delete report the status as a bool, and the single-record reads let exceptions
 * reach the caller. No call depends on another having run first.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using sApp.Models;

namespace sApp.Azures
{
    public class JalmeBex_ReceiveOrderListDataStore : JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList>
    {
        /// <summary>
        /// Owned by this instance and reused by every call; its base address is App.AzureBackendUrl
        /// plus a trailing slash, and each request path is resolved against it.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ReceiveOrderList> items;
        public JalmeBex_ReceiveOrderListDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        #region Insert
        /// <summary>
        /// Returns the server's JSON reply as a new object, not the instance passed in. A null
        /// item, a non-success status and any exception all yield null, so callers cannot tell
        /// these cases apart.
        /// </summary>
        public async Task<JalmeBex_T_ReceiveOrderList> AddItemAsync(JalmeBex_T_ReceiveOrderList item)
        {
            try
            {
                if (item == null)
                    return null;
                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/MakeReceiveOrder", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    // The body is read only after the success check; an error while reading or
                    // parsing it falls into the catch and gives null.
                    var json = response.Content.ReadAsStringAsync().Result;
                    // Parsing runs on a thread-pool thread, and the await hands its result back to
                    // the caller.
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrderList>(json);
                    });
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
        #region Update
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ReceiveOrderList item)
        {
            // A null item returns false before any request is made; otherwise the item's Id is the
            // last path segment and the whole item is the body.
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/MakeReceiveOrder/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            // Only the status is reported: any 2xx code gives true, other codes give false, and
            // the reply body is never read. Network errors throw, since nothing here catches them.
            return response.IsSuccessStatusCode;
        }
        #endregion
        #region Delete
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // As with the update, success is judged by the status code alone.
            var response = await client.DeleteAsync($"api/MakeReceiveOrder/{id}");

            return response.IsSuccessStatusCode;
        }
        #endregion
        #region GetItemAsync

        public async Task<JalmeBex_T_ReceiveOrderList> GetItemAsync(Guid id)
        {
            // GetStringAsync throws HttpRequestException on a non-success status; with no catch
            // here the caller sees that exception, not null.
            var json = await client.GetStringAsync($"/api/MakeReceiveOrder/{id}");
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrderList>(json);
            });
        }
        public async Task<JalmeBex_T_ReceiveOrderList> GetItemAsync(string sObject = "")
        {
            // A call with one string binds here rather than to the three-segment overload, because
            // this one needs no defaults filled in. An empty sObject requests
            // /api/MakeReceiveOrder/ with a trailing slash.
            var json = await client.GetStringAsync("/api/MakeReceiveOrder/" + sObject);
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrderList>(json);
            });
        }
        public async Task<JalmeBex_T_ReceiveOrderList> GetItemAsync(string sObjectA = "", string sObjectB ="", string sObjectC = "")
        {
            // Segments are joined as given, blanks included: x, empty, empty gives
            // /api/MakeReceiveOrder/x//.
            var json = await client.GetStringAsync("/api/MakeReceiveOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrderList>(json);
            });
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<JalmeBex_T_ReceiveOrderList> GetItemAsync(string[] sObjectArray)
        {
            // Nothing replaces a null array here, so string.Join throws ArgumentNullException and
            // it reaches the caller.
            var json = await client.GetStringAsync("/api/MakeReceiveOrder/" + string.Join("/", sObjectArray));
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrderList>(json);
            });
        }

        #endregion
        #region Get Lists Async

        public async Task<IEnumerable<JalmeBex_T_ReceiveOrderList>> GetItemsAsync()
        {
            try
            {
                // Unlike the single-record reads, any failure here, including a non-success status
                // or malformed JSON, returns null.
                var json = await client.GetStringAsync($"/api/MakeReceiveOrder");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrderList>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// A call with no argument binds to the parameterless overload above, so this one runs only
        /// when a string is passed.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrderList>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/MakeReceiveOrder/" + sObject);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrderList>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrderList>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/MakeReceiveOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrderList>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrderList>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is treated as empty, which sends the request to the collection path
                // with a trailing slash.
                var json = await client.GetStringAsync("/api/MakeReceiveOrder/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrderList>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// In the custom date format the colon is the current culture's time separator. The space
        /// is escaped when the Uri is built. An empty sObject leaves a trailing slash after the
        /// second date.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrderList>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/MakeReceiveOrder/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrderList>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Shape of a JSON object that holds the records under rows; Json.NET matches that property
        /// name without regard to case.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ReceiveOrderList> rows { get; set; }
        }
    }
}
