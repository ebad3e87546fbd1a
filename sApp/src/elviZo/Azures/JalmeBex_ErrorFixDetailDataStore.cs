/*
 * Wraps the backend's /api/ErrorFixDetail resource in typed calls. Each method builds a path under
 * that route, sends it through one HttpClient and turns the JSON reply into
 * JalmeBex_T_ErrorFixDetail objects with Newtonsoft.Json. Writes send the item as a UTF-8 JSON
 * body and give back the backend's echo or the status outcome. Reads fail in two ways: the
 * single-item GetItemAsync overloads let HTTP and parse exceptions reach the caller, while every
 * GetItemsAsync overload catches them and returns null. App.AzureBackendUrl must hold an absolute
 * URL before the constructor runs.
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
    public class JalmeBex_ErrorFixDetailDataStore : JalmeBex_IDataStore<JalmeBex_T_ErrorFixDetail>
    {
        /// <summary>
        /// Created once per store in the constructor and reused by every request this instance
        /// sends.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ErrorFixDetail> items;

        public JalmeBex_ErrorFixDetailDataStore()
        {
            client = new HttpClient();
            // The trailing slash is added here. A null or relative App.AzureBackendUrl makes new
            // Uri throw UriFormatException, so construction fails.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");

        }

        /// <summary>
        /// Returns the item as the backend sends it back. Null comes back for a null item, a
        /// non-success status or any exception, so callers cannot tell these cases apart.
        /// </summary>
        public async Task<JalmeBex_T_ErrorFixDetail> AddItemAsync(JalmeBex_T_ErrorFixDetail item)
        {
            try {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                var response = await client.PostAsync($"/api/ErrorFixDetail", byteContent);

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    // Parsing runs on a thread-pool thread through Task.Run, and its awaited
                    // result is returned.
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ErrorFixDetail>(json));
                }
            }
            catch(Exception ex)
			{
                return null;
			}
            return null;
        }

        /// <summary>
        /// Network failures are not caught here and surface as exceptions. A reply with a
        /// non-success status just gives false.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ErrorFixDetail item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            // The Id is the resource key in the path, and the whole item travels in the body.
            var response = await client.PutAsync($"/api/ErrorFixDetail/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/ErrorFixDetail/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// GetStringAsync throws HttpRequestException on a non-success status, and nothing here
        /// catches it.
        /// </summary>
        public async Task<JalmeBex_T_ErrorFixDetail> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/ErrorFixDetail/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ErrorFixDetail>(json));
        }

        public async Task<JalmeBex_T_ErrorFixDetail> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync($"/api/ErrorFixDetail/" + sObject);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ErrorFixDetail>(json));
        }

        /// <summary>
        /// Each argument becomes one path segment, so empty ones leave empty segments: ("a", "",
        /// "") requests /api/ErrorFixDetail/a//. A call with a single string binds to the
        /// one-string overload above, because C# prefers the candidate that needs no default
        /// arguments.
        /// </summary>
        public async Task<JalmeBex_T_ErrorFixDetail> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync($"/api/ErrorFixDetail/" + sObjectA + @"/" + sObjectB + @"/" + sObjectC);
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ErrorFixDetail>(json));
        }

        public async Task<JalmeBex_T_ErrorFixDetail> GetItemAsync(string[] sObjectArray)
        {
            // A null array makes string.Join throw ArgumentNullException before any request is
            // sent.
            var json = await client.GetStringAsync($"/api/ErrorFixDetail/" + string.Join(@"/", sObjectArray));
            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_ErrorFixDetail>(json));
        }

        /// <summary>
        /// Any failure, including a non-success status or malformed JSON, is reported as null
        /// rather than as an empty sequence.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ErrorFixDetail>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ErrorFixDetail");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorFixDetail>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ErrorFixDetail>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ErrorFixDetail/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorFixDetail>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ErrorFixDetail>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ErrorFixDetail/" + sObjectA + @"/" + sObjectB + @"/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorFixDetail>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ErrorFixDetail>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // The ?? fallback turns a null array into an empty join, so the request goes to
                // /api/ErrorFixDetail/ instead of throwing.
                var json = await client.GetStringAsync($"/api/ErrorFixDetail/{string.Join("/", sObjectArray ?? new string[0])}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorFixDetail>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Both dates are formatted as dd-MM-yyyy HH:mm:ss, the backend's format, so each date
        /// stays a single path segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ErrorFixDetail>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // In this custom format ':' stands for the current culture's time separator. The
                // space is percent-escaped when the request URI is built. An empty sObject leaves
                // a trailing slash.
                var json = await client.GetStringAsync($"/api/ErrorFixDetail/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorFixDetail>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Nested shape with a rows property holding ErrorFixDetail items, which Newtonsoft can
        /// fill from a JSON object that has a rows array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ErrorFixDetail> rows { get; set; }
        }
    }
}
