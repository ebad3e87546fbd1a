/*
 * Wraps the backend's Warehouse REST endpoints as a data store, turning each call into one HTTP
 * request whose JSON body is read or written with Newtonsoft.Json. The constructor fixes the base
 * address, and every method then builds a path under api/Warehouse from its arguments. Add and the
 * list-returning GetItemsAsync overloads turn failures into null, and update and delete report
 * failure as false. Any exception thrown by update, delete and the single-item GetItemAsync
 * overloads reaches the caller.
 */
using Newtonsoft.Json;
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace sApp.Azures
{
    public class JalmeBex_WarehouseDataStore : JalmeBex_IDataStore<JalmeBex_T_Warehouse>
    {
        /// <summary>
        /// Created once per store instance and shared by all of its requests, so the base address
        /// set in the constructor applies to every call.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_Warehouse> items;

        public JalmeBex_WarehouseDataStore()
        {
            client = new HttpClient();
            // The trailing slash makes a relative path such as "api/Warehouse/{id}" in
            // DeleteItemAsync append to any path in the backend URL, while paths beginning with
            // "/" resolve from the host root instead.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region JalmeBex_IDataStore implementation

        public class ItemList
        {
            public IEnumerable<JalmeBex_T_Warehouse> rows { get; set; }
        }

        /// <summary>
        /// Returns the item as the server sends it back, not the one passed in, so any fields the
        /// server fills in come from the response.
        /// </summary>
        public async Task<JalmeBex_T_Warehouse> AddItemAsync(JalmeBex_T_Warehouse item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/Warehouse", new StringContent(serializedItem, Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<JalmeBex_T_Warehouse>(json);
                    });
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // An HTTP failure, an unsuccessful status, bad JSON and a null item all yield
                // null, so callers cannot tell these cases apart.
                return null;
            }
        }

        /// <summary>
        /// There is no try block here, so a network error from PutAsync surfaces as an exception
        /// rather than false.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_Warehouse item)
        {
            // The item's Id becomes the last path segment, so an item without one cannot be
            // addressed and is rejected before any request is made.
            if (item == null || item.Id == null)
            {
                return false;
            }
            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/Warehouse/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }

            var response = await client.DeleteAsync($"api/Warehouse/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<JalmeBex_T_Warehouse> GetItemAsync(Guid id)
        {
            // GetStringAsync throws on a non-success status, and with no catch here, a missing
            // item reaches the caller as an exception.
            string json = await client.GetStringAsync($"/api/Warehouse/{id}");
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Warehouse>(json);
            });
        }
        public async Task<JalmeBex_T_Warehouse> GetItemAsync(string sObject = "")
        {
            string json = await client.GetStringAsync($"/api/Warehouse/" + sObject);
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Warehouse>(json);
            });
        }
        /// <summary>
        /// Empty arguments still add their slashes, so A "a", B "" and C "c" request
        /// "/api/Warehouse/a//c".
        /// </summary>
        public async Task<JalmeBex_T_Warehouse> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            string json = await client.GetStringAsync($"/api/Warehouse/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Warehouse>(json);
            });
        }
        public async Task<JalmeBex_T_Warehouse> GetItemAsync(string[] sObjectArray)
        {
            // The segments are joined with "/", so {"x","y"} requests "/api/Warehouse/x/y". This
            // overload has no null guard, unlike the list version below.
            string json = await client.GetStringAsync($"/api/Warehouse/" + string.Join("/", sObjectArray));
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Warehouse>(json);
            });
        }

        public async Task<IEnumerable<JalmeBex_T_Warehouse>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Warehouse");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Warehouse>>(json);
                });
            }
            catch
            {
                // Returns null on any failure. A JSON body of null also deserializes to null, so a
                // null result does not always mean the request failed.
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_Warehouse>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Warehouse/" + sObject);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Warehouse>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_Warehouse>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Warehouse/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Warehouse>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_Warehouse>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is treated as empty, which requests "/api/Warehouse/" with a
                // trailing slash.
                string json = await client.GetStringAsync($"/api/Warehouse/{string.Join("/", sObjectArray ?? new string[0])}");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Warehouse>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        public async Task<IEnumerable<JalmeBex_T_Warehouse>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates are written as dd-MM-yyyy HH:mm:ss, so each stays a single path
                // segment.
                string json = await client.GetStringAsync($"/api/Warehouse/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Warehouse>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
