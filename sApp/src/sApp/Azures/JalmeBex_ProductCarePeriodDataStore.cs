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
    /// Data store for product care periods, which talks to the /api/ProductCarePeriod routes with
    /// the same contract as the other stores.
    /// </summary>
    public class JalmeBex_ProductCarePeriodDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductCarePeriod>
    {
        HttpClient client;
        IEnumerable<JalmeBex_T_ProductCarePeriod> items;

        public JalmeBex_ProductCarePeriodDataStore()
        {
            client = new HttpClient();
            // The trailing slash lets relative paths resolve under the backend root rather than
            // replacing its last segment.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region Adds/Updates/Deletes

        /// <summary>
        /// Adds a new item to the database via the REST API
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_ProductCarePeriod> AddItemAsync(JalmeBex_T_ProductCarePeriod item)
        {
            // The null check, send and parse all sit inside the try, so any failure, including a
            // server error, returns null.
            try
            {
                if (item == null)
                    return null;

                string serializedItem = JsonConvert.SerializeObject(item);
                StringContent content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync($"/api/ProductCarePeriod", content);

                if (response.IsSuccessStatusCode)
                {
                    // Result blocks until the body is read, even though the surrounding method is
                    // async.
                    string json = response.Content.ReadAsStringAsync().Result;
                    await Task.Run(() =>
                    {
                        // The returned object replaces the argument, so ids set by the server
                        // appear only on the result.
                        item = JsonConvert.DeserializeObject<JalmeBex_T_ProductCarePeriod>(json);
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
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ProductCarePeriod item)
        {
            // With no try block here, network failures and cancellations propagate to the caller
            // as exceptions.
            if (item == null)
                return false;

            string serializedItem = JsonConvert.SerializeObject(item);
            StringContent content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            // item.Id has to match the server's record, since it selects the row that gets
            // overwritten.
            HttpResponseMessage response = await client.PutAsync($"/api/ProductCarePeriod/{item.Id}", content);

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Deletes an item via the REST API
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            // A Guid always formats to 36 characters, so this never returns false; Guid.Empty is
            // still sent.
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // This relative path lacks the leading slash used elsewhere, and resolves the same way
            // only when the base address is the host root.
            HttpResponseMessage response = await client.DeleteAsync($"api/ProductCarePeriod/{id}");

            return response.IsSuccessStatusCode;
        }

        #endregion

        #region Gets

        /// <summary>
        /// Get a single item via the REST API
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_ProductCarePeriod> GetItemAsync(Guid id)
        {
            JalmeBex_T_ProductCarePeriod item;
            // No catch here, so a 404 or a network error throws an HttpRequestException instead of
            // returning null.
            string json = await client.GetStringAsync($"/api/ProductCarePeriod/{id}");
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_ProductCarePeriod>(json);
                return item;
            });
        }

        /// <summary>
        /// Get a single item via the REST API
        /// </summary>
        /// <param name="sObject"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_ProductCarePeriod> GetItemAsync(string sObject = "")
        {
            JalmeBex_T_ProductCarePeriod item;
            // An empty argument asks for the collection URL and then tries to read it as one
            // object.
            var sAddress = "/api/ProductCarePeriod" + "/" + sObject;
            string json = await client.GetStringAsync(sAddress);
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_ProductCarePeriod>(json);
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
        public async Task<JalmeBex_T_ProductCarePeriod> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            JalmeBex_T_ProductCarePeriod item;
            // Every separator is always written, so blank parts still leave empty segments, such
            // as "/api/ProductCarePeriod/x//".
            var sAddress = "/api/ProductCarePeriod" + "/" + sObjectA + "/" + sObjectB + "/" + sObjectC;
            string json = await client.GetStringAsync(sAddress);
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_ProductCarePeriod>(json);
                return item;
            });
        }

        /// <summary>
        /// Get a single item via the REST API
        /// </summary>
        /// <param name="sObjectArray"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_ProductCarePeriod> GetItemAsync(string[] sObjectArray)
        {
            JalmeBex_T_ProductCarePeriod item;
            // Each element of sObjectArray becomes one path segment of the request.
            string json = await client.GetStringAsync("/api/ProductCarePeriod/" + string.Join("/", sObjectArray ?? new string[0]));
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_ProductCarePeriod>(json);
                return item;
            });
        }

        /// <summary>
        /// Get a list of items via the REST API
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<JalmeBex_T_ProductCarePeriod>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync($"/api/ProductCarePeriod");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductCarePeriod>>(json);
                });
            }
            catch
            {
            }

            // A null result covers both network and JSON errors; no exception detail is kept.
            return null;
        }

        /// <summary>
        /// Get a list of items via the REST API
        /// </summary>
        /// <param name="sObject"></param>
        /// <returns></returns>
        public async Task<IEnumerable<JalmeBex_T_ProductCarePeriod>> GetItemsAsync(string sObject = "")
        {
            try
            {
                // A bare call to GetItemsAsync() binds to the parameterless overload, so this
                // default applies only when the argument is named.
                var sAddress = "/api/ProductCarePeriod" + "/" + sObject;
                string json = await client.GetStringAsync(sAddress);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductCarePeriod>>(json);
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
        public async Task<IEnumerable<JalmeBex_T_ProductCarePeriod>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var sAddress = "/api/ProductCarePeriod" + "/" + sObjectA + "/" + sObjectB + "/" + sObjectC;
                string json = await client.GetStringAsync(sAddress);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductCarePeriod>>(json);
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
        public async Task<IEnumerable<JalmeBex_T_ProductCarePeriod>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                string json = await client.GetStringAsync("/api/ProductCarePeriod/" + string.Join("/", sObjectArray ?? new string[0]));
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductCarePeriod>>(json);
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
        public async Task<IEnumerable<JalmeBex_T_ProductCarePeriod>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // DateTime is sent as dd-MM-yyyy HH:mm:ss, so each date stays one path segment.
                var sAddress = "/api/ProductCarePeriod" + "/" + fromDate.ToString("dd-MM-yyyy HH:mm:ss") + "/" + toDate.ToString("dd-MM-yyyy HH:mm:ss") + "/" + sObject;
                string json = await client.GetStringAsync(sAddress);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductCarePeriod>>(json);
                });
            }
            catch
            {
            }

            return null;
        }
        #endregion

        /// <summary>
        /// This class describes a {"rows": [...]} payload; no method in this store parses into it.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<sApp.Models.JalmeBex_T_ProductCarePeriod> rows { get; set; }

            public ItemList()
            {

            }
        }
    }
}
