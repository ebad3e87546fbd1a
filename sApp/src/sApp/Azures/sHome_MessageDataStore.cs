/*
 * Reads and writes message records through the backend REST API, sharing one HttpClient per
 * instance and exchanging JSON via Json.NET. POST, PUT and DELETE on /api/Message do the writes.
 * GET builds its path from a Guid, one to three strings, a string array or a date range. Each
 * method builds its own request, so calls need no set order. Failure shows differently by method:
 * AddItemAsync and the list reads return null, UpdateItemAsync and DeleteItemAsync return false,
 * and the single-item reads let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace sApp.Azures
{
    public class sHome_MessageDataStore : sHome_IDataStore<sApp.Models.sHome_T_Message>
    {
        HttpClient client;
        IEnumerable<sApp.Models.sHome_T_Message> items;

        public sHome_MessageDataStore()
        {
            // A trailing slash is added to App.AzureBackendUrl. Request paths below that begin
            // with '/' resolve from the host root, so only the scheme and host of this base take
            // part. A path without a leading '/' is appended under the base's own path instead.
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Posts the item as UTF-8 JSON and returns the object deserialized from the response body,
        /// not the one passed in. The result is null for a null item, for a non-success status, or
        /// for any exception thrown while sending or parsing.
        /// </summary>
        public async Task<Models.sHome_T_Message> AddItemAsync(Models.sHome_T_Message item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/Message", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string result = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_Message>(result));
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Only the status outcome is returned and the response body is not read. Exceptions from
        /// PutAsync are not caught here, so they reach the caller.
        /// </summary>
        public async Task<bool> UpdateItemAsync(Models.sHome_T_Message item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/Message/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // This path has no leading slash, so it resolves relative to the base address's path
            // rather than the host root.
            var response = await client.DeleteAsync($"api/Message/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<Models.sHome_T_Message> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/Message/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_Message>(json));
        }

        public async Task<Models.sHome_T_Message> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/Message/" + sObject);

            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_Message>(json));
        }

        /// <summary>
        /// The segments are joined as given. For example, GetItemAsync("a", "b") can only bind here
        /// and requests /api/Message/a/b/ with a trailing slash. A lone string argument binds to
        /// the one-string overload instead, because that overload needs no default values filled
        /// in.
        /// </summary>
        public async Task<Models.sHome_T_Message> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/Message/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_Message>(json));
        }

        public async Task<Models.sHome_T_Message> GetItemAsync(string[] sObjectArray)
        {
            // The segments are joined with '/', so { "a", "b" } requests /api/Message/a/b. There
            // is no try block, so request or join errors reach the caller.
            var json = await client.GetStringAsync("/api/Message/" + string.Join("/", sObjectArray));

            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_Message>(json));
        }

        public async Task<IEnumerable<Models.sHome_T_Message>> GetItemsAsync()
        {
            try
            {
                // Every exception is caught and turned into null. A body holding the JSON literal
                // null also yields null, so callers cannot tell these cases apart.
                var json = await client.GetStringAsync($"/api/Message");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_Message>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_Message>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Message/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_Message>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_Message>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/Message/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_Message>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_Message>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is treated as empty, which makes the request go to /api/Message/.
                var json = await client.GetStringAsync("/api/Message/" + string.Join("/", sObjectArray ?? new string[0]));

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_Message>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_Message>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Both dates use day-month-year then hours:minutes:seconds. No culture is passed,
                // so ':' is the current culture's time separator, and the space stays inside the
                // path segment.
                var json = await client.GetStringAsync($"/api/Message/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_Message>>(json));
            }
            catch
            {
                return null;
            }
        }

        public class ItemList
        {
            public IEnumerable<sApp.Models.sHome_T_Message> rows { get; set; }
        }
    }
}
