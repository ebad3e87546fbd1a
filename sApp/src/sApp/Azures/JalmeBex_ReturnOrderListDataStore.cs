/*
 * Keeps one HttpClient aimed at App.AzureBackendUrl and maps each store call onto a REST route
 * under /api/MakeReturnOrder. POST creates a record, PUT keyed by Id updates one, DELETE by Guid
 * removes one, and GET reads one record or a list. Request bodies are the item serialized by
 * Newtonsoft.Json as UTF-8 application/json. Response bodies are deserialized on a thread-pool
 * task. String and array arguments become extra path segments, so the server route decides what
 * they mean. Add and the list reads turn any exception into null, update and delete return the
 * status as a bool, and the single-item reads let exceptions reach the caller.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using sApp.Models;
using Xamarin.Forms;

namespace sApp.Azures
{
    public class JalmeBex_ReturnOrderListDataStore : JalmeBex_IDataStore<JalmeBex_T_ReturnOrderList>
    {
        /// <summary>
        /// Created in the constructor and shared by every call on this store instance, so its
        /// BaseAddress is fixed for the store's lifetime.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ReturnOrderList> items;
        public JalmeBex_ReturnOrderListDataStore()
        {           
            client = new HttpClient();
            // App.AzureBackendUrl must be an absolute URL or new Uri throws here. Routes that
            // begin with a slash resolve from the host root, dropping any path part of that URL.
            // The delete route has no leading slash and resolves under the base path, which the
            // trailing slash added here keeps whole.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Returns the record parsed from the response body, which is the server's copy and not the
        /// argument. Returns null for a null item, a non-success status, or any exception thrown
        /// while sending or parsing.
        /// </summary>
        public async Task<JalmeBex_T_ReturnOrderList> AddItemAsync(JalmeBex_T_ReturnOrderList item)
        {
            try
            {
                if (item == null)
                    return null;

                string serializedItem = JsonConvert.SerializeObject(item);

                StringContent content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");              
                var response = await client.PostAsync($"/api/MakeReturnOrder", content);
              
                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    // A response body of JSON null deserializes to null, so a success status can
                    // still give a null result.
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrderList>(json); });
                }
                else
                    return null;

            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// True only when the PUT to the route keyed by item.Id gets a success status. A null item
        /// returns false without a request, and transport exceptions are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ReturnOrderList item)
        {
            if (item == null)
                return false;

            if (item.Id == null)
                return false;

            string serializedItem = JsonConvert.SerializeObject(item);
            StringContent content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/MakeReturnOrder/{item.Id}", content);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (id ==null)
                return false;

            var response = await client.DeleteAsync($"api/MakeReturnOrder/{id}");
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// GetStringAsync throws HttpRequestException on a non-success status, and there is no
        /// catch here, so a missing record reaches the caller as an exception rather than null.
        /// </summary>
        public async Task<JalmeBex_T_ReturnOrderList> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/MakeReturnOrder/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrderList>(json); });
        }

        public async Task<JalmeBex_T_ReturnOrderList> GetItemAsync(string sObject = "")
        {
            string sApi = $"/api/MakeReturnOrder/{sObject}";
            var json = await client.GetStringAsync(sApi);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrderList>(json); });
        }

        /// <summary>
        /// Always builds three segments, so omitted arguments leave empty ones: ("a", "", "")
        /// requests /api/MakeReturnOrder/a//.
        /// </summary>
        public async Task<JalmeBex_T_ReturnOrderList> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            string sApi = $"/api/MakeReturnOrder/{sObjectA}/{sObjectB}/{sObjectC}";
            var json = await client.GetStringAsync(sApi);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrderList>(json); });
        }

        /// <summary>
        /// Joins the segments with '/', so {"a","b"} becomes /api/MakeReturnOrder/a/b. A null array
        /// makes string.Join throw, and nothing here catches it.
        /// </summary>
        public async Task<JalmeBex_T_ReturnOrderList> GetItemAsync(string[] sObjectArray)
        {
            string sApi = $"/api/MakeReturnOrder/{string.Join("/", sObjectArray)}";
            var json = await client.GetStringAsync(sApi);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ReturnOrderList>(json); });
        }

        /// <summary>
        /// A call with no arguments binds to this overload rather than to the optional-parameter
        /// ones, because C# prefers the candidate that needs no defaults filled in.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReturnOrderList>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/MakeReturnOrder");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrderList>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ReturnOrderList>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string sApi = $"/api/MakeReturnOrder/{sObject}";
                var json = await client.GetStringAsync(sApi);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrderList>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the same three-segment path as the matching GetItemAsync, but a failed request or
        /// parse returns null instead of throwing.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReturnOrderList>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string sApi = $"/api/MakeReturnOrder/{sObjectA}/{sObjectB}/{sObjectC}";
                var json = await client.GetStringAsync(sApi);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrderList>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ReturnOrderList>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is replaced by an empty one, giving /api/MakeReturnOrder/ with a
                // trailing slash.
                string sApi = $"/api/MakeReturnOrder/{string.Join("/", sObjectArray ?? new string[0])}";
                var json = await client.GetStringAsync(sApi);
                
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrderList>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// An empty sObject leaves the path ending in a slash. The ':' in the custom format is the
        /// current culture's time separator, so the text follows that culture. The space is
        /// percent-escaped when the request URI is built.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReturnOrderList>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                string sApi = $"/api/MakeReturnOrder/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}";
                var json = await client.GetStringAsync(sApi);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReturnOrderList>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Describes a JSON object whose rows property holds the records; the list methods here
        /// deserialize a bare array instead.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ReturnOrderList> rows { get; set; }
        }
    }
}
