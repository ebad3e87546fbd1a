/*
 * Moves sTime_T_Student records between the app and the backend's /api/SP_T_Student routes.
 * Records are serialized to JSON for POST and PUT, and the strings returned by GET are
 * deserialized. All calls on an instance share one HttpClient rooted at App.AzureBackendUrl as
 * read in the constructor. Writes and the class-filtered list turn every exception into null or
 * false. Delete and the other reads throw on network errors, and those reads also throw on
 * non-success status codes.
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
    public class sTime_StudentDataStore : sTime_IDataStore<sTime_T_Student>
    {
        private HttpClient client;
        private IEnumerable<sTime_T_Student> items;
        public sTime_StudentDataStore()
        {
            this.client = new HttpClient();
            // Because the base ends in "/", the slash-less delete path is appended to any path in
            // the backend URL, whereas "/api/..." paths replace that path.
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
                var respon = await client.PostAsync("/api/SP_T_Student", content);
                // A rejected POST returns null without reading the body, just as an exception
                // caught below does.
                if (respon.IsSuccessStatusCode)
                {
                    var task = respon.Content.ReadAsStringAsync().Result;
                    // A reply body of "null" deserializes to null, so a success status can still
                    // yield a null result.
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
                if (item == null)
                {
                    return false;
                }
                var json = JsonConvert.SerializeObject(item);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var respon = await client.PutAsync($"/api/SP_T_Student/{item.Id}", content);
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
            // There is no try block, so a failed connection throws instead of giving false.
            var respon = await client.DeleteAsync($"api/SP_T_Student/{id}");
            return respon.IsSuccessStatusCode;
        }
        public async Task<sTime_T_Student> GetItemAsync(Guid id)
        {
            var task = await client.GetStringAsync($"/api/SP_T_Student/{id}");


            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_Student>(json);
            });
        }
        public async Task<sTime_T_Student> GetItemAsync(String s)
        {
            // s is repeated in three segments, so s = "7" requests /api/SP_T_Student/7/7/7.
            var task = await client.GetStringAsync($"/api/SP_T_Student/" + s + "/" + s + "/" + s);

            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_Student>(json);
            });
        }
        public async Task<IEnumerable<sTime_T_Student>> GetItemsAsync()
        {
            var task = await client.GetStringAsync($"/api/SP_T_Student");


            var json = task;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<sTime_T_Student>>(json);
            });
        }

        public async Task<IEnumerable<sTime_T_Student>> GetItemsAsync(Guid idClass, string filter)
        {
            try
            {
                // Without a class id the method returns null and sends nothing. Any exception in
                // the request or in parsing also ends as null.
                if (idClass != default(Guid))
                {
                    // filter text is not escaped, and a null filter leaves a trailing "/" in the
                    // path.
                    var task = await client.GetStringAsync($"/api/SP_T_Student/{idClass}/{filter}");
                    var json = task;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<IEnumerable<sTime_T_Student>>(json);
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
