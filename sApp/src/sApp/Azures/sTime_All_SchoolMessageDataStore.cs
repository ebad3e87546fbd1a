/*
 * Reads and writes school messages as JSON through the REST backend under /api/SP_T_SchoolMessage.
 * One HttpClient, built in the constructor with the backend base address, carries every request,
 * and response bodies are parsed with Json.NET on a thread-pool task. Only AddItemAsync catches
 * exceptions, returning null for them. Update and delete return the success status, and the reads
 * let request and parse errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using sApp.Models;
using System.Net.Http;
using XLabs.Ioc;

namespace sApp.Azures
{
    public class sTime_All_SchoolMessageDataStore : sTime_IDataStore<sTime_T_SchoolMessage>
    {
        /// <summary>
        /// One client per store instance, holding the base address every path below resolves
        /// against.
        /// </summary>
        HttpClient client;
        IEnumerable<sTime_T_SchoolMessage> items;

        public sTime_All_SchoolMessageDataStore()
        {
            client = new HttpClient();

            // The trailing "/" lets relative paths without a leading slash, as in update and
            // delete, extend the base path rather than replace its last segment.
            client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }

        public class ItemList
        {
            public IEnumerable<sTime_T_SchoolMessage> rows { get; set; }
            public ItemList() { }
        }

        /// <summary>
        /// Posts the message as JSON and returns the parsed response body. A null message, a
        /// non-success status or any exception returns null.
        /// </summary>
        public async Task<sTime_T_SchoolMessage> AddItemAsync(sTime_T_SchoolMessage item)
        {
            try
            {

                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync("/api/SP_T_SchoolMessage", content);

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    var result = await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<sTime_T_SchoolMessage>(json);
                    });
                    return result;
                }

                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }


        public async Task<bool> UpdateItemAsync(sTime_T_SchoolMessage item)
        {

            // The message Id is numeric here, and 0 is rejected with false before any request is
            // made.
            if (item == null || item.Id == 0)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            // The Uri is relative and has no leading slash, so it is appended to the base address
            // path. The reads below start with "/" and resolve from the host root instead.
            HttpResponseMessage response = await client.PutAsync(new Uri(string.Format("api/SP_T_SchoolMessage/{0}", item.Id), UriKind.Relative), content);
            if (response.IsSuccessStatusCode)
                return true;

            return false;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // Also resolved under the base path, like the update path above.
            var response = await client.DeleteAsync(string.Format("api/SP_T_SchoolMessage/{0}", id));
            if (response.IsSuccessStatusCode)
                return true;

            return false;
        }

        public async Task<sTime_T_SchoolMessage> GetItemAsync(Guid id)
        {
            // A non-success status throws from GetStringAsync, and the exception reaches the
            // caller.
            string json = await client.GetStringAsync(string.Format("/api/SP_T_SchoolMessage/{0}", id));

            var result = await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_SchoolMessage>(json);
            });
            return result;
        }

        public async Task<sTime_T_SchoolMessage> GetItemAsync(string s)
        {
            // s is appended unescaped, so characters such as "/" or "?" change the request path or
            // add a query.
            string json = await client.GetStringAsync("/api/SP_T_SchoolMessage/" + s);

            var result = await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_SchoolMessage>(json);
            });
            return result;
        }



        /// <summary>
        /// Unlike the other stores' list reads, this one has no catch, so a failed request or parse
        /// throws to the caller instead of yielding null.
        /// </summary>
        public async Task<IEnumerable<sTime_T_SchoolMessage>> GetItemsAsync()
        {
            string json = await client.GetStringAsync("/api/SP_T_SchoolMessage");
            var result = await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<sTime_T_SchoolMessage>>(json);
            });
            return result;
        }
        public Task<IEnumerable<sTime_T_SchoolMessage>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
