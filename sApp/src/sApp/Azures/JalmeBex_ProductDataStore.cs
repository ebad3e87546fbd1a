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
    /// Data store for products on /api/Product; its list routes differ from the other stores by
    /// appending "All" or dropping the third segment.
    /// </summary>
    public class JalmeBex_ProductDataStore : JalmeBex_IDataStore<JalmeBex_T_Product>
    {
        HttpClient client;
        IEnumerable<JalmeBex_T_Product> items;

        public JalmeBex_ProductDataStore()
        {
            client = new HttpClient();
            // With the trailing slash, relative paths are appended below the backend URL instead
            // of replacing its last segment.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region Adds/Updates/Deletes

        /// <summary>
        /// Adds a new item to the database via the REST API
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_Product> AddItemAsync(JalmeBex_T_Product item)
        {
            // Every failure inside, including deserialisation, yields null with the cause
            // discarded.
            try
            {
                if (item == null)
                    return null;

                string serializedItem = JsonConvert.SerializeObject(item);
                StringContent content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync($"/api/Product", content);

                if (response.IsSuccessStatusCode)
                {
                    // Result waits synchronously for the response body.
                    string json = response.Content.ReadAsStringAsync().Result;
                    await Task.Run(() =>
                    {
                        // The server's copy of the item is returned, not the one passed in.
                        item = JsonConvert.DeserializeObject<JalmeBex_T_Product>(json);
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
        public async Task<bool> UpdateItemAsync(JalmeBex_T_Product item)
        {
            // Exceptions from PutAsync are not caught, unlike in AddItemAsync.
            if (item == null)
                return false;

            string serializedItem = JsonConvert.SerializeObject(item);
            StringContent content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PutAsync($"/api/Product/{item.Id}", content);

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Deletes an item via the REST API
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            // This test can never be true for a Guid, so the request is always sent.
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            HttpResponseMessage response = await client.DeleteAsync($"api/Product/{id}");

            return response.IsSuccessStatusCode;
        }

        #endregion

        #region Gets

        /// <summary>
        /// Get a single item via the REST API
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_Product> GetItemAsync(Guid id)
        {
            JalmeBex_T_Product item;
            // Uncaught HTTP errors from GetStringAsync propagate to the caller.
            string json = await client.GetStringAsync($"/api/Product/{id}");
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_Product>(json);
                return item;
            });
        }

        /// <summary>
        /// Get a single item via the REST API
        /// </summary>
        /// <param name="sObject"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_Product> GetItemAsync(string sObject = "")
        {
            JalmeBex_T_Product item;
            var sAddress = "/api/Product" + "/" + sObject;
            string json = await client.GetStringAsync(sAddress);
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_Product>(json);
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
        public async Task<JalmeBex_T_Product> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            JalmeBex_T_Product item;
            var sAddress = "/api/Product" + "/" + sObjectA + "/" + sObjectB + "/" + sObjectC;
            string json = await client.GetStringAsync(sAddress);
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_Product>(json);
                return item;
            });
        }

        /// <summary>
        /// Get a single item via the REST API
        /// </summary>
        /// <param name="sObjectArray"></param>
        /// <returns></returns>
        public async Task<JalmeBex_T_Product> GetItemAsync(string[] sObjectArray)
        {
            JalmeBex_T_Product item;
            // The array items become the path segments of the request.
            string json = await client.GetStringAsync($"/api/Product/" + string.Join("/", sObjectArray));
            return await Task.Run(() =>
            {
                item = JsonConvert.DeserializeObject<JalmeBex_T_Product>(json);
                return item;
            });
        }

        /// <summary>
        /// Get a list of items via the REST API
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<JalmeBex_T_Product>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Product");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Product>>(json);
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
        /// <param name="sObject"></param>
        /// <returns></returns>
        public async Task<IEnumerable<JalmeBex_T_Product>> GetItemsAsync(string sObject = "")
        {
            try
            {
                // This route ends in "All"; for example, "abc" gives "/api/Product/abc/All".
                var sAddress = "/api/Product" + "/" + sObject + "/" + "All";
                string json = await client.GetStringAsync(sAddress);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Product>>(json);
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
        public async Task<IEnumerable<JalmeBex_T_Product>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                // sObjectC is dropped; only two segments are sent, for example "/api/Product/a/b".
                var sAddress = "/api/Product" + "/" + sObjectA + "/" + sObjectB;
                string json = await client.GetStringAsync(sAddress);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Product>>(json);
                });
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Get a list of items via the REST API
        /// </summary>
        /// <param name="sObjectArray"></param>
        /// <returns></returns>
        public async Task<IEnumerable<JalmeBex_T_Product>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // The array items become the path segments of the request.
                string json = await client.GetStringAsync($"/api/Product/{string.Join("/", sObjectArray ?? new string[0])}");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Product>>(json);
                });
            }
            catch (Exception)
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
        public async Task<IEnumerable<JalmeBex_T_Product>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates are sent as dd-MM-yyyy HH:mm:ss, one path segment each, and an empty
                // sObject leaves a trailing slash.
                var sAddress = "/api/Product" + "/" + fromDate.ToString("dd-MM-yyyy HH:mm:ss") + "/" + toDate.ToString("dd-MM-yyyy HH:mm:ss") + "/" + sObject;
                string json = await client.GetStringAsync(sAddress);
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Product>>(json);
                });
            }
            catch
            {
            }

            return null;
        }
        #endregion

        /// <summary>
        /// A shape for a JSON object with a "rows" list of products; the list calls here expect a
        /// bare array instead.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<sApp.Models.JalmeBex_T_Product> rows { get; set; }

            public ItemList()
            {

            }
        }
    }
}
