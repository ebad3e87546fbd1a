/*
 * Reads and writes received-order records through a REST backend under /api/ReceiveOrder, with a
 * private HttpClient per store built from App.AzureBackendUrl. Outgoing items are serialized to
 * JSON with Newtonsoft.Json and replies are deserialized on a thread-pool task. Failures differ by
 * method. The single-item reads throw. The list reads and AddItemAsync return null on any
 * exception. UpdateItemAsync and DeleteItemAsync return false on a non-success status but still
 * throw on network errors.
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
    public class JalmeBex_ReceiveOrderDataStore : JalmeBex_IDataStore<JalmeBex_T_ReceiveOrder>
    {
        /// <summary>
        /// One client per store instance, set up in the constructor and used by every method; the
        /// base address cannot be changed per call.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ReceiveOrder> items;

        public JalmeBex_ReceiveOrderDataStore()
        {
            client = new HttpClient();
            // Only the constructor reads App.AzureBackendUrl, so a store keeps the address it was
            // built with.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<JalmeBex_T_ReceiveOrder> AddItemAsync(JalmeBex_T_ReceiveOrder item)
        {
            try
            {
                // Null input, a non-success POST and any thrown exception all end in null, so a
                // null result alone does not say which happened.
                if (item == null) return null;
                var serializedItem = JsonConvert.SerializeObject(item);
                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");
                // The returned order is parsed from the response body, not the item sent, so it
                // reflects whatever the backend echoes back.
                var result = await client.PostAsync("/api/ReceiveOrder", byteContent);
                if (result.IsSuccessStatusCode)
                {
                    var json = result.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrder>(json);
                    });
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ReceiveOrder item)
        {
            // Nothing is sent when the item or its Id is null; the Id forms the last route segment
            // and the full item is the body.
            if (item == null || item.Id == null) return false;

            //Serialize the item
            var serializedItem = JsonConvert.SerializeObject(item);

            //Create PUT HTTP request
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            //Send to API and store response
            var response = await client.PutAsync($"/api/ReceiveOrder/{item.Id}", byteContent);

            // Only the status is inspected; the response body is ignored and network exceptions
            // are not caught.
            return response.IsSuccessStatusCode;
        }


        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString())) return false;

            //Delete item from API
            var response = await client.DeleteAsync($"api/ReceiveOrder/{id}");

            // This route, written without a leading slash, resolves relative to the base address's
            // path rather than from the host root like the others.
            return response.IsSuccessStatusCode;
        }


        public async Task<JalmeBex_T_ReceiveOrder> GetItemAsync(Guid id)
        {
            // No try block: a non-success status makes GetStringAsync throw, and the exception
            // propagates to the caller.
            var response = await client.GetStringAsync($"/api/ReceiveOrder/{id}");
            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrder>(json);
            });
        }
        public async Task<JalmeBex_T_ReceiveOrder> GetItemAsync(string sObject = "")
        {
            // Unlike the plain province lookup, this one puts a default Guid as the first segment
            // and sObject as the second, so an empty sObject leaves a trailing slash.
            var response = await client.GetStringAsync($"/api/ReceiveOrder/{new Guid()}/{sObject}");

            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrder>(json);
            });
        }
        public async Task<JalmeBex_T_ReceiveOrder> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Segments are concatenated with fixed separators, so any empty part still contributes
            // its slash to the path.
            var response = await client.GetStringAsync($"/api/ReceiveOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrder>(json);
            });
        }

        public async Task<JalmeBex_T_ReceiveOrder> GetItemAsync(string[] sObjectArray)
        {
            // string.Join throws on a null array and nothing catches it here, unlike the list
            // variant further down.
            var response = await client.GetStringAsync($"/api/ReceiveOrder/" + string.Join("/", sObjectArray));

            var json = $"{response}";
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveOrder>(json);
            });
        }

        public async Task<IEnumerable<JalmeBex_T_ReceiveOrder>> GetItemsAsync()
        {
            // Every exception is swallowed and turned into null, so an unreachable backend and an
            // unparsable reply look the same to the caller.
            try
            {
                var response = await client.GetStringAsync($"/api/ReceiveOrder");

                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrder>>(json);
                });
            }
            catch { return null; }

        }
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrder>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var response = await client.GetStringAsync($"/api/ReceiveOrder/" + sObject);

                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrder>>(json);
                });
            }
            catch { return null; }

        }
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrder>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var response = await client.GetStringAsync($"/api/ReceiveOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrder>>(json);
                });
            }
            catch { return null; }

        }
        /// <summary>
        /// The array items become the path segments of the request.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrder>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // Falls back to an empty array when given null, so the call requests the bare
                // '/api/ReceiveOrder/' route.
                var response = await client.GetStringAsync($"/api/ReceiveOrder/{string.Join("/", sObjectArray ?? new string[0])}");

                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrder>>(json);
                });
            }
            catch { return null; }

        }

        /// <summary>
        /// The route is from, to, then sObject; an empty sObject leaves a trailing slash, and any
        /// failure returns null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReceiveOrder>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates are formatted as dd-MM-yyyy HH:mm:ss, the backend's format, so each
                // date stays one path segment.
                var response = await client.GetStringAsync($"/api/ReceiveOrder/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                var json = $"{response}";
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveOrder>>(json);
                });
            }
            catch { return null; }

        }

        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ReceiveOrder> rows { get; set; }
        }
    }
}
