using System;
using System.Net.Http;

using sApp.Models;
using Newtonsoft.Json;
using System.Text;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace sApp.Azures
{
    /// <summary>
    /// Data store for messages that maps each call onto the /api/Message routes of the backend and
    /// parses the JSON replies with Newtonsoft.Json.
    /// </summary>
    public class JalmeBex_MessageDataStore : JalmeBex_IDataStore<JalmeBex_T_Message>
    {
        HttpClient client;
        IEnumerable<JalmeBex_T_Message> items;

        public JalmeBex_MessageDataStore()
        {
            client = new HttpClient();
            // The trailing slash on the base address lets relative paths such as
            // "api/Message/{id}" resolve under the backend root instead of replacing its last
            // segment.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region Adds/Updates/Deletes

        /// <summary>
        /// Adds a new item to the database via the REST API
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_Message> AddItemAsync(JalmeBex_T_Message item)
        {
            // Any exception from sending, reading or parsing is turned into a null result, so
            // callers cannot tell a network failure from a rejected add.
            try
            {
                if (item == null)
                    return null;

                string serializedItem = JsonConvert.SerializeObject(item);
                StringContent content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync($"/api/Message", content);

                if (response.IsSuccessStatusCode)
                {
                    // Result blocks the calling thread until the body has been read, unlike the
                    // awaited calls around it.
                    string json = response.Content.ReadAsStringAsync().Result;
                    await Task.Run(() =>
                    {
                        // The caller's item is replaced by the object the server sends back, so
                        // values the server assigns, such as Id, are only seen on the returned
                        // instance.
                        item = JsonConvert.DeserializeObject<JalmeBex_T_Message>(json);
                    });

                    return item;
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Updates an item via the REST API
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_Message item)
        {
            // Unlike the add, this has no try block, so HTTP and network exceptions reach the
            // caller.
            if (item == null)
                return false;

            string serializedItem = JsonConvert.SerializeObject(item);
            StringContent content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            // The id goes in the route as well as the body, so item.Id must already hold the
            // server's id.
            HttpResponseMessage response = await client.PutAsync($"/api/Message/{item.Id}", content);

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Deletes an item via the REST API
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            // Guid.ToString never gives an empty string, so this guard never returns false, even
            // for Guid.Empty.
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // This path has no leading slash, unlike the others, but with the trailing slash on
            // the base address both forms resolve to the same place when the backend URL has no
            // path of its own.
            HttpResponseMessage response = await client.DeleteAsync($"api/Message/{id}");

            return response.IsSuccessStatusCode;
        }

        #endregion

        #region Gets

        /// <summary>
        /// Get a single item via the REST API
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_Message> GetItemAsync(Guid id)
        {
            JalmeBex_T_Message item;
            // GetStringAsync throws on a non-success status, and nothing catches it here, so a
            // missing id surfaces as an exception rather than null.
            string json = await client.GetStringAsync($"/api/Message/{id}");
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_Message>(json);
                return item;
            });
        }

        /// <summary>
        /// Get a single item via the REST API
        /// </summary>
        /// <param name="sObject"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_Message> GetItemAsync(string sObject = "")
        {
            JalmeBex_T_Message item;
            // An empty sObject gives "/api/Message/", which asks for the collection route.
            var sAddress = "/api/Message" + "/" + sObject;
            string json = await client.GetStringAsync(sAddress);
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_Message>(json);
                return item;
            });
        }

        /// <summary>
        /// Get a single item via the REST API
        /// </summary>
        /// <param name="sObjectA"></param>
        /// <param name="sObjectB"></param>
        /// <param name="sObjectC"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_Message> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            JalmeBex_T_Message item;
            // Empty parts are kept as empty segments, so ("a", "", "") yields "/api/Message/a//".
            var sAddress = "/api/Message" + "/" + sObjectA + "/" + sObjectB + "/" + sObjectC;
            string json = await client.GetStringAsync(sAddress);
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_Message>(json);
                return item;
            });
        }

        /// <summary>
        /// Get a single item via the REST API
        /// </summary>
        /// <param name="sObjectArray"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_Message> GetItemAsync(string[] sObjectArray)
        {
            JalmeBex_T_Message item;
            // The array items become route segments, as in the three-part overload.
            string json = await client.GetStringAsync("/api/Message" + "/" + string.Join("/", sObjectArray));
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_Message>(json);
                return item;
            });
        }

        /// <summary>
        /// Get a list of items via the REST API
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<JalmeBex_T_Message>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Message");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Message>>(json);
                });
            }
            catch
            {
            }

            // Reached whenever the request or parsing throws, so null means failure, while an
            // empty list means no rows.
            return null;
        }

        /// <summary>
        /// Get a list of items via the REST API
        /// </summary>
        /// <param name="sObject"></param>
        /// <returns></returns>
        public async Task<IEnumerable<JalmeBex_T_Message>> GetItemsAsync(string sObject = "")
        {
            try
            {
                // Calling this with no argument is ambiguous with the parameterless overload, so
                // the default is only reachable through named or explicit arguments.
                var sAddress = "/api/Message" + "/" + sObject;
                string json = await client.GetStringAsync(sAddress);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Message>>(json);
                });
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Get a list of items via the REST API
        /// </summary>
        /// <param name="sObjectA"></param>
        /// <param name="sObjectB"></param>
        /// <param name="sObjectC"></param>
        /// <returns></returns>
        public async Task<IEnumerable<JalmeBex_T_Message>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var sAddress = "/api/Message" + "/" + sObjectA + "/" + sObjectB + "/" + sObjectC;
                string json = await client.GetStringAsync(sAddress);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Message>>(json);
                });
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Get a list of items via the REST API
        /// </summary>
        /// <param name="sObjectArray"></param>
        /// <returns></returns>
        public async Task<IEnumerable<JalmeBex_T_Message>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Message/{string.Join("/", sObjectArray ?? new string[0])}");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Message>>(json);
                });
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Get a list of items via the REST API
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="sObject"></param>
        /// <returns></returns>
        public async Task<IEnumerable<JalmeBex_T_Message>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                var sAddress = "/api/Message" + "/" + fromDate.ToString("dd-MM-yyyy HH:mm:ss") + "/" + toDate.ToString("dd-MM-yyyy HH:mm:ss") + "/" + sObject;
                string json = await client.GetStringAsync(sAddress);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Message>>(json);
                });
            }
            catch
            {
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Wrapper for a JSON object with a "rows" array; the list methods above parse a bare array
        /// instead.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<sApp.Models.JalmeBex_T_Message> rows { get; set; }

            public ItemList()
            {

            }
        }
    }
}
