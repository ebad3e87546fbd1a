/*
 * Reads and writes staff records through the backend's /api/Staff REST resource, building each
 * request path, sending it through a single HttpClient based on App.AzureBackendUrl, and parsing
 * the JSON reply into JalmeBex_T_Staff objects with Newtonsoft.Json. Writes post a new record, put
 * one by its Id or delete one by Guid; reads fetch one record or a sequence, with overloads that
 * only change how the path segments after /api/Staff are joined. Failures are handled in two ways:
 * AddItemAsync and all GetItemsAsync overloads turn any exception into null, while
 * UpdateItemAsync, DeleteItemAsync and the GetItemAsync overloads let exceptions propagate.
 */
using Newtonsoft.Json;
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text;

namespace sApp.Azures
{
    /// <summary>
    /// Quản lý dữ liệu.
    /// </summary>
    public class JalmeBex_StaffDataStore : JalmeBex_IDataStore<JalmeBex_T_Staff>
    {
        /// <summary>
        /// Created once in the constructor and reused for every request of this store; its
        /// BaseAddress cannot be changed once a request has been sent.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_Staff> items;

        public JalmeBex_StaffDataStore()
        {
            client = new HttpClient();
            // The trailing slash decides how relative paths combine: "/api/..." resolves from the
            // host root, while "api/..." is appended after any path in the base address.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<JalmeBex_T_Staff> AddItemAsync(JalmeBex_T_Staff item)
        {
            try
            {
                if (item == null)
                    return null;
                var serializedItem = JsonConvert.SerializeObject(item);
                // The JSON body is sent as UTF-8 with an application/json content type; the
                // server's reply body becomes the returned record.
                var response = await client.PostAsync($"/api/Staff", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    string content = await response.Content.ReadAsStringAsync();
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_Staff>(content); });
                }
                return null;
            }
            catch (Exception)
            {
                // Callers get null for a null item, a non-success status, a network error or an
                // unparsable reply, with no way to tell these apart.
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(JalmeBex_T_Staff item)
        {
            if (item == null)
                return false;
            var serializedItem = JsonConvert.SerializeObject(item);
            // PutAsync returns normally on error statuses, so the result is just
            // IsSuccessStatusCode; only transport failures throw from here.
            var response = await client.PutAsync($"/api/Staff/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;
            // Without a leading slash this path is appended to the base address's own path instead
            // of starting at the host root.
            var response = await client.DeleteAsync($"api/Staff/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<JalmeBex_T_Staff> GetItemAsync(Guid id)
        {
            // Not wrapped in try/catch: a non-success status makes GetStringAsync throw
            // HttpRequestException, and bad JSON makes the parse throw, both reaching the caller.
            var json = await client.GetStringAsync($"/api/Staff/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_Staff>(json); });
        }
        public async Task<JalmeBex_T_Staff> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/Staff/" + sObject);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_Staff>(json); });
        }

        public async Task<JalmeBex_T_Staff> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Each part becomes one segment even when empty; sObjectA "a", sObjectB "b" and
            // sObjectC "" give "/api/Staff/a/b/".
            var json = await client.GetStringAsync("/api/Staff/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_Staff>(json); });
        }

        public async Task<JalmeBex_T_Staff> GetItemAsync(string[] sObjectArray)
        {
            // A null array makes string.Join throw ArgumentNullException before any request is
            // sent; an array of "a" and "b" gives "/api/Staff/a/b".
            var json = await client.GetStringAsync("/api/Staff/" + string.Join("/", sObjectArray));
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_Staff>(json); });
        }

        public async Task<IEnumerable<JalmeBex_T_Staff>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/Staff");
                // The JSON reply is parsed on a thread-pool task; any exception from the request
                // or the parse becomes a null result.
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Staff>>(json); });
            }
            catch { return null; }
            
        }
        public async Task<IEnumerable<JalmeBex_T_Staff>> GetItemsAsync(string sObject = "") 
        {
            try
            {
                // With the default empty sObject the path is "/api/Staff/", which differs from the
                // parameterless overload's "/api/Staff" only by the trailing slash.
                var json = await client.GetStringAsync("/api/Staff/" + sObject);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Staff>>(json); });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_Staff>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Staff/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Staff>>(json); });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_Staff>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is treated as empty, giving "/api/Staff/" rather than an exception.
                var json = await client.GetStringAsync("/api/Staff/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Staff>>(json); });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_Staff>> GetItemsAsync(System.DateTime fromDate, System.DateTime toDate, string sObject = "")
        {
            // The ':' in the date format stands for the current culture's time separator, so the
            // text sent can vary by device culture.
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/Staff/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Staff>>(json); });
            }
            catch { return null; }
        }

        /// <summary>
        /// Models a JSON object whose "rows" property holds an array of staff records.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_Staff> rows { get; set; }
        }
    }
}
