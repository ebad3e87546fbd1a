/*
 * Gives typed access to the /api/PromotionDetail REST endpoints for JalmeBex_T_PromotionDetail
 * records, serializing with Json.NET through an HttpClient owned by each store. Add and update
 * send the record as a UTF-8 JSON body. Every read joins its arguments into the request path,
 * reads the reply as text and deserializes it inside Task.Run. AddItemAsync and the collection
 * reads return null on any error. The single-record reads, UpdateItemAsync and DeleteItemAsync let
 * errors propagate.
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
    public class JalmeBex_PromotionDetailDataStore : JalmeBex_IDataStore<sApp.Models.JalmeBex_T_PromotionDetail>
    {
        /// <summary>
        /// One client per store, given its base address at construction and reused for all calls.
        /// </summary>
        HttpClient client;        
        IEnumerable<Models.JalmeBex_T_PromotionDetail> items;
        public JalmeBex_PromotionDetailDataStore()
        {
            client = new HttpClient();
            // The added slash lets relative paths without a leading "/" extend the backend URL's
            // path, while paths that begin with "/" replace it from the host root.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        public async Task<sApp.Models.JalmeBex_T_PromotionDetail> AddItemAsync(sApp.Models.JalmeBex_T_PromotionDetail item)
        {
            try
            {
                // Returning null here, before any request, looks to the caller the same as a
                // rejected or failed post.
                if (item == null)
                {
                    return null;
                }

                var serializedItem = JsonConvert.SerializeObject(item);
                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                // On success the response body is parsed as the created detail and returned in
                // place of the argument.
                HttpResponseMessage response = await client.PostAsync("/api/PromotionDetail", byteContent);
                if (response.IsSuccessStatusCode)
                {
                    string sTemp = response.Content.ReadAsStringAsync().Result;
                    sApp.Models.JalmeBex_T_PromotionDetail jsonData = await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_PromotionDetail>(sTemp));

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

        public async Task<bool> UpdateItemAsync(sApp.Models.JalmeBex_T_PromotionDetail item)
        {
            // Returns false without contacting the server for a null item or null Id. After that
            // the PUT status decides the result, and exceptions from the call are not caught.
            if (item == null || item.Id == null)
            {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            // The record goes to /api/PromotionDetail/ followed by the Id's string form.
            var response = await client.PutAsync($"/api/PromotionDetail/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }            

            // Unlike the other routes, this one has no leading slash, so it resolves relative to
            // the BaseAddress path.
            var response = await client.DeleteAsync($"api/PromotionDetail/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<sApp.Models.JalmeBex_T_PromotionDetail> GetItemAsync(Guid id)
        {
            // No catch here: GetStringAsync throws on a non-success status, and parse errors also
            // propagate.
            var json = await client.GetStringAsync($"/api/PromotionDetail/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_PromotionDetail>(json));
        }

        /// <summary>
        /// One string argument selects this overload over the three-string one, since no optional
        /// parameters need defaulting.
        /// </summary>
        public async Task<sApp.Models.JalmeBex_T_PromotionDetail> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/PromotionDetail/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_PromotionDetail>(json));
        }
        public async Task<sApp.Models.JalmeBex_T_PromotionDetail> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Segments are joined even when empty. For A "p" with B and C empty the path is
            // /api/PromotionDetail/p//.
            var json = await client.GetStringAsync("/api/PromotionDetail/" + sObjectA +"/"+ sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_PromotionDetail>(json));
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<sApp.Models.JalmeBex_T_PromotionDetail> GetItemAsync(string[] sObjectArray)
        {
            // string.Join throws ArgumentNullException for a null array, and that exception is not
            // caught here.
            var json = await client.GetStringAsync("/api/PromotionDetail/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_PromotionDetail>(json));
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionDetail>> GetItemsAsync()
        {
            try
            {
                // An empty JSON array yields an empty sequence, while any exception yields null
                // instead.
                var json = await client.GetStringAsync("/api/PromotionDetail");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_PromotionDetail>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionDetail>> GetItemsAsync(string sObject = "")
        {
            try
            {
                // Leaving sObject at its empty default requests /api/PromotionDetail/ with a
                // trailing slash.
                var json = await client.GetStringAsync("/api/PromotionDetail/" + sObject);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_PromotionDetail>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionDetail>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                // Empty strings still get their separators, so "a", "", "c" gives
                // /api/PromotionDetail/a//c.
                var json = await client.GetStringAsync("/api/PromotionDetail/" + sObjectA +"/"+ sObjectB + "/" + sObjectC);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_PromotionDetail>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionDetail>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // Substituting an empty array for null keeps string.Join from throwing and
                // requests /api/PromotionDetail/.
                var json = await client.GetStringAsync("/api/PromotionDetail/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_PromotionDetail>>(json));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// DateTime is sent as dd-MM-yyyy HH:mm:ss, so each date stays one path segment.
        /// </summary>
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionDetail>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The ':' in the format is replaced by the current culture's time separator. With
                // sObject empty the path ends in a slash after the second date.
                var json = await client.GetStringAsync($"/api/PromotionDetail/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_PromotionDetail>>(json));
            }
            catch
            {
                return null;
            }
        }
        public Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionDetail>> GetItemsAsync(Guid id, string filter = "order")
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Shape of a JSON object carrying detail records in its rows property.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<Models.JalmeBex_T_PromotionDetail> rows { get; set; }
        }
    }
}
