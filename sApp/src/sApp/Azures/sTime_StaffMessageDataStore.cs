/*
 * Client for sTime_T_StaffMessage records on the backend's /api/SP_T_StaffMessage routes. Writes
 * send the record as UTF-8 JSON, and reads fetch JSON strings and deserialize them on a
 * thread-pool thread. Each instance owns one HttpClient whose base address comes from
 * App.AzureBackendUrl when the store is constructed. Add, update and the filtered list return null
 * or false on any exception, while delete and the other reads let exceptions through. The filtered
 * list also returns null without sending a request when no class id is given.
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
    public class sTime_StaffMessageDataStore : sTime_IDataStore<sTime_T_StaffMessage>
    {
        private HttpClient client;
        private IEnumerable<sTime_T_StaffMessage> items;
        public sTime_StaffMessageDataStore()
        {
            this.client = new HttpClient();
            // The trailing "/" lets the relative delete path keep any path in the backend URL. The
            // other paths begin with "/" and so start at the host root.
            this.client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }
        public async Task<sTime_T_StaffMessage> AddItemAsync(sTime_T_StaffMessage item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }
                var json = JsonConvert.SerializeObject(item);

                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var respon = await client.PostAsync("/api/SP_T_StaffMessage", content);
                if (respon.IsSuccessStatusCode)
                {
                    // The result is rebuilt from the reply body, not from the item passed in.
                    var task = respon.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<sTime_T_StaffMessage>(task);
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
            public IEnumerable<sTime_T_StaffMessage> rows { get; set; }
        }
        public async Task<Boolean> UpdateItemAsync(sTime_T_StaffMessage item)
        {
            try
            {
                // An item whose Id is the empty Guid is not refused, and that Id is sent as-is in
                // the PUT path.
                if (item == null)
                {
                    return false;
                }
                var json = JsonConvert.SerializeObject(item);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var respon = await client.PutAsync($"/api/SP_T_StaffMessage/{item.Id}", content);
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
            var respon = await client.DeleteAsync($"api/SP_T_StaffMessage/{id}");
            return respon.IsSuccessStatusCode;
        }
        public async Task<sTime_T_StaffMessage> GetItemAsync(Guid id)
        {
            // A non-success status throws HttpRequestException out of this method.
            var task = await client.GetStringAsync($"/api/SP_T_StaffMessage/{id}");


            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_StaffMessage>(json);
            });
        }
        public async Task<sTime_T_StaffMessage> GetItemAsync(String s)
        {
            // The same s fills three path segments, so s = "abc" requests
            // /api/SP_T_StaffMessage/abc/abc/abc.
            var task = await client.GetStringAsync($"/api/SP_T_StaffMessage/" + s + "/" + s + "/" + s);

            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_StaffMessage>(json);
            });
        }
        public async Task<IEnumerable<sTime_T_StaffMessage>> GetItemsAsync()
        {
            var task = await client.GetStringAsync($"/api/SP_T_StaffMessage");


            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<sTime_T_StaffMessage>>(json);
            });
        }

        public async Task<IEnumerable<sTime_T_StaffMessage>> GetItemsAsync(Guid idClass, string filter)
        {
            try
            {
                // The empty Guid short-circuits to null, so callers cannot tell "no id" apart from
                // a failed request.
                if (idClass != default(Guid))
                {
                    // filter is inserted unescaped as the last segment. A null filter leaves the
                    // path ending in "/", and filter "x" gives /api/SP_T_StaffMessage/{idClass}/x.
                    var task = await client.GetStringAsync($"/api/SP_T_StaffMessage/{idClass}/{filter}");
                    var json = task;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<IEnumerable<sTime_T_StaffMessage>>(json);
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
