/*
 * Serves as the client for the backend's /api/StaffTitle REST resource: it builds request paths,
 * sends them through one HttpClient whose base is App.AzureBackendUrl, and maps the JSON replies
 * to JalmeBex_T_StaffTitle objects with Newtonsoft.Json. Add, update and delete each handle one
 * record, and the read overloads return one record or a sequence depending on which segments are
 * joined after /api/StaffTitle. AddItemAsync and each GetItemsAsync overload catch every exception
 * and return null, while UpdateItemAsync, DeleteItemAsync and the GetItemAsync overloads pass
 * exceptions to the caller. The string-array GetItemAsync is the only GetItemAsync overload here
 * with its own null handling.
 */
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using System.Text;

namespace sApp.Azures
{
    /// <summary>
    /// Quản lý dữ liệu.
    /// </summary>
    public class JalmeBex_StaffTitleDataStore : JalmeBex_IDataStore<JalmeBex_T_StaffTitle>
    {
        /// <summary>
        /// A single client per store, configured once in the constructor; HttpClient refuses a
        /// BaseAddress change after it has started sending requests.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_StaffTitle> items;

        public JalmeBex_StaffTitleDataStore()
        {
            client = new HttpClient();
            // Relative paths beginning with "/" resolve from the host root of this address, while
            // those without it are appended after its path, which the trailing slash keeps intact.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<JalmeBex_T_StaffTitle> AddItemAsync(JalmeBex_T_StaffTitle item)
        {
            try
            {
                if (item == null)
                    return null;
                var serializedItem = JsonConvert.SerializeObject(item);
                // On a success status the reply body is parsed and returned, so the caller gets
                // the server's copy of the record rather than the one passed in.
                var response = await client.PostAsync($"/api/StaffTitle", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    string content = await response.Content.ReadAsStringAsync();
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_StaffTitle>(content); });
                }
                return null;
            }
            catch (Exception)
            {
                // Swallows every failure, including network errors and malformed JSON, so null is
                // the only signal that the add did not complete.
                return null;
            }
        }

        public async Task<bool> UpdateItemAsync(JalmeBex_T_StaffTitle item)
        {
            if (item == null)
                return false;
            var serializedItem = JsonConvert.SerializeObject(item);
            // The record's Id selects the target; an error status returns false without throwing,
            // but a transport failure throws.
            var response = await client.PutAsync($"/api/StaffTitle/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;
            // This path has no leading slash, so it is resolved relative to the base address's
            // path instead of the host root.
            var response = await client.DeleteAsync($"api/StaffTitle/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<JalmeBex_T_StaffTitle> GetItemAsync(Guid id)
        {
            // GetStringAsync throws HttpRequestException on any non-success status, and no catch
            // here turns it into null.
            var json = await client.GetStringAsync($"/api/StaffTitle/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_StaffTitle>(json); });
        }
        public async Task<JalmeBex_T_StaffTitle> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/StaffTitle/" + sObject);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_StaffTitle>(json); });
        }

        public async Task<JalmeBex_T_StaffTitle> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Segments are joined even when empty; sObjectA "t" with the rest left as "" requests
            // "/api/StaffTitle/t//".
            var json = await client.GetStringAsync("/api/StaffTitle/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_StaffTitle>(json); });
        }

        public async Task<JalmeBex_T_StaffTitle> GetItemAsync(string[] sObjectArray)
        {
            // A null array requests "/api/StaffTitle" with no trailing slash; an empty array
            // requests "/api/StaffTitle/", and an array of "a" and "b" requests
            // "/api/StaffTitle/a/b".
            var json = await client.GetStringAsync(sObjectArray == null ? "/api/StaffTitle" : "/api/StaffTitle/" + string.Join("/", sObjectArray));
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_StaffTitle>(json); });
        }

        public async Task<IEnumerable<JalmeBex_T_StaffTitle>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/StaffTitle");
                // Parsing runs on a thread-pool task; a failed request or parse returns null, as
                // does a JSON null reply.
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_StaffTitle>>(json); });
            }
            catch { return null; }
            
        }
        public async Task<IEnumerable<JalmeBex_T_StaffTitle>> GetItemsAsync(string sObject = "") 
        {
            try
            {
                // The default empty sObject sends "/api/StaffTitle/", one slash longer than the
                // parameterless overload's path.
                var json = await client.GetStringAsync("/api/StaffTitle/" + sObject);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_StaffTitle>>(json); });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_StaffTitle>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/StaffTitle/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_StaffTitle>>(json); });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_StaffTitle>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // Unlike the single-record array overload, a null array here becomes an empty one,
                // so the request still goes to "/api/StaffTitle/".
                var json = await client.GetStringAsync("/api/StaffTitle/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_StaffTitle>>(json); });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_StaffTitle>> GetItemsAsync(System.DateTime fromDate, System.DateTime toDate, string sObject = "")
        {
            // The ':' in the format is the current culture's time separator, so the path depends
            // on the device culture; an empty sObject leaves a trailing slash.
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var json = await client.GetStringAsync($"/api/StaffTitle/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_StaffTitle>>(json); });
            }
            catch { return null; }
        }

        /// <summary>
        /// Describes a JSON object whose "rows" field is an array of staff title records.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_StaffTitle> rows { get; set; }
        }
    }
}
