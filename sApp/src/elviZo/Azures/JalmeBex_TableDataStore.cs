/*
 * Sends create, read, update and delete requests for table records to the backend's api/Table
 * route, and maps the JSON replies to JalmeBex_T_Table objects. All requests go through the single
 * HttpClient set up in the constructor, whose base address is App.AzureBackendUrl, so that value
 * must exist before the store is constructed. Json.NET serializes the outgoing items and parses
 * the replies. The read overloads build the URL by adding their arguments after the route as path
 * segments. List reads turn any failure into null, while single-item reads throw on errors.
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
    public class JalmeBex_TableDataStore : JalmeBex_IDataStore<JalmeBex_T_Table>
    {
        private HttpClient client;
        private IEnumerable<JalmeBex_T_Table> items;

        /// <summary>
        /// The HttpClient is created once for each store, with a slash appended to the configured
        /// backend URL.
        /// </summary>
        public JalmeBex_TableDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        /// <summary>
        /// The returned object is the server's parsed reply, not the item that was passed in. The
        /// method returns null when the item is null, when the status is not a success, or when
        /// anything throws, including parsing.
        /// </summary>
        public async Task<JalmeBex_T_Table> AddItemAsync(JalmeBex_T_Table item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/Table", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string data = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Table>(data));
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The Id goes into the path and the full item goes into the body as JSON. The method
        /// returns false without a request when the item or its Id is null, and otherwise returns
        /// whether the status was a success.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_Table item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/Table/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// The result is whether the status was a success; exceptions from the delete call are not
        /// caught.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/Table/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// There is no catch here, so a non-success status or a connection failure reaches the
        /// caller as the exception raised by GetStringAsync.
        /// </summary>
        public async Task<JalmeBex_T_Table> GetItemAsync(Guid id)
        {
            // RETURN GET
            string json = await client.GetStringAsync($"/api/Table/{id}");
            // Task.Run moves the Json.NET parse onto a thread-pool thread before the result is
            // awaited.
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Table>(json));
        }
        /// <summary>
        /// One string argument resolves to this overload and not the three-string one, because C#
        /// ranks higher the candidate that fills in no defaults.
        /// </summary>
        public async Task<JalmeBex_T_Table> GetItemAsync(string sObject = "")
        {
            // RETURN GET
            string json = await client.GetStringAsync($"/api/Table/{sObject}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Table>(json));
        }
        /// <summary>
        /// Missing parts still add their slashes: "a", "b", "" gives /api/Table/a/b/.
        /// </summary>
        public async Task<JalmeBex_T_Table> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // RETURN GET
            string json = await client.GetStringAsync($"/api/Table/{sObjectA}/{sObjectB}/{sObjectC}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Table>(json));
        }
        /// <summary>
        /// The array items are the path segments after the controller.
        /// </summary>
        public async Task<JalmeBex_T_Table> GetItemAsync(string[] sObjectArray)
        {
            // RETURN GET
            string json = await client.GetStringAsync($"/api/Table/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Table>(json));
        }
        /// <summary>
        /// Binds a JSON object whose records sit in a rows array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_Table> rows { get; set; }
        }
        /// <summary>
        /// This is the overload chosen when there are no arguments. Every failure, whether network,
        /// status or parse, returns null, which callers must tell apart from an empty list.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Table>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Table");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Table>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_Table>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Table/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Table>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_Table>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Table/{sObjectA}/{sObjectB}/{sObjectC}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Table>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_Table>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // When the array is null, no segments are joined, and the request goes to
                // /api/Table/.
                string json = await client.GetStringAsync($"/api/Table/{string.Join("/", sObjectArray ?? new string[0])}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Table>>(json));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The two bounds and the filter fill three segments, and an empty filter leaves a trailing
        /// slash. The space inside each formatted date is percent-encoded when the string is turned
        /// into a Uri.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Table>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The DateTime values are turned into text as dd-MM-yyyy HH:mm:ss, the backend's
                // format, so each date stays one path segment.
                string json = await client.GetStringAsync($"/api/Table/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Table>>(json));
            }
            catch
            {
                return null;
            }
        }
    }
}
