/*
 * Sends create, read, update and delete requests for table-area records to the backend's
 * api/TableArea route, and turns the JSON replies into JalmeBex_T_TableArea objects. Every method
 * uses the one HttpClient built in the constructor, whose base address comes from
 * App.AzureBackendUrl, so that value must be set before an instance is created. Bodies are written
 * and read with Json.NET. The read overloads add their arguments as extra path segments after the
 * route. List reads catch every failure and return null; single-item reads let status and
 * connection errors reach the caller.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using elviZo.Models;

namespace elviZo.Azures
{
    public class JalmeBex_TableAreaDataStore : JalmeBex_IDataStore<JalmeBex_T_TableArea>
    {
        private HttpClient client;
        private IEnumerable<JalmeBex_T_TableArea> items;

        /// <summary>
        /// Each instance creates its own HttpClient, and a slash is appended to the backend URL to
        /// form the base address.
        /// </summary>
        public JalmeBex_TableAreaDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        /// <summary>
        /// Posts the item as JSON and returns the server's reply parsed into a new object, so any
        /// fields the server fills in come back on the result. A null item, a non-success status,
        /// or any exception, including a reply that cannot be parsed, all return null instead of
        /// throwing.
        /// </summary>
        public async Task<JalmeBex_T_TableArea> AddItemAsync(JalmeBex_T_TableArea item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/TableArea", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string data = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TableArea>(data));
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// PUTs the whole item as JSON to api/TableArea/{Id} and reports only whether the status
        /// was a success. A null item or a null Id returns false without sending anything, but a
        /// connection failure is not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_TableArea item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/TableArea/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Returns true only when the delete gets a success status; exceptions from the request
        /// reach the caller.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/TableArea/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// These single-item reads have no catch, unlike the list reads, so the exception
        /// GetStringAsync raises for a non-success status or a failed connection reaches the
        /// caller.
        /// </summary>
        public async Task<JalmeBex_T_TableArea> GetItemAsync(Guid id)
        {
            // RETURN GET
            string json = await client.GetStringAsync($"/api/TableArea/{id}");
            // The Json.NET parse runs on a thread-pool thread through Task.Run, and awaiting it
            // yields the parsed record.
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TableArea>(json));
        }
        /// <summary>
        /// A call with a single string argument binds here rather than to the three-string
        /// overload, because C# prefers the candidate that needs no default values filled in.
        /// </summary>
        public async Task<JalmeBex_T_TableArea> GetItemAsync(string sObject = "")
        {
            // RETURN GET
            string json = await client.GetStringAsync($"/api/TableArea/{sObject}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TableArea>(json));
        }
        /// <summary>
        /// Empty parts keep their slashes, so the arguments "x", "", "" request /api/TableArea/x//.
        /// </summary>
        public async Task<JalmeBex_T_TableArea> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // RETURN GET
            string json = await client.GetStringAsync($"/api/TableArea/{sObjectA}/{sObjectB}/{sObjectC}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TableArea>(json));
        }
        /// <summary>
        /// The array items are the path segments after the controller.
        /// </summary>
        public async Task<JalmeBex_T_TableArea> GetItemAsync(string[] sObjectArray)
        {
            // RETURN GET
            string json = await client.GetStringAsync($"/api/TableArea/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TableArea>(json));
        }
        /// <summary>
        /// Holds records under a property named rows, the shape of a JSON object that carries a
        /// rows array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_TableArea> rows { get; set; }
        }
        /// <summary>
        /// A call with no arguments binds to this overload. Network, status and parse failures are
        /// all caught and turned into null, so callers must check for null and not only for an
        /// empty sequence.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_TableArea>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync($"/api/TableArea");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TableArea>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_TableArea>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string json = await client.GetStringAsync($"/api/TableArea/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TableArea>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_TableArea>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string json = await client.GetStringAsync($"/api/TableArea/{sObjectA}/{sObjectB}/{sObjectC}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TableArea>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_TableArea>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is treated as having no segments, which requests /api/TableArea/
                // with a trailing slash.
                string json = await client.GetStringAsync($"/api/TableArea/{string.Join("/", sObjectArray ?? new string[0])}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TableArea>>(json));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The range bounds and the optional filter become three path segments, and an empty
        /// sObject leaves the path ending in a slash. When the string becomes a Uri, the space
        /// between the date and the time is percent-encoded.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_TableArea>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates are formatted as dd-MM-yyyy HH:mm:ss, the backend's format, so each
                // date stays a single path segment.
                string json = await client.GetStringAsync($"/api/TableArea/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TableArea>>(json));
            }
            catch
            {
                return null;
            }
        }
    }
}
