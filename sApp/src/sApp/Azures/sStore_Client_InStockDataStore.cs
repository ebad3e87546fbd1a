/*
 * Talks to a backend REST resource at /api/ReceiveReturnQuantity, sending and receiving
 * sStore_T_ReceiveReturnQuantity records as JSON. The constructor builds the one HttpClient that
 * all methods share, with its base address taken from App.AzureBackendUrl. Records are posted to
 * create them, put under their Id to update them and deleted by Guid. Reads build the URL from a
 * Guid, one to three strings, an array or a date range. AddItemAsync and the list reads catch
 * exceptions and return null, while single reads, update and delete let exceptions reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

using sApp.Models;

namespace sApp.Azures {
    public class sStore_Client_InStockDataStore : sStore_Client_IDataStore<sStore_T_ReceiveReturnQuantity> {
        HttpClient client;
        IEnumerable<sStore_T_ReceiveReturnQuantity> items;

        public sStore_Client_InStockDataStore() {
            client = new HttpClient();
            // The trailing '/' matters for relative paths: a path like 'api/X' resolves beneath
            // the base URL's own path, while the paths here that begin with '/' resolve from the
            // host root.
            client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }

        /// <summary>
        /// A null item, a non-success status and any exception in sending or parsing all return
        /// null, so the caller gets either the record the server sent back or null with no reason
        /// given.
        /// </summary>
        public async Task<sStore_T_ReceiveReturnQuantity> AddItemAsync(sStore_T_ReceiveReturnQuantity item) {
            try {
                if (item == null) {
                    return null;
                } else {
                    var serializedItem = JsonConvert.SerializeObject(item);

                    var response = await client.PostAsync("/api/ReceiveReturnQuantity", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));

                    if (response.IsSuccessStatusCode) {
                        var json = response.Content.ReadAsStringAsync().Result;
                        return await Task.Run(() => {
                            return JsonConvert.DeserializeObject<sStore_T_ReceiveReturnQuantity>(json);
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
        /// Returns false for a missing item or Id and for a non-success status; there is no catch
        /// here, so a network failure reaches the caller as an exception.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sStore_T_ReceiveReturnQuantity item) {
            if (item == null || item.Id == null) {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/ReceiveReturnQuantity/{item.Id}", new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id) {
            if (string.IsNullOrEmpty(id.ToString())) {
                return false;
            }

            // Unlike the other requests, this path has no leading '/', so it is resolved relative
            // to the base address's own path.
            var response = await client.DeleteAsync($"api/ReceiveReturnQuantity/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<sStore_T_ReceiveReturnQuantity> GetItemAsync(Guid id) {
            // GetStringAsync throws when the status is not a success and nothing here catches it,
            // so a missing record shows up as an exception, not as null.
            string json = await client.GetStringAsync($"/api/ReceiveReturnQuantity/{id}");
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_ReceiveReturnQuantity>(json);
            });
        }

        /// <summary>
        /// A call with one string binds here rather than to the three-string overload, because this
        /// one needs no default argument filled in.
        /// </summary>
        public async Task<sStore_T_ReceiveReturnQuantity> GetItemAsync(string sObject = "") {
            string json = await client.GetStringAsync("/api/ReceiveReturnQuantity/" + sObject);
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_ReceiveReturnQuantity>(json);
            });
        }

        public async Task<sStore_T_ReceiveReturnQuantity> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            // Empty parts still leave their slashes: A set to "a" with B and C left empty asks for
            // /api/ReceiveReturnQuantity/a//.
            string json = await client.GetStringAsync("/api/ReceiveReturnQuantity/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_ReceiveReturnQuantity>(json);
            });
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<sStore_T_ReceiveReturnQuantity> GetItemAsync(string[] sObjectArray) {
            // Unlike the list version, a null array is not replaced here, so string.Join throws;
            // values are joined as given, and one holding '/' adds extra segments.
            string json = await client.GetStringAsync("/api/ReceiveReturnQuantity/" + string.Join("/", sObjectArray));
            return await Task.Run(() => {
                return JsonConvert.DeserializeObject<sStore_T_ReceiveReturnQuantity>(json);
            });
        }


        public async Task<IEnumerable<sStore_T_ReceiveReturnQuantity>> GetItemsAsync() {
            try {
                // Any exception becomes null, so null marks a failed request or parse, whereas a
                // JSON empty array gives an empty sequence.
                string json = await client.GetStringAsync($"/api/ReceiveReturnQuantity");
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveReturnQuantity>>(json);
                });
            } catch {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReceiveReturnQuantity>> GetItemsAsync(string sObject = "") {
            try {
                string json = await client.GetStringAsync("/api/ReceiveReturnQuantity/" + sObject);
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveReturnQuantity>>(json);
                });
            } catch {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReceiveReturnQuantity>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "") {
            try {
                string json = await client.GetStringAsync("/api/ReceiveReturnQuantity/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveReturnQuantity>>(json);
                });
            } catch {
                return null;
            }
        }

        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReceiveReturnQuantity>> GetItemsAsync(string[] sObjectArray) {
            try {
                // A null array is replaced by an empty one, so the request goes to
                // /api/ReceiveReturnQuantity/ instead of throwing.
                string json = await client.GetStringAsync("/api/ReceiveReturnQuantity/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveReturnQuantity>>(json);
                });
            } catch {
                return null;
            }
        }

        /// <summary>
        /// The dates go into the path as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReceiveReturnQuantity>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "") {
            try {
                // No culture is passed, and ':' in a custom format stands for the current
                // culture's time separator, so the exact text sent follows that culture.
                string json = await client.GetStringAsync($"/api/ReceiveReturnQuantity/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() => {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReceiveReturnQuantity>>(json);
                });
            } catch {
                return null;
            }
        }

        public class ItemList {
            public IEnumerable<sStore_T_ReceiveReturnQuantity> rows { get; set; }
        }
    }
}
