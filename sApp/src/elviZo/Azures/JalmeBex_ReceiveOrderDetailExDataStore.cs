/*
 * Reads and writes received-order detail lines through a REST backend under
 * /api/ReceiveOrderDetailEx, each store owning an HttpClient based on App.AzureBackendUrl. Writes
 * send the item as JSON and report the backend's reply or status. Reads build a path from ids,
 * strings or dates and parse the JSON reply on a thread-pool task. Single-item reads and the
 * id-and-filter query throw on errors. The other list reads return null on any exception. The date
 * query always sends the fixed sObject 'all' and widens both dates to whole days.
 */
using Newtonsoft.Json;
using elviZo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace elviZo.Azures
{
    /// <summary>
    /// REST-backed store for detail lines of received orders. The date and id queries return the
    /// JalmeBex_V_G_ReceiveOrderDetailEx type, not the stored type.
    /// </summary>
    public class JalmeBex_ReceiveOrderDetailExDataStore : JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderDetailEx>
    {
        /// <summary>
        /// Shared by every request from this store; the constructor fixes its base address once.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ReceiveOrderDetailEx> items;

        public JalmeBex_ReceiveOrderDetailExDataStore()
        {
            client = new HttpClient();
            // Paths below starting with '/' resolve from the host root of this address, while the
            // relative DELETE path nests under any path it contains.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<JalmeBex_T_ReceiveOrderDetailEx> AddItemAsync(JalmeBex_T_ReceiveOrderDetailEx item)
        {
            try
            {
                // Returns null without a request for a null item; failed statuses and caught
                // exceptions give the same null.
                if (item == null) return null;
                var serializedItem = JsonConvert.SerializeObject(item);
                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
                // A success status leads to the reply body being parsed into the returned detail,
                // so the caller sees the backend's copy rather than its own object.
                var result = await client.PostAsync("/api/ReceiveOrderDetailEx", byteContent);
                if (result.IsSuccessStatusCode)
                {
                    var json = result.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrderDetailEx>(json);
                    });
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ReceiveOrderDetailEx item)
        {
            // False comes back with no request when the item or its Id is null; otherwise the Id
            // is put into the PUT route.
            if (item == null || item.Id == null) return false;

            //Serialize the item
            var serializedItem = JsonConvert.SerializeObject(item);

            //Create PUT HTTP request
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            //Send to API and store response
            var response = await client.PutAsync($"/api/ReceiveOrderDetailEx/{item.Id}", byteContent);

            // Reflects only the status code; exceptions from the send are not caught and reach the
            // caller.
            return response.IsSuccessStatusCode;
        }


        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) return false;

            //Delete item from API
            var response = await client.DeleteAsync($"api/ReceiveOrderDetailEx/{id}");

            // Built from 'api/ReceiveOrderDetailEx/...' without a leading slash, so this request
            // resolves under the base address's path.
            return response.IsSuccessStatusCode;
        }


        public async Task<JalmeBex_T_ReceiveOrderDetailEx> GetItemAsync(Guid id)
        {
            // A non-success status makes GetStringAsync throw, and with no catch the caller gets
            // the exception.
            var response = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/{id}");
            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrderDetailEx>(json);
            });
        }
        /// <summary>
        /// Unlike most list reads this has no catch, so HTTP and parse errors propagate; a call
        /// with an id and one string binds here rather than to the four-argument overload, since C#
        /// prefers the candidate needing no default values.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrderDetailEx>> GetItemsAsync(Guid id, string filter)
        {
            // A null or empty filter interpolates as nothing, leaving a path that ends in '/'
            // after the id.
            var response = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/{id}/{filter}");

            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrderDetailEx>>(json);
            });
        }

        public async Task<JalmeBex_T_ReceiveOrderDetailEx> GetItemAsync(string sObject = "")
        {
            // sObject is appended as is, so it may carry several segments; the default empty value
            // requests '/api/ReceiveOrderDetailEx/'.
            var response = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/" + sObject);

            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrderDetailEx>(json);
            });
        }
        public async Task<JalmeBex_T_ReceiveOrderDetailEx> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Two slashes are always inserted, so empty parts leave gaps such as
            // '/api/ReceiveOrderDetailEx/x//'.
            var response = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrderDetailEx>(json);
            });
        }

        public async Task<JalmeBex_T_ReceiveOrderDetailEx> GetItemAsync(string[] sObjectArray)
        {
            // A null array throws in string.Join before any request, and nothing here catches it.
            var response = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/" + string.Join("/", sObjectArray));

            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrderDetailEx>(json);
            });
        }

        public async Task<IEnumerable<JalmeBex_T_ReceiveOrderDetailEx>> GetItemsAsync()
        {
            // All exceptions become null, so callers must test for null rather than an empty
            // sequence.
            try
            {
                var response = await client.GetStringAsync($"/api/ReceiveOrderDetailEx");

                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrderDetailEx>>(json);
                });
            }
            catch { return null; }

        }
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrderDetailEx>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var response = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/" + sObject);

                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrderDetailEx>>(json);
                });
            }
            catch { return null; }

        }
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrderDetailEx>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var response = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrderDetailEx>>(json);
                });
            }
            catch { return null; }

        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrderDetailEx>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // Null is replaced by an empty array, so the request targets the bare route
                // instead of throwing.
                var response = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/{string.Join("/", sObjectArray ?? new string[0])}");

                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrderDetailEx>>(json);
                });
            }
            catch { return null; }

        }

        public async Task<IEnumerable<JalmeBex_V_G_ReceiveOrderDetailEx>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The incoming sObject is overwritten, so whatever the caller passes, the backend
                // always receives 'all' as the last segment.
                sObject = "all";
                // Only the date part of each argument is kept: the range starts at 00:00:00 on
                // fromDate's day and ends at 23:59:59 on toDate's day, so any times passed in are
                // dropped.
                var response = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/" + fromDate.ToString("dd-MM-yyyy") + " 00:00:00" + "/" + toDate.ToString("dd-MM-yyyy") + " 23:59:59" + "/" + sObject);

                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_V_G_ReceiveOrderDetailEx>>(json);
                });
            }
            catch (Exception ex)
            { return null; }

        }

        /// <summary>
        /// Empty parts still keep their slashes, so an id with no strings requests
        /// '/api/ReceiveOrderDetailEx/{id}///'.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_V_G_ReceiveOrderDetailEx>> GetItemsAsync(Guid id, string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                // Parsed as the JalmeBex_V_G type below; every exception is caught and returns
                // null, unlike the id-and-filter overload above.
                var response = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/{id}/{sObjectA}/{sObjectB}/{sObjectC}" );

                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_V_G_ReceiveOrderDetailEx>>(json);
                });
            }
            catch (Exception ex)
            { return null; }

        }

        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ReceiveOrderDetailEx> rows { get; set; }
        }
    }
}
