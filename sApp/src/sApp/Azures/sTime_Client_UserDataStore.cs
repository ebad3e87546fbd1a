/*
 * Sends sTime_T_Student records as JSON to the backend's /api/Student routes and turns the JSON
 * replies back into objects. One HttpClient, built with App.AzureBackendUrl as its base, serves
 * every call made on an instance. Add and update catch every exception and report failure as null
 * or false. Delete and the get methods let errors escape to the caller.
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
{    public class sTime_Client_UserDataStore : sTime_IDataStore<sTime_T_Student>
    {
        private HttpClient client;
        private IEnumerable<sTime_T_Student> items;
        public sTime_Client_UserDataStore()
        {
            this.client = new HttpClient();
            this.client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }
        public async Task<sTime_T_Student> AddItemAsync(sTime_T_Student item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }
                var json = JsonConvert.SerializeObject(item);

                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var respon = await client.PostAsync("/api/Student", content);
                if (respon.IsSuccessStatusCode)
                {
                    // The returned object is built from the server's reply body, not from the item
                    // passed in.
                    var task = respon.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<sTime_T_Student>(task);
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
            public IEnumerable<sTime_T_Student> rows { get; set; }
        }
        public async Task<Boolean> UpdateItemAsync(sTime_T_Student item)
        {
            try
            {
                // An item whose Id is the empty Guid is refused before any request, since the Id
                // becomes the last segment of the PUT path.
                if (item == null || item.Id == default(Guid))
                {
                    return false;
                }
                var json = JsonConvert.SerializeObject(item);
                var buffer = Encoding.UTF8.GetBytes(json);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var respon = await client.PutAsync($"/api/Student/{item.Id}", content);
                return respon.IsSuccessStatusCode;
            }
            catch { return false; }
        }
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }
            // There is no try block here, so a network failure throws rather than returning false.
            var respon = await client.DeleteAsync($"api/Student/{id}");
            return respon.IsSuccessStatusCode;
        }
        public async Task<sTime_T_Student> GetItemAsync(Guid id)
        {
            // GetStringAsync throws HttpRequestException on a non-success status, so a 404 reply
            // reaches the caller as an exception rather than as null.
            var task = await client.GetStringAsync($"/api/Student/{id}");


            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_Student>(json);
            });
        }
        public async Task<sTime_T_Student> GetItemAsync(String s)
        {
            // s is appended as given, so s = "abc" requests /api/Student/abc.
            var task = await client.GetStringAsync($"/api/Student/" + s);

            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_Student>(json);
            });
        }
        public async Task<IEnumerable<sTime_T_Student>> GetItemsAsync()
        {
            // DeserializeObject needs a JSON array here; a top-level JSON object throws to the
            // caller.
            var task = await client.GetStringAsync($"/api/Student");


            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<sTime_T_Student>>(json);
            });
        }
        public Task<IEnumerable<sTime_T_Student>> GetItemsAsync(string filter)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<sTime_T_Student>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
