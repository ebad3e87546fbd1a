/*
 * Sends create, read, update and delete requests for tag records to the backend's api/Tag route,
 * and parses the JSON replies into JalmeBex_T_Tag objects. One HttpClient, created in the
 * constructor from App.AzureBackendUrl, carries every request, so that URL must be set before
 * construction. Json.NET handles both directions. Arguments to the read overloads become path
 * segments after the route, and the one-string single-item read also appends All. List reads and
 * that All read return null on failure; the other single-item reads throw.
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
    public class JalmeBex_TagDataStore : JalmeBex_IDataStore<JalmeBex_T_Tag>
    {
        private HttpClient client;
        private IEnumerable<JalmeBex_T_Tag> items;

        /// <summary>
        /// The store builds its own HttpClient once, using the backend URL with a slash appended as
        /// the base address.
        /// </summary>
        public JalmeBex_TagDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        /// <summary>
        /// Returns the tag as the server sends it back after the POST, parsed from the reply body.
        /// A null input, a failed status or any exception, including a parse error, returns null.
        /// </summary>
        public async Task<JalmeBex_T_Tag> AddItemAsync(JalmeBex_T_Tag item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/Tag", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string data = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Tag>(data));
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Serializes the whole tag into the body of a PUT to api/Tag/{Id}. A null tag or Id
        /// returns false with no request; otherwise the result is whether the status was a success,
        /// and connection exceptions still propagate.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_Tag item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/Tag/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Gives true only for a success status; request exceptions are left to the caller.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/Tag/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Without a catch, the exception GetStringAsync throws for a bad status or a lost
        /// connection reaches the caller.
        /// </summary>
        public async Task<JalmeBex_T_Tag> GetItemAsync(Guid id)
        {
            // RETURN GET
            string json = await client.GetStringAsync($"/api/Tag/{id}");
            // Parsing runs inside Task.Run on a thread-pool thread, and the awaited value is the
            // parsed tag.
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Tag>(json));
        }
        /// <summary>
        /// Unlike the other single-item reads, this one adds an All segment after the tag, so "x"
        /// requests /api/Tag/x/All, and it returns null on any failure. One string argument binds
        /// here rather than to the three-string overload.
        /// </summary>
        public async Task<JalmeBex_T_Tag> GetItemAsync(string tag = "")
        {
            try
            {
                // RETURN GET
                string json = await client.GetStringAsync($"/api/Tag/{tag}/All");
                return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Tag>(json));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Empty parts keep their separators, so "a", "", "" requests /api/Tag/a//.
        /// </summary>
        public async Task<JalmeBex_T_Tag> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // RETURN GET
            string json = await client.GetStringAsync($"/api/Tag/{sObjectA}/{sObjectB}/{sObjectC}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Tag>(json));
        }
        /// <summary>
        /// The array items are the path segments after the controller.
        /// </summary>
        public async Task<JalmeBex_T_Tag> GetItemAsync(string[] sObjectArray)
        {
            // RETURN GET
            string json = await client.GetStringAsync($"/api/Tag/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_Tag>(json));
        }
        /// <summary>
        /// Matches a JSON object that holds the tags in a rows array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_Tag> rows { get; set; }
        }
        /// <summary>
        /// A call with no arguments resolves here. Any failure is caught and gives null, so null,
        /// not an empty list, signals an error.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Tag>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Tag");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Tag>>(json));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Unlike the one-string single read, no All segment is added here; the request is
        /// /api/Tag/{sObject}.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Tag>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Tag/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Tag>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_Tag>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Tag/{sObjectA}/{sObjectB}/{sObjectC}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Tag>>(json));
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_Tag>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array joins as nothing, so the request goes to /api/Tag/.
                string json = await client.GetStringAsync($"/api/Tag/{string.Join("/", sObjectArray ?? new string[0])}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Tag>>(json));
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The two dates and the filter become three segments, and an empty filter leaves a
        /// trailing slash. The space in each date string is percent-encoded when it becomes a Uri.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Tag>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates go into the path in the backend's dd-MM-yyyy HH:mm:ss format, so each
                // date stays one path segment.
                string json = await client.GetStringAsync($"/api/Tag/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Tag>>(json));
            }
            catch
            {
                return null;
            }
        }
    }
}
