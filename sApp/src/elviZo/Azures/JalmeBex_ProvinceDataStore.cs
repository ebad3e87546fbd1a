/*
 * Reads and writes province records through a REST backend under /api/Province, using one
 * HttpClient per store whose base address comes from App.AzureBackendUrl. Items go out as JSON
 * built with Newtonsoft.Json, and replies are parsed on a thread-pool task. The single-item reads
 * let HTTP and parse errors reach the caller. The list reads and AddItemAsync catch every
 * exception and return null. UpdateItemAsync and DeleteItemAsync return whether the status was a
 * success code.
 */
using Newtonsoft.Json;
using elviZo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace elviZo.Azures
{
    public class JalmeBex_ProvinceDataStore : JalmeBex_IDataStore<JalmeBex_T_Province>
    {
        /// <summary>
        /// Created once in the constructor and shared by every request of this instance; each path
        /// below resolves against its BaseAddress.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_Province> items;

        public JalmeBex_ProvinceDataStore()
        {
            client = new HttpClient();
            // With the trailing slash, a path without a leading slash nests under any path in
            // AzureBackendUrl, while the '/api/...' paths used by most methods resolve from the
            // host root instead.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<JalmeBex_T_Province> AddItemAsync(JalmeBex_T_Province item)
        {
            try
            {
                // A null item returns null without a request, the same result as a failed status
                // or a caught exception, so callers cannot tell these cases apart.
                if (item == null) return null;
                var serializedItem = JsonConvert.SerializeObject(item);
                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
                // On success the reply body is parsed and returned, so the caller gets what the
                // backend sent back rather than the object it passed in.
                var result = await client.PostAsync("/api/Province", byteContent);
                if (result.IsSuccessStatusCode)
                {
                    var json = result.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<JalmeBex_T_Province>(json);
                    });
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public async Task<bool> UpdateItemAsync(JalmeBex_T_Province item)
        {
            // Returns false without a request when the item or its Id is null; otherwise the Id
            // goes into the route and the whole item into the body.
            if (item == null || item.Id == null) return false;

            //Serialize the item
            var serializedItem = JsonConvert.SerializeObject(item);

            //Create PUT HTTP request
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            //Send to API and store response
            var response = await client.PutAsync($"/api/Province/{item.Id}", byteContent);

            // A non-success status becomes false, but nothing here catches, so a network failure
            // surfaces as an exception.
            return response.IsSuccessStatusCode;
        }


        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) return false;

            //Delete item from API
            var response = await client.DeleteAsync($"api/Province/{id}");

            // The DELETE path above has no leading slash, so it resolves under the base address's
            // own path; only the status code decides the result.
            return response.IsSuccessStatusCode;
        }


        public async Task<JalmeBex_T_Province> GetItemAsync(Guid id)
        {
            // GetStringAsync throws on a non-success status and there is no catch, so a missing
            // record reaches the caller as an exception rather than null.
            var response = await client.GetStringAsync($"/api/Province/{id}");
            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Province>(json);
            });
        }
        public async Task<JalmeBex_T_Province> GetItemAsync(string sObject = "")
        {
            // sObject is appended unescaped, so it may hold several segments; the empty default
            // requests '/api/Province/' and still expects one object back.
            var response = await client.GetStringAsync($"/api/Province/" + sObject);

            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Province>(json);
            });
        }
        public async Task<JalmeBex_T_Province> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // The parts are always joined by two slashes, so empty ones leave gaps: 'x' with B and
            // C empty requests '/api/Province/x//'.
            var response = await client.GetStringAsync($"/api/Province/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Province>(json);
            });
        }

        public async Task<JalmeBex_T_Province> GetItemAsync(string[] sObjectArray)
        {
            // A null array makes string.Join throw before any request, and that exception reaches
            // the caller; the list overload substitutes an empty array.
            var response = await client.GetStringAsync($"/api/Province/" + string.Join("/", sObjectArray));

            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Province>(json);
            });
        }

        /// <summary>
        /// Any failure, whether status, network or JSON, becomes null here, so callers must test
        /// for null rather than for an empty sequence.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Province>> GetItemsAsync()
        {
            try
            {
                var response = await client.GetStringAsync($"/api/Province");
                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Province>>(json);
                });
            }
            catch { return null; }

        }
        public async Task<IEnumerable<JalmeBex_T_Province>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var response = await client.GetStringAsync($"/api/Province/" + sObject);
                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Province>>(json);
                });
            }
            catch { return null; }

        }
        public async Task<IEnumerable<JalmeBex_T_Province>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var response = await client.GetStringAsync($"/api/Province/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Province>>(json);
                });
            }
            catch { return null; }

        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Province>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is swapped for an empty one, giving '/api/Province/' instead of an
                // exception.
                var response = await client.GetStringAsync($"/api/Province/{string.Join("/", sObjectArray ?? new string[0])}");
                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Province>>(json);
                });
            }
            catch { return null; }

        }

        /// <summary>
        /// Sends from, to and sObject as three segments in that order; with the default empty
        /// sObject the path ends in a slash.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Province>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates use the backend's dd-MM-yyyy HH:mm:ss format, so each date stays one
                // path segment.
                var response = await client.GetStringAsync($"/api/Province/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Province>>(json);
                });
            }
            catch { return null; }

        }

        public class ItemList
        {
            public IEnumerable<JalmeBex_T_Province> rows { get; set; }
        }
    }
}
