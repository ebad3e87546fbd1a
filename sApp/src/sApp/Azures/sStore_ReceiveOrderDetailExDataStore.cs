/*
 * Serves the ReceiveOrderDetailEx resource of a REST backend under /api/ReceiveOrderDetailEx,
 * implementing sStore_IDataStore with one HttpClient configured in the constructor. Each method
 * sends one request and builds its route from ids, strings, arrays or formatted dates. It then
 * parses the JSON reply with Json.NET inside Task.Run. Besides the shared overload set,
 * GetItemsAsync(Guid, string) requests /{id}/{filter}, and a Guid-plus-three-strings read parses
 * into sStore_T_G_ReceiveOrderDetailEx instead of the detail type. Add and the list reads with a
 * try block return null on failure, while the other methods let exceptions from the request reach
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using sApp.Models;
using sApp.ViewModels;
using sApp.Views;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using System.Text;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace sApp.Azures
{
    /// <summary>
    /// Preserve(AllMembers = true) stops the Xamarin linker from trimming any member of this store.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class sStore_ReceiveOrderDetailExDataStore : sStore_IDataStore<sStore_T_ReceiveOrderDetailEx>
    {
        private HttpClient client;
        IEnumerable<sStore_T_ReceiveOrderDetailEx> items;

        public sStore_ReceiveOrderDetailExDataStore()
        {
            client = new HttpClient();
            // With the trailing slash, relative paths without a leading '/' build on the base
            // path, while those with one start at the host root.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        /// <summary>
        /// The result is whatever the server returns, parsed as a detail, not the argument itself;
        /// null stands for a null item, a non-2xx reply or any thrown error.
        /// </summary>
        public async Task<sStore_T_ReceiveOrderDetailEx> AddItemAsync(sStore_T_ReceiveOrderDetailEx item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/ReceiveOrderDetailEx", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_ReceiveOrderDetailEx>(result); });

                } return null;
            } catch (Exception)
            {
                return null;
            }


        }

        /// <summary>
        /// Puts the serialized item at the route keyed by item.Id and reports success by status
        /// alone, ignoring the response body.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sStore_T_ReceiveOrderDetailEx item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/ReceiveOrderDetailEx/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // This route lacks a leading slash, so it is resolved relative to the base address
            // path.
            var response = await client.DeleteAsync($"api/ReceiveOrderDetailEx/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sStore_T_ReceiveOrderDetailEx> GetItemAsync(Guid id)
        {

            // A non-success status throws HttpRequestException here, since this read has no catch.
            var json = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/{id}");

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_ReceiveOrderDetailEx>(json); });

        }

        /// <summary>
        /// Sends id and filter as two path segments, so filter "open" gives
        /// /api/ReceiveOrderDetailEx/{id}/open. With no try block, failures throw to the caller
        /// instead of returning null like the other list reads.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReceiveOrderDetailEx>> GetItemsAsync(Guid id, string filter)
        {
            var json = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/{id}/{filter}");

            return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrderDetailEx>>(json); });

        }
        public async Task<sStore_T_ReceiveOrderDetailEx> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/ReceiveOrderDetailEx/" + sObject);

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_ReceiveOrderDetailEx>(json); });

        }

        /// <summary>
        /// Empty parts keep their slashes, so ("a", "b") becomes /api/ReceiveOrderDetailEx/a/b/.
        /// </summary>
        public async Task<sStore_T_ReceiveOrderDetailEx> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/ReceiveOrderDetailEx/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_ReceiveOrderDetailEx>(json); });

        }
        /// <summary>
        /// Needs a non-null array, because string.Join throws on null and there is no catch.
        /// </summary>
        public async Task<sStore_T_ReceiveOrderDetailEx> GetItemAsync(string[] sObjectArray)
        {
            // The array items become the path segments of the request.
            var json = await client.GetStringAsync("/api/ReceiveOrderDetailEx/" + string.Join("/", sObjectArray));

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_ReceiveOrderDetailEx>(json); });
        }
        public async Task<IEnumerable<sStore_T_ReceiveOrderDetailEx>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync("/api/ReceiveOrderDetailEx");

                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrderDetailEx>>(json); });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sStore_T_ReceiveOrderDetailEx>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ReceiveOrderDetailEx/" + sObject);
                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrderDetailEx>>(json); });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sStore_T_ReceiveOrderDetailEx>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/ReceiveOrderDetailEx/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrderDetailEx>>(json); });
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Reached by GetItemsAsync(id) or with two or three strings; (id, "x") binds instead to
        /// the (Guid, string) overload above, which needs no defaults. Empty parts keep their
        /// slashes, so (id) alone requests /{id}/// under the resource.
        /// </summary>
        public async Task<IEnumerable<sStore_T_G_ReceiveOrderDetailEx>> GetItemsAsync(Guid id,string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/{id}/{sObjectA}/{sObjectB }/{sObjectC}");
                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_G_ReceiveOrderDetailEx>>(json); });
            }
            catch(Exception)
            {
                return null;
            }
        }
        public async Task<IEnumerable<sStore_T_ReceiveOrderDetailEx>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is swapped for an empty one, so the request goes to the bare
                // resource route with a trailing slash.
                var json = await client.GetStringAsync("/api/ReceiveOrderDetailEx/" + string.Join("/", sObjectArray ?? new string[0]));

                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrderDetailEx>>(json); });
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The format's ':' takes the current culture's time separator, so the segment text can
        /// vary with the device culture.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReceiveOrderDetailEx>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/ReceiveOrderDetailEx/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveOrderDetailEx>>(json); });
            }
            catch { return null; }

        }
        public class ItemList
        {
            public IEnumerable<sStore_T_ReceiveOrderDetailEx> rows { get; set; }
        }
    }
}
