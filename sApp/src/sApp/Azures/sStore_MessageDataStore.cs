/*
 * Exposes the message resource of a REST backend through the sStore_IDataStore contract, turning
 * each call into one HTTP request on a shared HttpClient and parsing JSON replies with Json.NET.
 * Add and update send the item as UTF-8 JSON, delete sends only its id, and the Get overloads
 * build a route under /api/Message from their arguments. The constructor sets the base address
 * that every relative path resolves against. Add and the list reads that send a request turn any
 * exception into null. Update and delete return false on a non-success status, and like the
 * single-item reads they let exceptions from the request reach the caller.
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
    /// Preserve with AllMembers keeps the Xamarin linker from removing any member of this class.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class sStore_MessageDataStore : sStore_IDataStore<sStore_T_Message>
    {
        private HttpClient client;
        IEnumerable<sStore_T_Message> items;

        public sStore_MessageDataStore()
        {
            client = new HttpClient();
            // The trailing slash lets a path without a leading slash, like the delete route,
            // extend any path in the base URL, while paths starting with a slash resolve from the
            // host root.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        /// <summary>
        /// Returns the object parsed from the response body, or null for a null item, a non-success
        /// status or any exception, so callers cannot tell those cases apart.
        /// </summary>
        public async Task<sStore_T_Message> AddItemAsync(sStore_T_Message item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/Message", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // Task.Run moves JSON parsing onto a thread-pool thread, and every read below
                    // repeats this pattern.
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_Message>(result); });

                } return null;
            } catch (Exception)
            {
                return null;
            }


        }

        public async Task<bool> UpdateItemAsync(sStore_T_Message item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/Message/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/Message/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// With no try block, a non-success status makes GetStringAsync throw HttpRequestException
        /// straight to the caller.
        /// </summary>
        public async Task<sStore_T_Message> GetItemAsync(Guid id)
        {

            var json = await client.GetStringAsync($"/api/Message/{id}");

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_Message>(json); });

        }
        /// <summary>
        /// GetItemAsync("x") binds here rather than to the three-part overload, because C# prefers
        /// the candidate that needs no defaults filled in.
        /// </summary>
        public async Task<sStore_T_Message> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/Message/" + sObject);

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_Message>(json); });

        }

        /// <summary>
        /// Empty parts keep their slashes: ("a", "b") requests /api/Message/a/b/ with a trailing
        /// slash.
        /// </summary>
        public async Task<sStore_T_Message> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/Message/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_Message>(json); });

        }
        /// <summary>
        /// string.Join throws on a null array and nothing here catches it, so callers must pass an
        /// array.
        /// </summary>
        public async Task<sStore_T_Message> GetItemAsync(string[] sObjectArray)
        {
            // The array elements become successive path segments, as in the three-part overload.
            var json = await client.GetStringAsync("/api/Message/" + string.Join("/", sObjectArray));

            return await Task.Run(() => { return JsonConvert.DeserializeObject<sStore_T_Message>(json); });
        }
        public async Task<IEnumerable<sStore_T_Message>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync("/api/Message");

                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Message>>(json); });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sStore_T_Message>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Message/" + sObject);
                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Message>>(json); });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sStore_T_Message>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Message/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Message>>(json); });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sStore_T_Message>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array becomes empty, giving the route /api/Message/ with only a trailing
                // slash.
                var json = await client.GetStringAsync("/api/Message/" + string.Join("/", sObjectArray ?? new string[0]));

                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Message>>(json); });
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Each ':' in the format is the current culture's time separator, while '-' and the space
        /// are literal.
        /// </summary>
        public async Task<IEnumerable<sStore_T_Message>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/Message/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() =>
                { return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Message>>(json); });
            }
            catch { return null; }

        }
        public class ItemList
        {
            public IEnumerable<sStore_T_Message> rows { get; set; }
        }
        public Task<IEnumerable<sStore_T_Message>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
