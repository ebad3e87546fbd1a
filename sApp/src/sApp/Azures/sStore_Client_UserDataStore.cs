/*
 * Reads and writes sStore_T_User records on the backend's /api/User resource, exchanging JSON
 * through Newtonsoft.Json over one HttpClient that the constructor points at App.AzureBackendUrl.
 * Create, update and delete map to POST, PUT and DELETE, and reads turn their arguments into path
 * segments after /api/User/. Add and every collection read swallow exceptions and return null,
 * while single reads, update and delete leave exceptions to the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

using sApp.Models;

namespace sApp.Azures {
    public class sStore_Client_UserDataStore : sStore_Client_IDataStore<sStore_T_User> {
        HttpClient client;
        IEnumerable<sStore_T_User> items;

        public sStore_Client_UserDataStore() {
            client = new HttpClient();
            // Request paths starting with '/' replace any path in this base and start at the host
            // root; only the relative delete path builds on it.
            client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }

        /// <summary>
        /// Returns the record parsed from the response body on success; null input, an error status
        /// or any thrown exception all give null.
        /// </summary>
        public async Task<sStore_T_User> AddItemAsync(sStore_T_User item) {
            try {
                if (item == null) {
                    return null;
                } else {
                    var serializedItem = JsonConvert.SerializeObject(item);

                    var response = await client.PostAsync("/api/User", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));

                    if (response.IsSuccessStatusCode) {
                        var json = response.Content.ReadAsStringAsync().Result;
                        return await Task.Run(() => {
                            return JsonConvert.DeserializeObject<sStore_T_User>(json);
                        });
                    } else {
                        return null;
                    }
                }
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Only a success status gives true, and an HTTP error status gives false, but an exception
        /// thrown by PutAsync is not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sStore_T_User item) {
            if (item == null || item.Id == null) {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/User/{item.Id}", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id) {
            if (string.IsNullOrEmpty(id.ToString())) {
                return false;
            }

            // A Guid in an interpolated string uses its default hyphenated 32-digit form, so the
            // URL ends in that text.
            var response = await client.DeleteAsync($"api/User/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sStore_T_User> GetItemAsync(Guid id) {
            // A non-success status makes GetStringAsync throw, and that is not caught here, so
            // callers must handle the exception.
            string json = await client.GetStringAsync($"/api/User/{id}");
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_User>(json);
            });
        }

        public async Task<sStore_T_User> GetItemAsync(string sObject = "") {
            string json = await client.GetStringAsync("/api/User/" + sObject);
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_User>(json);
            });
        }

        /// <summary>
        /// Segments are concatenated as given: A set to "a", B set to "b" and C left empty produce
        /// /api/User/a/b/ with a trailing slash.
        /// </summary>
        public async Task<sStore_T_User> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            string json = await client.GetStringAsync("/api/User/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_User>(json);
            });
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<sStore_T_User> GetItemAsync(string[] sObjectArray) {
            // A null array makes string.Join throw here, unlike the list overload, which
            // substitutes an empty array.
            string json = await client.GetStringAsync("/api/User/" + string.Join("/", sObjectArray));
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_User>(json);
            });
        }


        public async Task<IEnumerable<sStore_T_User>> GetItemsAsync() {
            try {
                // Null from any of the list reads means the request or the JSON parse threw; it is
                // not an empty result.
                string json = await client.GetStringAsync($"/api/User");
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_User>>(json);
                });
            } catch {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_User>> GetItemsAsync(string sObject = "") {
            try {
                // A call with a single string argument binds here rather than to the three-string
                // overload, since no default has to be filled in.
                string json = await client.GetStringAsync("/api/User/" + sObject);
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_User>>(json);
                });
            } catch {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_User>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            try {
                string json = await client.GetStringAsync("/api/User/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_User>>(json);
                });
            } catch {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_User>> GetItemsAsync(string[] sObjectArray) {
            try {
                string json = await client.GetStringAsync("/api/User/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_User>>(json);
                });
            } catch {
                return null;
            }
        }

        /// <summary>
        /// The dates are formatted as dd-MM-yyyy HH:mm:ss inside the path.
        /// </summary>
        public async Task<IEnumerable<sStore_T_User>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "") {
            try {
                // With no culture given, the ':' in the pattern becomes the current culture's time
                // separator, while the day-first order with '-' is fixed by the pattern.
                string json = await client.GetStringAsync($"/api/User/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_User>>(json);
                });
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Models a JSON object carrying its list in a rows property.
        /// </summary>
        public class ItemList {
            public IEnumerable<sStore_T_User> rows { get; set; }
        }
    }
}
