/*
 * Performs create, read, update and delete calls for sStore_T_Customer records against the
 * backend's /api/Customer resource, serializing with Newtonsoft.Json. All requests go through one
 * HttpClient whose base address the constructor takes from App.AzureBackendUrl. Single-record
 * reads, update and delete do not catch exceptions, while creation and the collection reads turn
 * any exception into a null result, so callers must handle both styles.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

using sApp.Models;

namespace sApp.Azures {
    public class sStore_T_CustomerDataStore : sStore_IDataStore<sStore_T_Customer> {
        HttpClient client;
        IEnumerable<sStore_T_Customer> items;

        public sStore_T_CustomerDataStore() {
            client = new HttpClient();
            // BaseAddress must be set before the first request; paths with a leading '/' then
            // resolve from its host root, and the relative delete path resolves from its own path.
            client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }

        /// <summary>
        /// Posts the item as UTF-8 JSON and returns what the server sends back, parsed into a new
        /// object; null input, an error status or an exception all yield null.
        /// </summary>
        public async Task<sStore_T_Customer> AddItemAsync(sStore_T_Customer item) {
            try {
                if (item == null) {
                    return null;
                } else {
                    var serializedItem = JsonConvert.SerializeObject(item);

                    var response = await client.PostAsync("/api/Customer", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));

                    if (response.IsSuccessStatusCode) {
                        var json = response.Content.ReadAsStringAsync().Result;
                        return await Task.Run(() => {
                            return JsonConvert.DeserializeObject<sStore_T_Customer>(json);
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
        /// The URL is keyed by item.Id and the body carries the whole item; false comes back for
        /// null input or an error status, while exceptions pass through.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sStore_T_Customer item) {
            if (item == null || item.Id == null) {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/Customer/{item.Id}", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id) {
            if (string.IsNullOrEmpty(id.ToString())) {
                return false;
            }

            // There is no leading '/', so this path is resolved under the base address's own path
            // rather than from the host root.
            var response = await client.DeleteAsync($"api/Customer/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sStore_T_Customer> GetItemAsync(Guid id) {
            // An error status makes GetStringAsync throw, and nothing here catches it.
            string json = await client.GetStringAsync($"/api/Customer/{id}");
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_Customer>(json);
            });
        }

        public async Task<sStore_T_Customer> GetItemAsync(string sObject = "") {
            // One string argument binds to this overload over the three-string one, because it
            // needs no defaults filled in; an empty sObject asks for /api/Customer/.
            string json = await client.GetStringAsync("/api/Customer/" + sObject);
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_Customer>(json);
            });
        }

        public async Task<sStore_T_Customer> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            // Empty arguments still keep their separators: leaving all three empty requests
            // /api/Customer///.
            string json = await client.GetStringAsync("/api/Customer/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_Customer>(json);
            });
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<sStore_T_Customer> GetItemAsync(string[] sObjectArray) {
            // string.Join throws on a null array here; the list overload swaps in an empty array
            // instead.
            string json = await client.GetStringAsync("/api/Customer/" + string.Join("/", sObjectArray));
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_Customer>(json);
            });
        }


        public async Task<IEnumerable<sStore_T_Customer>> GetItemsAsync() {
            try {
                // Every exception is caught, so null means failure, while a JSON [] gives an empty
                // sequence.
                string json = await client.GetStringAsync($"/api/Customer");
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Customer>>(json);
                });
            } catch {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_Customer>> GetItemsAsync(string sObject = "") {
            try {
                string json = await client.GetStringAsync("/api/Customer/" + sObject);
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Customer>>(json);
                });
            } catch {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_Customer>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            try {
                string json = await client.GetStringAsync("/api/Customer/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Customer>>(json);
                });
            } catch {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_Customer>> GetItemsAsync(string[] sObjectArray) {
            try {
                // A null array becomes an empty one, so the request goes to /api/Customer/ instead
                // of throwing.
                string json = await client.GetStringAsync("/api/Customer/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Customer>>(json);
                });
            } catch {
                return null;
            }
        }

        /// <summary>
        /// The dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
        /// </summary>
        public async Task<IEnumerable<sStore_T_Customer>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "") {
            try {
                // Each date is formatted day-first with a 24-hour clock; since no culture is
                // passed, ':' follows the current culture's time separator.
                string json = await client.GetStringAsync($"/api/Customer/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Customer>>(json);
                });
            } catch {
                return null;
            }
        }

        /// <summary>
        /// A wrapper shape for a JSON object that holds its records under rows.
        /// </summary>
        public class ItemList {
            public IEnumerable<sStore_T_Customer> rows { get; set; }
        }
        public Task<IEnumerable<sStore_T_Customer>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
