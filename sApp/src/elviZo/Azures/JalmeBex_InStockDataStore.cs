/*
 * Sends JalmeBex_T_ReceiveReturnQuantity records to and from the backend's
 * /api/ReceiveReturnQuantity route. The class fulfils two store interfaces with one set of
 * methods. Each call builds a path under that route, issues it through the shared HttpClient, and
 * parses the JSON reply with Newtonsoft.Json on a thread-pool thread. Writes send the item as a
 * UTF-8 JSON body. Single-item reads throw on failure, while list reads catch everything and
 * return null. The constructor needs App.AzureBackendUrl to be an absolute URL.
 */
using Newtonsoft.Json;
using elviZo.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace elviZo.Azures
{
    /// <summary>
    /// One method set serves both JalmeBex_IDataStore and JalmeBex_Client_IDataStore for the same
    /// record type.
    /// </summary>
    public class JalmeBex_InStockDataStore : JalmeBex_IDataStore<JalmeBex_T_ReceiveReturnQuantity>, JalmeBex_Client_IDataStore<JalmeBex_T_ReceiveReturnQuantity>
    {
        /// <summary>
        /// Shared by every request of this instance. BaseAddress is set once in the constructor and
        /// not changed afterwards.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ReceiveReturnQuantity> items;

        public JalmeBex_InStockDataStore()
        {
            client = new HttpClient();
            // Appending '/' makes the base end in a slash. A null or relative backend URL throws
            // UriFormatException here.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");

        }

        /// <summary>
        /// Gives back the backend's JSON reply as a new object, not the instance passed in. A null
        /// item, a failed status or any exception yields null.
        /// </summary>
        public async Task<JalmeBex_T_ReceiveReturnQuantity> AddItemAsync(JalmeBex_T_ReceiveReturnQuantity item)
        {
            try {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                var response = await client.PostAsync($"/api/ReceiveReturnQuantity", byteContent);

                // Only a success reply is read and parsed. Other statuses fall through to the
                // return null after the catch.
                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ReceiveReturnQuantity>(json));
                }
            }
            catch(Exception ex)
			{
                return null;
			}
            return null;
        }

        /// <summary>
        /// A non-success status gives false, but a failure inside PutAsync escapes as an exception.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ReceiveReturnQuantity item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            // The record's Id becomes the last path segment, and the full serialized record is the
            // body.
            var response = await client.PutAsync($"/api/ReceiveReturnQuantity/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/ReceiveReturnQuantity/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// An error status raises HttpRequestException from GetStringAsync, and this method does
        /// not catch it.
        /// </summary>
        public async Task<JalmeBex_T_ReceiveReturnQuantity> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/ReceiveReturnQuantity/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ReceiveReturnQuantity>(json));
        }

        /// <summary>
        /// A one-argument string call resolves here rather than to the three-string overload, since
        /// this one needs no default arguments.
        /// </summary>
        public async Task<JalmeBex_T_ReceiveReturnQuantity> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync($"/api/ReceiveReturnQuantity/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ReceiveReturnQuantity>(json));
        }

        /// <summary>
        /// Each argument is one segment with no escaping or emptiness check, so ("p", "", "q")
        /// requests /api/ReceiveReturnQuantity/p//q.
        /// </summary>
        public async Task<JalmeBex_T_ReceiveReturnQuantity> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync($"/api/ReceiveReturnQuantity/" + sObjectA + @"/" + sObjectB + @"/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ReceiveReturnQuantity>(json));
        }

        public async Task<JalmeBex_T_ReceiveReturnQuantity> GetItemAsync(string[] sObjectArray)
        {
            // A null array throws ArgumentNullException from string.Join, because this overload
            // has no ?? fallback.
            var json = await client.GetStringAsync($"/api/ReceiveReturnQuantity/" + string.Join("/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ReceiveReturnQuantity>(json));
        }

        /// <summary>
        /// Returns null on any exception, so callers must check for null before enumerating the
        /// result.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ReceiveReturnQuantity");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// With the default empty sObject the path is /api/ReceiveReturnQuantity/, which differs
        /// from the parameterless overload only by the trailing slash.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ReceiveReturnQuantity/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ReceiveReturnQuantity/" + sObjectA + @"/" + sObjectB + @"/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // The ?? fallback lets a null array request the route with a trailing slash
                // instead of throwing.
                var json = await client.GetStringAsync($"/api/ReceiveReturnQuantity/{string.Join("/", sObjectArray ?? new string[0])}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The dates are rendered in the backend's dd-MM-yyyy HH:mm:ss format, so each date stays
        /// a single segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // ':' in the custom format is replaced by the current culture's time separator.
                // The space between date and time is percent-escaped in the URI. An empty sObject
                // ends the path with '/'.
                var json = await client.GetStringAsync($"/api/ReceiveReturnQuantity/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Nested shape with a rows property, suited to a JSON object that carries the records in a
        /// rows array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ReceiveReturnQuantity> rows { get; set; }
        }
    }
}
