/*
 * Keeps return-order detail lines in step with the ReturnOrderDetailEx web API, posting and
 * putting the stored type as UTF-8 JSON and parsing replies with Json.NET. Each call uses the
 * HttpClient built in the constructor and carries its query as path segments under
 * /api/ReturnOrderDetailEx. One read takes two dates and covers whole days, always sending all as
 * its last segment. Insert and most list reads turn any exception into null. Update, delete, the
 * single-record reads and the id-with-filter list read let exceptions through.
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
    /// <summary>
    /// Client-side store for return-order detail lines backed by the ReturnOrderDetailEx web API;
    /// some queries return JalmeBex_V_G_ReturnOrderDetailEx rows instead of the stored type.
    /// </summary>
    public class JalmeBex_ReturnOrderDetailExDataStore : JalmeBex_IDataStore<JalmeBex_T_ReturnOrderDetailEx>
    {
        /// <summary>
        /// Made once in the constructor and used by every request; paths are resolved against
        /// App.AzureBackendUrl plus a trailing slash.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ReturnOrderDetailEx> items;
        public JalmeBex_ReturnOrderDetailExDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        #region Insert
        /// <summary>
        /// The result is the object parsed from the server's reply. A null item, a non-success
        /// status and any exception all return null.
        /// </summary>
        public async Task<JalmeBex_T_ReturnOrderDetailEx> AddItemAsync(JalmeBex_T_ReturnOrderDetailEx item)
        {
            try
            {
                if (item == null)
                    return null;
                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ReturnOrderDetailEx", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    // The body is read only when the status is a success; errors from here on are
                    // caught and give null.
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrderDetailEx>(json);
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
        /// Null items give false with no request; otherwise the whole item is PUT to a path ending
        /// in its Id.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ReturnOrderDetailEx item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/ReturnOrderDetailEx/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
            // True means a 2xx status; the reply body is not read, and network errors propagate as
            // exceptions.
            return response.IsSuccessStatusCode;
        }

        #endregion
        #region Delete
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // The result rests on the status code alone.
            var response = await client.DeleteAsync($"api/ReturnOrderDetailEx/{id}");

            return response.IsSuccessStatusCode;
        }
        #endregion
        #region GetItemAsync
        public async Task<JalmeBex_T_ReturnOrderDetailEx> GetItemAsync(Guid id)
        {
            // Without a catch, a non-success status surfaces as an HttpRequestException from
            // GetStringAsync rather than as null.
            var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx/{id}");
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrderDetailEx>(json);
            });
        }
        /// <summary>
        /// A call with a Guid and one string binds here, not to the four-parameter overload below,
        /// because this one needs no defaults. It returns the stored type, and with no catch its
        /// errors reach the caller.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReturnOrderDetailEx>> GetItemsAsync(Guid id, string filter)
        {
            var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx/{id}/{filter}");
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrderDetailEx>>(json);
            });
        }
        public async Task<JalmeBex_T_ReturnOrderDetailEx> GetItemAsync(string sObject = "")
        {
            // A single string binds here rather than to the three-string overload; an empty
            // sObject ends the path in a slash.
            var json = await client.GetStringAsync("/api/ReturnOrderDetailEx/" + sObject);
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrderDetailEx>(json);
            });
        }
        public async Task<JalmeBex_T_ReturnOrderDetailEx> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // The segments are concatenated as given: a, empty, empty yields
            // /api/ReturnOrderDetailEx/a//.
            var json = await client.GetStringAsync("/api/ReturnOrderDetailEx/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrderDetailEx>(json);
            });
        }
        /// <summary>
        /// A null array reaches string.Join unchanged, which throws ArgumentNullException to the
        /// caller.
        /// </summary>
        public async Task<JalmeBex_T_ReturnOrderDetailEx> GetItemAsync(string[] sObjectArray)
        {
            var json = await client.GetStringAsync("/api/ReturnOrderDetailEx/" + string.Join("/", sObjectArray));
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrderDetailEx>(json);
            });
        }

        #endregion
        #region Get Lists Async

        public async Task<IEnumerable<JalmeBex_T_ReturnOrderDetailEx>> GetItemsAsync()
        {
            try
            {
                // Every failure, including a non-success status and bad JSON, is caught and
                // reported as null.
                var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrderDetailEx>>(json);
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
        public async Task<IEnumerable<JalmeBex_T_ReturnOrderDetailEx>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ReturnOrderDetailEx/" + sObject);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrderDetailEx>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ReturnOrderDetailEx>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ReturnOrderDetailEx/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrderDetailEx>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_ReturnOrderDetailEx>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is replaced by an empty one, so the request hits the collection
                // path with a trailing slash.
                var json = await client.GetStringAsync("/api/ReturnOrderDetailEx/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrderDetailEx>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_V_G_ReturnOrderDetailEx>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The sObject argument is overwritten, so whatever the caller passes, the last
                // segment is always all.
                sObject = "all";
                // Only the date part of each DateTime is formatted, and the times are fixed text.
                // A fromDate at 15:45 still sends that day's 00:00:00, and toDate always ends at
                // 23:59:59, so both end days are covered in full. These colons are literal text
                // and do not depend on culture.
                var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx/{fromDate.ToString("dd-MM-yyyy")} 00:00:00/{toDate.ToString("dd-MM-yyyy")} 23:59:59/{sObject}");
                return await Task.Run(() =>
                {
                    // The reply is parsed as the V_G row type, not as the stored detail type.
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_V_G_ReturnOrderDetailEx>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_V_G_ReturnOrderDetailEx>> GetItemsAsync(Guid id, string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                // Empty strings still add their slashes: an id with all defaults requests
                // /api/ReturnOrderDetailEx/{id}/// with three trailing slashes, while x, y, z
                // gives {id}/x/y/z.
                var json = await client.GetStringAsync($"/api/ReturnOrderDetailEx/{id}/{sObjectA}/{sObjectB}/{sObjectC}");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_V_G_ReturnOrderDetailEx>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Describes a JSON object carrying detail rows under rows; Json.NET matches that name
        /// without regard to case.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ReturnOrderDetailEx> rows { get; set; }
        }
    }
}
