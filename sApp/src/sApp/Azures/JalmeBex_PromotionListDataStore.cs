/*
 * Exposes create, update, delete and query calls on the /api/MakePromotion REST route for
 * JalmeBex_T_PromotionList records. The route name differs from the model type name. Each instance
 * owns one HttpClient based on App.AzureBackendUrl. Writes send Json.NET output as UTF-8 JSON.
 * Reads turn their arguments into path segments and deserialize the returned text on a thread-pool
 * task. AddItemAsync and the list reads return null when anything fails, while the other calls let
 * exceptions escape.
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
    public class JalmeBex_PromotionListDataStore : JalmeBex_IDataStore<sApp.Models.JalmeBex_T_PromotionList>
    {
        /// <summary>
        /// Built in the constructor and used by every request this instance sends.
        /// </summary>
        HttpClient client;        
        IEnumerable<Models.JalmeBex_T_PromotionList> items;
        public JalmeBex_PromotionListDataStore()
        {
            client = new HttpClient();
            // A trailing slash means paths without a leading "/" append to the URL's own path,
            // while the "/api/..." paths used by most methods start from the host root.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        public async Task<sApp.Models.JalmeBex_T_PromotionList> AddItemAsync(sApp.Models.JalmeBex_T_PromotionList item)
        {
            try
            {
                // A null item short-circuits to null, which the caller cannot tell apart from a
                // failed post.
                if (item == null)
                {
                    return null;
                }

                var serializedItem = JsonConvert.SerializeObject(item);
                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                // The server's reply, not the argument, is deserialized and returned, so any
                // fields the server fills in come back with it.
                HttpResponseMessage response = await client.PostAsync("/api/MakePromotion", byteContent);
                if (response.IsSuccessStatusCode)
                {
                    string sTemp = response.Content.ReadAsStringAsync().Result;
                    sApp.Models.JalmeBex_T_PromotionList jsonData = await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_PromotionList>(sTemp));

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

        public async Task<bool> UpdateItemAsync(sApp.Models.JalmeBex_T_PromotionList item)
        {
            // A missing item or Id gives false with no request sent. Otherwise only the PUT status
            // is reported, and transport errors propagate.
            if (item == null || item.Id == null)
            {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            // The record is addressed by its Id's string form as the last segment of the path.
            var response = await client.PutAsync($"/api/MakePromotion/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }            

            // The relative path without a leading slash is resolved against the full BaseAddress,
            // including any path it carries.
            var response = await client.DeleteAsync($"api/MakePromotion/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<sApp.Models.JalmeBex_T_PromotionList> GetItemAsync(Guid id)
        {
            // A non-success status makes GetStringAsync throw, and this overload lets that
            // exception out rather than returning null.
            var json = await client.GetStringAsync($"/api/MakePromotion/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_PromotionList>(json));
        }

        /// <summary>
        /// A single string argument binds to this overload, because the three-string one would need
        /// two defaults filled in.
        /// </summary>
        public async Task<sApp.Models.JalmeBex_T_PromotionList> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/MakePromotion/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_PromotionList>(json));
        }
        public async Task<sApp.Models.JalmeBex_T_PromotionList> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Separators are always added. A of "k" with B and C empty requests
            // /api/MakePromotion/k//.
            var json = await client.GetStringAsync("/api/MakePromotion/" + sObjectA +"/"+ sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_PromotionList>(json));
        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<sApp.Models.JalmeBex_T_PromotionList> GetItemAsync(string[] sObjectArray)
        {
            // There is no null guard on the array, so string.Join raises ArgumentNullException to
            // the caller.
            var json = await client.GetStringAsync("/api/MakePromotion/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.JalmeBex_T_PromotionList>(json));
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionList>> GetItemsAsync()
        {
            try
            {
                // An empty array in the reply becomes an empty sequence, and any failure becomes
                // null, so both cases must be handled.
                var json = await client.GetStringAsync("/api/MakePromotion");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_PromotionList>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionList>> GetItemsAsync(string sObject = "")
        {
            try
            {
                // With the default empty sObject the request is /api/MakePromotion/ with a
                // trailing slash.
                var json = await client.GetStringAsync("/api/MakePromotion/" + sObject);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_PromotionList>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionList>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                // For "a", "b", "" the path is /api/MakePromotion/a/b/, ending in a slash.
                var json = await client.GetStringAsync("/api/MakePromotion/" + sObjectA +"/"+ sObjectB + "/" + sObjectC);
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_PromotionList>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionList>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is treated as empty, giving /api/MakePromotion/ instead of an
                // exception.
                var json = await client.GetStringAsync("/api/MakePromotion/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_PromotionList>>(json));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
        /// </summary>
        public async Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionList>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The ':' in the pattern becomes the current culture's time separator. For dates F
                // and T and sObject "s" the request path is /api/MakePromotion/F/T/s.
                var json = await client.GetStringAsync($"/api/MakePromotion/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.JalmeBex_T_PromotionList>>(json));
            }
            catch
            {
                return null;
            }
        }
        public Task<IEnumerable<sApp.Models.JalmeBex_T_PromotionList>> GetItemsAsync(Guid id, string filter = "order")
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Models a JSON object whose rows property lists promotion-list records.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<Models.JalmeBex_T_PromotionList> rows { get; set; }
        }
    }
}
