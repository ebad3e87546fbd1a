/*
 * Reads and writes sTime_T_StudentMessage records through the backend's /api/SP_T_StudentMessage
 * routes, using JSON bodies and replies. One HttpClient per instance carries every request; the
 * constructor gives it App.AzureBackendUrl plus "/" as its base. Add hands back the server's
 * deserialized reply and update returns a success flag; both return null or false on any failure.
 * The filtered list turns failures and an empty class id into null. Delete and the remaining reads
 * let exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using sApp.Models;

namespace sApp.Azures
{
    public class sTime_StudentMessageDataStore : sTime_IDataStore<sTime_T_StudentMessage>
    {
        private HttpClient client;
        private IEnumerable<sTime_T_StudentMessage> items;
        public sTime_StudentMessageDataStore()
        {
            this.client = new HttpClient();
            // The "/" suffix only affects the delete path, which has no leading slash and
            // therefore keeps any path in the backend URL. Paths starting with "/api/..." begin
            // from the host root.
            this.client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }
        public async Task<sTime_T_StudentMessage> AddItemAsync(sTime_T_StudentMessage item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }
                var json = JsonConvert.SerializeObject(item);

                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var respon = await client.PostAsync("/api/SP_T_StudentMessage", content);
                if (respon.IsSuccessStatusCode)
                {
                    // On success the object is rebuilt from the reply body on a thread-pool
                    // thread. It therefore reflects what the server returned rather than the item
                    // that was sent.
                    var task = respon.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<sTime_T_StudentMessage>(task);
                    });
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public class ItemList
        {
            public IEnumerable<sTime_T_StudentMessage> rows { get; set; }
        }
        public async Task<Boolean> UpdateItemAsync(sTime_T_StudentMessage item)
        {
            try
            {
                // Only a null item is refused; the Id goes into the PUT path unchecked, even when
                // it is the empty Guid.
                if (item == null)
                {
                    return false;
                }
                var json = JsonConvert.SerializeObject(item);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var respon = await client.PutAsync($"/api/SP_T_StudentMessage/{item.Id}", content);
                return respon.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }
            // Network failures throw here, and only the status code decides between true and
            // false.
            var respon = await client.DeleteAsync($"api/SP_T_StudentMessage/{id}");
            return respon.IsSuccessStatusCode;
        }
        public async Task<sTime_T_StudentMessage> GetItemAsync(Guid id)
        {
            // GetStringAsync raises HttpRequestException on a non-success status, and this method
            // does not catch it.
            var task = await client.GetStringAsync($"/api/SP_T_StudentMessage/{id}");


            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_StudentMessage>(json);
            });
        }
        public async Task<sTime_T_StudentMessage> GetItemAsync(String s)
        {
            // s fills three path segments, so s = "abc" requests
            // /api/SP_T_StudentMessage/abc/abc/abc.
            var task = await client.GetStringAsync($"/api/SP_T_StudentMessage/" + s + "/" + s + "/" + s);

            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_StudentMessage>(json);
            });
        }
        public async Task<IEnumerable<sTime_T_StudentMessage>> GetItemsAsync()
        {
            var task = await client.GetStringAsync($"/api/SP_T_StudentMessage");


            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<sTime_T_StudentMessage>>(json);
            });
        }

        public async Task<IEnumerable<sTime_T_StudentMessage>> GetItemsAsync(Guid idClass, string filter)
        {
            try
            {
                // An empty Guid returns null before any request is sent. A thrown
                // HttpRequestException or JSON error is also turned into null.
                if (idClass != default(Guid))
                {
                    // filter goes into the path as given, so filter "x" yields
                    // /api/SP_T_StudentMessage/{idClass}/x and a null filter yields a trailing
                    // "/".
                    var task = await client.GetStringAsync($"/api/SP_T_StudentMessage/{idClass}/{filter}");
                    var json = task;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<IEnumerable<sTime_T_StudentMessage>>(json);
                    });
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
