/*
 * Reads and writes sTime_T_Staff records against the backend's /api/SP_T_Staff routes. Records are
 * serialized with Newtonsoft.Json on the way out and replies are deserialized on the way in. A
 * single HttpClient, based on App.AzureBackendUrl as read at construction, is shared by all calls
 * on an instance. Add and update hide every failure behind a null or false result, while delete
 * and the reads throw instead.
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
    public class sTime_Org_StaffDataStore : sTime_IDataStore<sTime_T_Staff>
    {
        private HttpClient client;
        private IEnumerable<sTime_T_Staff> items;
        public sTime_Org_StaffDataStore()
        {
            this.client = new HttpClient();
            // Because the base ends in "/", the delete path "api/SP_T_Staff/{id}" keeps any path
            // in the backend URL. The leading-slash paths used by the other calls start from the
            // host root.
            this.client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }
        public async Task<sTime_T_Staff> AddItemAsync(sTime_T_Staff item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }
                var json = JsonConvert.SerializeObject(item);

                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var respon = await client.PostAsync("/api/SP_T_Staff", content);
                // A non-success status returns null without reading the body.
                if (respon.IsSuccessStatusCode)
                {
                    var task = respon.Content.ReadAsStringAsync().Result;
                    // Deserialization is handed to a thread-pool thread, and a reply body of
                    // "null" gives a null result.
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<sTime_T_Staff>(task);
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
            public IEnumerable<sTime_T_Staff> rows { get; set; }
        }
        public async Task<Boolean> UpdateItemAsync(sTime_T_Staff item)
        {
            try
            {
                // Only null is refused. An item whose Id is the empty Guid still sends a PUT to
                // /api/SP_T_Staff/00000000-0000-0000-0000-000000000000.
                if (item == null)
                {
                    return false;
                }
                var json = JsonConvert.SerializeObject(item);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var respon = await client.PutAsync($"/api/SP_T_Staff/{item.Id}", content);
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
            var respon = await client.DeleteAsync($"api/SP_T_Staff/{id}");
            return respon.IsSuccessStatusCode;
        }
        public async Task<sTime_T_Staff> GetItemAsync(Guid id)
        {
            // A non-success status makes GetStringAsync throw HttpRequestException, and nothing
            // here catches it.
            var task = await client.GetStringAsync($"/api/SP_T_Staff/{id}");


            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_Staff>(json);
            });
        }
        public async Task<sTime_T_Staff> GetItemAsync(String s)
        {
            // s is concatenated unescaped, so s = "7" requests /api/SP_T_Staff/7.
            var task = await client.GetStringAsync($"/api/SP_T_Staff/" + s);

            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_Staff>(json);
            });
        }
        public async Task<IEnumerable<sTime_T_Staff>> GetItemsAsync()
        {
            // Expects a JSON array body; a top-level object makes deserialization throw to the
            // caller.
            var task = await client.GetStringAsync($"/api/SP_T_Staff");


            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<sTime_T_Staff>>(json);
            });
        }
        public Task<IEnumerable<sTime_T_Staff>> GetItemsAsync(string filter)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<sTime_T_Staff>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
