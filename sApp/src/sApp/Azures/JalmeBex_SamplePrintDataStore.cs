/*
 * Sends sample-print records to the backend at App.AzureBackendUrl through one shared HttpClient,
 * mapping create, update, delete and reads onto the /api/SamplePrint route. Items go out as UTF-8
 * JSON serialized by Newtonsoft.Json. Replies are parsed on a thread-pool task into one record or
 * a sequence. Extra string or array arguments are appended as path segments for the server to
 * interpret. The create method and every list read return null on any failure, while the
 * single-record reads throw and update or delete report the status code's success.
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
    public class JalmeBex_SamplePrintDataStore : JalmeBex_IDataStore<JalmeBex_T_SamplePrint>
    {
        /// <summary>
        /// One client per store instance, built in the constructor and used by every request below.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_SamplePrint> items;
        public JalmeBex_SamplePrintDataStore()
        {        
            client = new HttpClient();
            // Throws in new Uri if the backend URL is not absolute. Paths starting with '/'
            // replace any path in this base address. The unslashed delete path is appended to it,
            // which works only because of the trailing slash added here.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Yields the deserialized reply, or null when the item is null, the status is not a
        /// success, or sending or parsing throws.
        /// </summary>
        public async Task<JalmeBex_T_SamplePrint> AddItemAsync(JalmeBex_T_SamplePrint item)
        {
            try
            {
                if (item == null)
                    return null;

                string serializedItem = JsonConvert.SerializeObject(item);

                StringContent content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");              
                var response = await client.PostAsync($"/api/SamplePrint", content);
              
                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    // A reply body of JSON null gives a null result even after a successful
                    // status.
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_SamplePrint>(json); });
                }
                else
                    return null;

            }
            catch (System.Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns false for a null item without contacting the server; otherwise the bool mirrors
        /// IsSuccessStatusCode of the PUT, and network exceptions propagate.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_SamplePrint item)
        {
            if (item == null)
                return false;

            if (item.Id == null)
                return false;

            string serializedItem = JsonConvert.SerializeObject(item);
            StringContent content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/SamplePrint/{item.Id}", content);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (id ==null)
                return false;

            var response = await client.DeleteAsync($"api/SamplePrint/{id}");
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// With no try block, an error status makes GetStringAsync throw HttpRequestException to
        /// the caller, unlike the GetItemsAsync overloads.
        /// </summary>
        public async Task<JalmeBex_T_SamplePrint> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/SamplePrint/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_SamplePrint>(json); });
        }

        public async Task<JalmeBex_T_SamplePrint> GetItemAsync(string sObject = "")
        {
            string sApi = $"/api/SamplePrint/{sObject}";
            var json = await client.GetStringAsync(sApi);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_SamplePrint>(json); });
        }

        /// <summary>
        /// Three segments are always written, so ("x", "", "") produces /api/SamplePrint/x// with
        /// empty trailing segments.
        /// </summary>
        public async Task<JalmeBex_T_SamplePrint> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            string sApi = $"/api/SamplePrint/{sObjectA}/{sObjectB}/{sObjectC}";
            var json = await client.GetStringAsync(sApi);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_SamplePrint>(json); });
        }

        /// <summary>
        /// {"p","q"} joins to /api/SamplePrint/p/q. A null array throws inside string.Join and is
        /// not caught here.
        /// </summary>
        public async Task<JalmeBex_T_SamplePrint> GetItemAsync(string[] sObjectArray)
        {
            string sApi = $"/api/SamplePrint/{string.Join("/", sObjectArray)}";
            var json = await client.GetStringAsync(sApi);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_SamplePrint>(json); });
        }

        /// <summary>
        /// Chosen for a call with no arguments, since C# ranks a method needing no default values
        /// above those with optional parameters. Any exception, including an error status, becomes
        /// null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_SamplePrint>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/SamplePrint");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_SamplePrint>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_SamplePrint>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string sApi = $"/api/SamplePrint/{sObject}";
                var json = await client.GetStringAsync(sApi);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_SamplePrint>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the same path as the three-argument GetItemAsync but swallows failures and
        /// returns null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_SamplePrint>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string sApi = $"/api/SamplePrint/{sObjectA}/{sObjectB}/{sObjectC}";
                var json = await client.GetStringAsync(sApi);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_SamplePrint>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_SamplePrint>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array turns into an empty one, so the request goes to /api/SamplePrint/
                // ending in a slash.
                string sApi = $"/api/SamplePrint/{string.Join("/", sObjectArray ?? new string[0])}";
                var json = await client.GetStringAsync(sApi);
                
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_SamplePrint>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Without sObject the path ends with a slash after the second date. ':' in a custom
        /// DateTime format is the culture's time separator, and the space is escaped when the
        /// request URI is formed.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_SamplePrint>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                string sApi = $"/api/SamplePrint/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}";
                var json = await client.GetStringAsync(sApi);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_SamplePrint>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Shape for a JSON object carrying its records in rows; the methods in this class parse
        /// plain arrays.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_SamplePrint> rows { get; set; }
        }

    }
}
