/*
 * Maps CRUD calls for products onto a REST backend under /api/Product, implementing
 * sStore_IDataStore with one HttpClient whose base address the constructor sets before any
 * request. Writes serialize the item with Json.NET and post or put it as UTF-8 JSON. Reads fetch a
 * string and deserialize it off the calling thread with Task.Run. Read routes are built by
 * concatenating the caller's strings, array items or formatted dates after /api/Product/. Add and
 * the request-sending list reads map any exception to null, whereas update, delete and the
 * single-item reads let exceptions from the request propagate.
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
    /// Kept whole by the Xamarin linker through Preserve(AllMembers = true).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class sStore_ProductDataStore : sStore_IDataStore<sStore_T_Product>
    {
        /// <summary>
        /// Created once per store and shared by all calls; HttpClient supports concurrent requests
        /// on one instance.
        /// </summary>
        private HttpClient client;
        IEnumerable<sStore_T_Product> items;

        public sStore_ProductDataStore()
        {
            client = new HttpClient();
            // App.AzureBackendUrl is read once here, so a later change to it does not reach an
            // existing store.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        public async Task<sStore_T_Product> AddItemAsync(sStore_T_Product item)
        {
            try
            {
                // A null item skips the request and yields null, the same result as a failed post.
                if (item == null)
                {
                    return null;
                }

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/Product", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                // Only a 2xx status reads the body; any other status returns null without reading
                // it.
                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_Product>(result); });

                } return null;
            } catch (Exception)
            {
                return null;
            }


        }

        public async Task<bool> UpdateItemAsync(sStore_T_Product item)
        {
            // The || short-circuits, so item.Id is read only when item is not null.
            if (item == null||item.Id.Equals(null))
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/Product/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            // IsSuccessStatusCode is true only for statuses 200 to 299.
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // Unlike the other routes, this one has no leading slash and so builds on the base
            // address path.
            var response = await client.DeleteAsync($"api/Product/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sStore_T_Product> GetItemAsync(Guid id)
        {

            var json = await client.GetStringAsync($"/api/Product/{id}");

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_Product>(json); });

        }
        public async Task<sStore_T_Product> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/Product/" + sObject);

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_Product>(json); });

        }

        public async Task<sStore_T_Product> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Each part is appended without escaping, so a value containing '/' adds segments:
            // ("a/b", "c") becomes /api/Product/a/b/c/.
            var json = await client.GetStringAsync("/api/Product/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_Product>(json); });

        }
        public async Task<sStore_T_Product> GetItemAsync(string[] sObjectArray)
        {
            // The array values become the route segments, in order.
            var json = await client.GetStringAsync("/api/Product/" + string.Join("/", sObjectArray));

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_Product>(json); });
        }
        /// <summary>
        /// Lists every product, returning null instead of throwing when the request or parsing
        /// fails, so callers must check for null.
        /// </summary>
        public async Task<IEnumerable<sStore_T_Product>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync("/api/Product");

                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Product>>(json); });
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// GetItemsAsync() with no arguments still reaches the parameterless overload above, since
        /// only that one needs no defaults.
        /// </summary>
        public async Task<IEnumerable<sStore_T_Product>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Product/" + sObject);
                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Product>>(json); });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sStore_T_Product>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Product/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Product>>(json); });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sStore_T_Product>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                var json = await client.GetStringAsync("/api/Product/" + string.Join("/", sObjectArray ?? new string[0]));

                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Product>>(json); });
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The range goes out as two formatted path segments followed by sObject; an empty sObject
        /// leaves a trailing slash.
        /// </summary>
        public async Task<IEnumerable<sStore_T_Product>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/Product/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Product>>(json); });
            }
            catch { return null; }

        }
        /// <summary>
        /// Pairs a rows property with a sequence of products, matching a JSON object that wraps its
        /// list under rows.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<sStore_T_Product> rows { get; set; }
        }
        public Task<IEnumerable<sStore_T_Product>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
