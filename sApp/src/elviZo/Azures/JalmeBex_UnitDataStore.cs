/*
 * Reads and writes unit records on the remote backend under the api/Unit route, serializing them
 * to and from JSON with Newtonsoft.Json. The constructor makes one HttpClient whose base address
 * is App.AzureBackendUrl, and every method sends its request through it. The lookup overloads
 * build the path after api/Unit from a Guid, up to three strings, a string array or two dates plus
 * a string. Add and list methods turn errors into null; single lookups, update and delete do not
 * catch exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using elviZo.Models;
using System.Net.Http;

namespace elviZo.Azures
{
    public class JalmeBex_UnitDataStore : JalmeBex_IDataStore<JalmeBex_T_Unit>
    {
        /// <summary>
        /// Shared by all requests of one store instance; because it carries the base address, each
        /// call passes only a path.
        /// </summary>
        HttpClient client;


        public class ItemList
        {
            public IEnumerable<JalmeBex_T_Unit> rows { get; set; }
        }

        IEnumerable<JalmeBex_T_Unit> items;

        public JalmeBex_UnitDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// The body is JSON in UTF-8 with an application/json content type. Null input, a failed
        /// status, or any exception from sending or parsing gives null.
        /// </summary>
        public async Task<JalmeBex_T_Unit> AddItemAsync(JalmeBex_T_Unit item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/Unit", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    // The body is read only after a success status, so an error response is never
                    // parsed as a unit.
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Unit>(json));
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }

        }


        /// <summary>
        /// Returns false without a request when the item or its Id is null; otherwise the result is
        /// whether the PUT got a 2xx status.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_Unit item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/Unit/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // This path has no leading slash, so it resolves under the base address path rather
            // than from the host root as the other routes do.
            var response = await client.DeleteAsync($"api/Unit/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<JalmeBex_T_Unit> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/Unit/{id}");


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Unit>(json));
        }

        /// <summary>
        /// The string is appended without escaping, so a '/' inside it adds path segments; the
        /// default empty string requests /api/Unit/.
        /// </summary>
        public async Task<JalmeBex_T_Unit> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/Unit/" + sObject);


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Unit>(json));
        }

        public async Task<JalmeBex_T_Unit> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/Unit/" + sObjectA + "/" + sObjectB + "/" + sObjectC);


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Unit>(json));
        }

        public async Task<JalmeBex_T_Unit> GetItemAsync(string[] sObjectArray)
        {
            var json = await client.GetStringAsync("/api/Unit/" + string.Join("/", sObjectArray));


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Unit>(json));
        }

        /// <summary>
        /// A JSON null body or any failure returns null, so callers must check for null before
        /// enumerating.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Unit>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/Unit");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Unit>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the path like GetItemAsync(string) but parses a JSON array, and returns null on
        /// any error.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Unit>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Unit/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Unit>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_Unit>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Unit/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Unit>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the single-unit array overload, a null array is treated as empty and requests
        /// /api/Unit/.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Unit>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // The array items become the path segments of the request.
                var json = await client.GetStringAsync($"/api/Unit/{string.Join("/", sObjectArray ?? new string[0])}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Unit>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The two dates are sent in the order given, with no check that the first is earlier, and
        /// sObject goes last as the third segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Unit>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates use the backend's dd-MM-yyyy HH:mm:ss format, so each date stays one
                // path segment.
                var json = await client.GetStringAsync($"/api/Unit/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Unit>>(json));
            }
            catch
            {
                return null;
            }
        }
    }
}
