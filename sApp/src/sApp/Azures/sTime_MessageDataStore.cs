/*
 * Client-side store for message records kept by a remote HTTP backend. The constructor fixes one
 * HttpClient to App.AzureBackendUrl, and every method sends a request under a path relative to it,
 * serializing and deserializing JSON with Newtonsoft. Add, update and delete report a non-success
 * status as null or false. The reads use GetStringAsync, which throws on a non-success status, so
 * their errors reach the caller.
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
    public class sTime_MessageDataStore : sTime_IDataStore<sTime_T_Message>
    {
        HttpClient client;
        IEnumerable<sTime_T_Message> items;

        public sTime_MessageDataStore()
        {
            client = new HttpClient();

            // The trailing slash lets relative paths such as "api/Message/5" append to any path in
            // the backend URL instead of replacing its last segment.
            client.BaseAddress = new Uri(App.AzureBackendUrl + "/");

        }

        /// <summary>
        /// Its rows property matches the key name that PostListAsync writes into the response text.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<sTime_T_Message> rows { get; set; }
            public ItemList() { }
        }

        /// <summary>
        /// Any exception, including a network failure or bad JSON, is caught and turned into a null
        /// result, the same as a null item or a failed status.
        /// </summary>
        public async Task<sTime_T_Message> AddItemAsync(sTime_T_Message item)
        {


            try
            {

                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                // The leading slash makes this path resolve from the host root, so any path
                // segment in the backend URL is dropped for this request.
                HttpResponseMessage response = await client.PostAsync("/api/Message", content);

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    // Deserialization runs on the thread pool rather than on the calling context.
                    var result = await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<sTime_T_Message>(json);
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


        public async Task<bool> UpdateItemAsync(sTime_T_Message item)
        {

            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            // Builds the item-specific relative path, which resolves against BaseAddress like the
            // other relative paths.
            HttpResponseMessage response = await client.PutAsync(new Uri(string.Format("api/Message/{0}", item.Id), UriKind.Relative), content);
            if (response.IsSuccessStatusCode)
                return true;

            return false;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync(string.Format("api/Message/{0}", id));
            if (response.IsSuccessStatusCode)
                return true;

            return false;
        }

        public async Task<sTime_T_Message> GetItemAsync(Guid id)
        {
            string content = await client.GetStringAsync(string.Format("api/Message/{0}", id));
            string json = content;

            var result = await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_Message>(json);
            });
            return result;

        }

        /// <summary>
        /// The argument is appended as raw text, so slashes or query characters in it change the
        /// request path.
        /// </summary>
        public async Task<sTime_T_Message> GetItemAsync(string s)
        {

            string content = await client.GetStringAsync("api/Message/" + s);
            string json = content;

            var result = await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_Message>(json);
            });

            return result;

        }



        public async Task<IEnumerable<sTime_T_Message>> GetItemsAsync()
        {


            string content = await client.GetStringAsync("api/Message");

            string json = content;

            var result = await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<sTime_T_Message>>(json);
            });
            return result;

        }



        /// <summary>
        /// With s left empty this requests "api/Message/". A call with no arguments binds to the
        /// parameterless overload above, not to this one.
        /// </summary>
        public async Task<IEnumerable<sTime_T_Message>> GetItemsAsync(string s = "")
        {

            string content = await client.GetStringAsync("api/Message/" + s);

            string json = content;

            var result = await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<sTime_T_Message>>(json);
            });

            return result;

        }

        /// <summary>
        /// Rewrites the response into plain JSON before parsing. For example,
        /// {"MakeUserResult":"[{\"a\":1}]"} first loses the quotes around the array, then its
        /// backslashes, and finally the key is renamed, giving {"rows":[{"a":1}]}.
        /// </summary>
        public async Task<Result> PostListAsync(string s = "")
        {
            string content = await client.GetStringAsync("MakeUser?s=" + s);
            string json = content;

            json = json.Replace(@"""[", "[");
            json = json.Replace(@"]""", "]");
            // This removes every backslash, including escapes inside string values.
            json = json.Replace("\\", "");
            json = json.Replace("MakeUserResult", "rows");


            var result = await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<Result>(json);
            });


            return result;

        }
        public Task<IEnumerable<sTime_T_Message>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
