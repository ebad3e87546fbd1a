/*
 * Exchanges return-order records with the backend's /api/ReturnOrder endpoint, turning
 * sStore_T_ReturnOrder objects into JSON request bodies and parsing JSON replies with
 * Newtonsoft.Json. The constructor sets up one HttpClient from App.AzureBackendUrl, and every
 * method sends through it. Creation is a POST that returns the stored record, update is a PUT to
 * the record's Id, and delete is addressed by Guid. Reads select records by Guid, by string path
 * segments, by an array of segments, or by a date range with a filter. The add and list methods
 * return null on failure, and the other methods propagate exceptions.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

using Newtonsoft.Json;

using sApp.Models;

namespace sApp.Azures
{
    public class sStore_ReturnOrderDataStore : sStore_IDataStore<sStore_T_ReturnOrder>
    {
        /// <summary>
        /// Shared by every request this store makes. The slash appended to the base address lets
        /// relative request paths combine with it.
        /// </summary>
        HttpClient client;
        IEnumerable<sStore_T_ReturnOrder> items;

        public sStore_ReturnOrderDataStore()
        {
            client = new HttpClient();
            // Request paths that start with a slash resolve from the host root and drop any path
            // in this base URL. The delete path, lacking that slash, is resolved under it.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Null in, non-success out, or any exception during send, read or parse, all give null.
        /// Otherwise the method returns the record the server sent back.
        /// </summary>
        public async Task<sStore_T_ReturnOrder> AddItemAsync(sStore_T_ReturnOrder item)
        {
            try
            {
                if (item == null)
                {
                    return (null);
                }
                var serializedItem = JsonConvert.SerializeObject(item);
                var content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");
                HttpResponseMessage message = await client.PostAsync($"/api/ReturnOrder", content);
                if (message.IsSuccessStatusCode)
                {
                    string res = message.Content.ReadAsStringAsync().Result;
                    // Deserializes on a thread-pool thread and awaits the result.
                    return (await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrder>(res)));
                }
                return (null);
            }
            catch (Exception error)
            {
                return (null);
            }

        }

        /// <summary>
        /// True only for a success status on the PUT to the Id-keyed path. Exceptions escape to the
        /// caller.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sStore_T_ReturnOrder item)
        {
            if (item == null || item.Id == null)
            {
                return await Task.FromResult(false);
            }
            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");

            HttpResponseMessage message = await client.PutAsync($"/api/ReturnOrder/{item.Id}", content);
            return (message.IsSuccessStatusCode);
        }

        /// <summary>
        /// Returns the DELETE's success flag. Request exceptions are not caught.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return await Task.FromResult(false);

            var message = await client.DeleteAsync($"api/ReturnOrder/{id}");
            return message.IsSuccessStatusCode;
        }

        /// <summary>
        /// HttpRequestException from a non-success status passes straight to the caller, and a JSON
        /// body of null gives null.
        /// </summary>
        public async Task<sStore_T_ReturnOrder> GetItemAsync(Guid id)
        {
            var response = await client.GetStringAsync($"/api/ReturnOrder/{id}");

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrder>(json));
        }

        /// <summary>
        /// sObject is placed after a freshly constructed Guid as the second path segment. A single
        /// string argument binds here rather than to the three-string overload, because C# prefers
        /// the candidate with no defaults to fill.
        /// </summary>
        public async Task<sStore_T_ReturnOrder> GetItemAsync(string sObject = "")
        {
            var response = await client.GetStringAsync($"/api/ReturnOrder/{new Guid()}/{sObject}");

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrder>(json));
        }

        /// <summary>
        /// Empty arguments still get their slash. For example, "", "B", "" produces
        /// /api/ReturnOrder//B/.
        /// </summary>
        public async Task<sStore_T_ReturnOrder> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var response = await client.GetStringAsync($"/api/ReturnOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrder>(json));
        }

        public async Task<sStore_T_ReturnOrder> GetItemAsync(string[] sObjectArray)
        {
            // The array items become the path segments of the request.
            var response = await client.GetStringAsync($"/api/ReturnOrder/" + string.Join("/", sObjectArray));

            string json = response;
            return await Task.Run(() => JsonConvert.DeserializeObject<sStore_T_ReturnOrder>(json));
        }

        /// <summary>
        /// Returns every record, or null if anything fails, so a null result may mean an error or a
        /// body of null.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReturnOrder>> GetItemsAsync()
        {
            try
            {
                var response = await client.GetStringAsync($"/api/ReturnOrder");

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrder>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReturnOrder>> GetItemsAsync(string sObject = "")
        {
            try
            {
                // sObject goes in unchanged, so any slashes it contains become segment breaks.
                var response = await client.GetStringAsync($"/api/ReturnOrder/" + sObject);

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrder>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReturnOrder>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var response = await client.GetStringAsync($"/api/ReturnOrder/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrder>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_ReturnOrder>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // The array items become the path segments of the request.
                var response = await client.GetStringAsync($"/api/ReturnOrder/{string.Join("/", sObjectArray ?? new string[0])}");

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrder>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The bounds and sObject make up three path segments, and failures give null.
        /// </summary>
        public async Task<IEnumerable<sStore_T_ReturnOrder>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var response = await client.GetStringAsync($"/api/ReturnOrder/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                string json = response;
                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sStore_T_ReturnOrder>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Matches a JSON object that holds its return orders in a rows array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<sStore_T_ReturnOrder> rows { get; set; }
        }
        public Task<IEnumerable<sStore_T_ReturnOrder>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }

}
