/*
 * Wraps the REST endpoints under /api/Promotion for JalmeBex_T_Promotion records, using Json.NET
 * over one HttpClient per store instance. Writes send the item as UTF-8 JSON by POST or PUT. Reads
 * build a path from their arguments, fetch the body as a string and deserialize it on a
 * thread-pool task. The list reads and AddItemAsync turn any failure into null, while the
 * single-item reads, UpdateItemAsync and DeleteItemAsync let exceptions reach the caller.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using sApp.Models;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Essentials;
using Syncfusion.DataSource.Extensions;

namespace sApp.Azures
{
    public class JalmeBex_PromotionDataStore : JalmeBex_IDataStore<sApp.Models.JalmeBex_T_Promotion>
    {
        /// <summary>
        /// Created once in the constructor and shared by every request this store makes.
        /// </summary>
        HttpClient client;        
        IEnumerable<Models.JalmeBex_T_Promotion> items;
        public JalmeBex_PromotionDataStore()
        {
            client = new HttpClient();
            // With the trailing slash, a path with no leading slash appends to any path already in
            // the backend URL, while a path starting with "/" resolves from the host root.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        public async Task<sApp.Models.JalmeBex_T_Promotion> AddItemAsync(sApp.Models.JalmeBex_T_Promotion item)
        {
            try
            {
                // A null item returns null without sending a request, the same result a failed
                // post gives.
                if (item == null)
                {
                    return null;
                }

                var serializedItem = JsonConvert.SerializeObject(item);
                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                // The reply body is taken to be the stored record, so the caller gets the server's
                // version back rather than the item it passed in.
                HttpResponseMessage response = await client.PostAsync("/api/Promotion", byteContent);
                if (response.IsSuccessStatusCode)
                {
                    string sTemp = response.Content.ReadAsStringAsync().Result;
                    sApp.Models.JalmeBex_T_Promotion jsonData = await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_Promotion>(sTemp));

                    return jsonData;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }       

        public async Task<bool> UpdateItemAsync(sApp.Models.JalmeBex_T_Promotion item)
        {
            // A null item or Id returns false without a request. Otherwise the result only says
            // whether the PUT got a success status, and network exceptions are not caught.
            if (item == null || item.Id == null)
            {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            // The Id's string form becomes the last path segment.
            var response = await client.PutAsync($"/api/Promotion/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }            

            // This path has no leading slash, so it resolves relative to the BaseAddress path and
            // not from the host root.
            var response = await client.DeleteAsync($"api/Promotion/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<sApp.Models.JalmeBex_T_Promotion> GetItemAsync(Guid id)
        {
            // GetStringAsync throws on a non-success status, and with no catch here that exception
            // reaches the caller instead of becoming null.
            var json = await client.GetStringAsync($"/api/Promotion/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_Promotion>(json));
        }

        /// <summary>
        /// A call with a single string binds here rather than to the three-string overload, because
        /// this one needs no defaults filled in.
        /// </summary>
        public async Task<sApp.Models.JalmeBex_T_Promotion> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/Promotion/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_Promotion>(json));
        }
        public async Task<sApp.Models.JalmeBex_T_Promotion> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // With sObjectA "a" and empty B and C the path is /api/Promotion/a//, so both
            // separators are always sent.
            var json = await client.GetStringAsync("/api/Promotion/" + sObjectA +"/"+ sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_Promotion>(json));
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<sApp.Models.JalmeBex_T_Promotion> GetItemAsync(string[] sObjectArray)
        {
            // A null array makes string.Join throw ArgumentNullException, which is not caught
            // here.
            var json = await client.GetStringAsync("/api/Promotion/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_Promotion>(json));
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_Promotion>> GetItemsAsync()
        {
            // An empty JSON array gives an empty sequence, but any failure gives null, so callers
            // must check for null.
            try
            {
                var json = await client.GetStringAsync("/api/Promotion");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_Promotion>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_Promotion>> GetItemsAsync(string sObject = "")
        {
            try
            {
                // The default empty sObject requests /api/Promotion/ with a trailing slash.
                var json = await client.GetStringAsync("/api/Promotion/" + sObject);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_Promotion>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_Promotion>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Promotion/" + sObjectA +"/"+ sObjectB + "/" + sObjectC);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_Promotion>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_Promotion>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is replaced by an empty one, so the request goes to /api/Promotion/
                // instead of throwing.
                var json = await client.GetStringAsync("/api/Promotion/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_Promotion>>(json));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
        /// </summary>
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_Promotion>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // In a custom format string ':' is the current culture's time separator. For dates
                // F and T and sObject "x" the path is /api/Promotion/F/T/x, and an empty sObject
                // leaves a trailing slash.
                var json = await client.GetStringAsync($"/api/Promotion/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_Promotion>>(json));
            }
            catch
            {
                return null;
            }
        }
        public Task<IEnumerable<sApp.Models.JalmeBex_T_Promotion>> GetItemsAsync(Guid id, string filter = "order")
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Mirrors a JSON object whose rows property holds a list of promotions.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<Models.JalmeBex_T_Promotion> rows { get; set; }
        }
    }
}
