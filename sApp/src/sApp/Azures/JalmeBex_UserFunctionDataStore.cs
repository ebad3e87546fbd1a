/*
 * Reads and writes user function records against the backend's /api/UserFunction routes,
 * converting models to and from JSON with Newtonsoft.Json. Every method goes through one
 * HttpClient whose base address the constructor sets. Writes send the serialized item as the
 * request body, and reads build a path from an id, strings, an array or two dates, then
 * deserialize the reply. List reads turn failures into null, while single-item reads let request
 * errors reach the caller.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using sApp.Models;
using System.Net.Http;

namespace sApp.Azures
{
    public class JalmeBex_UserFunctionDataStore : JalmeBex_IDataStore<JalmeBex_T_UserFunction>
    {
        HttpClient client;
        IEnumerable<JalmeBex_T_UserFunction> items;

        public JalmeBex_UserFunctionDataStore()
        {
            client = new HttpClient();
            // App.AzureBackendUrl must form an absolute URL, or the Uri constructor throws and the
            // store cannot be created.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");

        }

        /// <summary>
        /// Returns the object parsed from the server's reply, not the instance passed in. Null
        /// covers a null item, a non-success status and any exception alike, so callers cannot tell
        /// them apart.
        /// </summary>
        public async Task<JalmeBex_T_UserFunction> AddItemAsync(JalmeBex_T_UserFunction item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync("/api/UserFunction", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_UserFunction>(json));
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A null item gives false with no request. Otherwise the result is the status outcome, and
        /// exceptions from PutAsync are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_UserFunction item)
        {
            if (item == null || item.Id == null) { return false; }


            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/UserFunction/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(System.Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) { return false; }

            // This path has no leading slash, so it resolves under the BaseAddress path, whereas
            // the '/api/...' paths elsewhere resolve from the host root. The two reach the same
            // URL only when the backend URL has no path of its own.
            var response = await client.DeleteAsync($"api/UserFunction/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Not wrapped in try: a non-success status makes GetStringAsync throw, so a missing item
        /// shows up as an exception rather than null.
        /// </summary>
        public async Task<JalmeBex_T_UserFunction> GetItemAsync(System.Guid id)
        {
            var json = await client.GetStringAsync($"/api/UserFunction/{id}");

            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_UserFunction>(json));
        }

        public async Task<JalmeBex_T_UserFunction> GetItemAsync(string sObject ="")
        {
            var json = await client.GetStringAsync("/api/UserFunction/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_UserFunction>(json));
        }

        public async Task<JalmeBex_T_UserFunction> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Empty parts keep their slashes: ("a", "", "") requests /api/UserFunction/a//.
            var json = await client.GetStringAsync("/api/UserFunction/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_UserFunction>(json));
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<JalmeBex_T_UserFunction> GetItemAsync(string[] sObjectArray)
        {
            // A null array makes string.Join throw before any request; {"a", "b"} requests
            // /api/UserFunction/a/b.
            var json = await client.GetStringAsync("/api/UserFunction/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_UserFunction>(json));
        }

        /// <summary>
        /// Any failure, including a non-success status or malformed JSON, returns null rather than
        /// throwing, so callers must check for null as well as for an empty list.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_UserFunction>> GetItemsAsync()
        {
            try
            {
               
                    var json = await client.GetStringAsync("/api/UserFunction");
                    return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_UserFunction>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_UserFunction>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/UserFunction/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_UserFunction>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_UserFunction>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/UserFunction/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_UserFunction>>(json));

            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_UserFunction>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is swapped for an empty one, giving a request to /api/UserFunction/
                // instead of an exception.
                var json = await client.GetStringAsync("/api/UserFunction/" + string.Join("/", sObjectArray ?? new string[0]));

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_UserFunction>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_UserFunction>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/UserFunction/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_UserFunction>>(json));

            }
            catch
            {
                return null; ;
            }
        }

        public Task<IEnumerable<JalmeBex_T_UserFunction>> GetItemsAsync(System.Guid id, string filter = "order")
        {
            // Makes no request: the task is already complete and holds null whatever id and filter
            // are.
            return Task.FromResult<IEnumerable<JalmeBex_T_UserFunction>>(null);
        }

        public class ItemList
        {
            public IEnumerable<JalmeBex_T_UserFunction> rows { get; set; }
        }
      
    }
}
