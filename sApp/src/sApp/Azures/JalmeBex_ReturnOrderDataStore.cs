/*
 * Reads and writes return-order records through the ReturnOrder web API, posting and putting them
 * as UTF-8 JSON and parsing JSON replies back into objects. All requests share the one HttpClient
 * created in the constructor and carry their arguments as path segments under /api/ReturnOrder.
 * Insert and the list reads swallow every exception and return null. Updates and the delete report
 * the status as a bool, and the single-record reads pass exceptions to the caller. Beyond the
 * common pattern, one update carries two extra ids in the path, and one single-record read takes
 * an id and a filter segment.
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
    public class JalmeBex_ReturnOrderDataStore : JalmeBex_IDataStore<JalmeBex_T_ReturnOrder>
    {
        /// <summary>
        /// Created once per store and shared by every request; the base address gets a trailing
        /// slash so request paths resolve against it.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ReturnOrder> items;
        public JalmeBex_ReturnOrderDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        #region Insert
        /// <summary>
        /// Returns a fresh object parsed from the reply, not the item passed in. A null item, a
        /// non-success status or any thrown exception all come back as null.
        /// </summary>
        public async Task<JalmeBex_T_ReturnOrder> AddItemAsync(JalmeBex_T_ReturnOrder item)
        {
            try
            {
                if (item == null)
                    return null;
                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ReturnOrder", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    // The reply is read only on success; if reading or parsing fails, the catch
                    // below turns it into null.
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrder>(json);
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
        /// <summary>
        /// A null item gives false without a request; otherwise the item is PUT to a path ending in
        /// its Id, and the result is true only for a 2xx status.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ReturnOrder item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/ReturnOrder/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
            return response.IsSuccessStatusCode;
        }
        /// <summary>
        /// Works like the one-argument update, but the path holds three ids in this order: the
        /// item's Id, then oldTableId, then newTableId. Both extra ids are Guids, so passing them
        /// in the other order still compiles and swaps their places in the path.
        /// </summary>
        public async Task<bool> UpdateItemAsync(Guid oldTableId, Guid newTableId, JalmeBex_T_ReturnOrder item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/ReturnOrder/{item.Id}/{oldTableId}/{newTableId}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
            return response.IsSuccessStatusCode;
        }

        #endregion
        #region Delete
        /// <summary>
        /// Only the status code decides the result; the reply body is ignored.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/ReturnOrder/{id}");

            return response.IsSuccessStatusCode;
        }
        #endregion
        #region GetItemAsync
        public async Task<JalmeBex_T_ReturnOrder> GetItemAsync(Guid id)
        {
            // There is no catch here: a non-success status makes GetStringAsync throw
            // HttpRequestException, and that reaches the caller.
            var json = await client.GetStringAsync($"/api/ReturnOrder/{id}");
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrder>(json);
            });
        }
        public async Task<JalmeBex_T_ReturnOrder> GetItemAsync(Guid id, string filter)
        {
            // Both id and filter go into the path as given, so an empty filter leaves a trailing
            // slash after the id.
            var json = await client.GetStringAsync($"/api/ReturnOrder/{id}/{filter}");
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrder>(json);
            });
        }
        public async Task<JalmeBex_T_ReturnOrder> GetItemAsync(string sObject = "")
        {
            // new Guid() fills the id slot, which gives this path the same id-then-filter shape as
            // GetItemAsync(Guid, string); only sObject changes from call to call.
            var json = await client.GetStringAsync($"/api/ReturnOrder/{new Guid()}/{sObject}");
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrder>(json);
            });
        }
        public async Task<JalmeBex_T_ReturnOrder> GetItemAsync(string sObjectA = "", string sObjectB ="", string sObjectC = "")
        {
            // The three strings are joined with slashes as given: a, empty, c becomes
            // /api/ReturnOrder/a//c.
            var json = await client.GetStringAsync("/api/ReturnOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrder>(json);
            });
        }
        /// <summary>
        /// A null array is passed straight to string.Join, which throws ArgumentNullException;
        /// nothing here catches it.
        /// </summary>
        public async Task<JalmeBex_T_ReturnOrder> GetItemAsync(string[] sObjectArray)
        {
            // The array items become the path segments of the request.
            var json = await client.GetStringAsync("/api/ReturnOrder/" + string.Join("/", sObjectArray));
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrder>(json);
            });
        }

        #endregion
        #region GetItemsAsync

        public async Task<IEnumerable<JalmeBex_T_ReturnOrder>> GetItemsAsync()
        {
            try
            {
                // Any failure, whether from the network, the status code or the parsing, is caught
                // and returned as null.
                var json = await client.GetStringAsync($"/api/ReturnOrder");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrder>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// A call with no argument binds to the parameterless overload above, and a call with one
        /// string binds here, not to the three-string overload.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReturnOrder>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ReturnOrder/" + sObject);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrder>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ReturnOrder>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ReturnOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrder>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ReturnOrder>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array becomes an empty one, so the request goes to /api/ReturnOrder/ with
                // a trailing slash.
                var json = await client.GetStringAsync("/api/ReturnOrder/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrder>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The colon in the custom date format is the current culture's time separator, and the
        /// space is escaped when the Uri is built. Each date stays one segment, and sObject, empty
        /// by default, is the third segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReturnOrder>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/ReturnOrder/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrder>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Wrapper for a JSON object that lists records under rows; Json.NET matches the property
        /// name without regard to case.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ReturnOrder> rows { get; set; }
        }
    }
}
