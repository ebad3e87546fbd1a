using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using elviZo.Models;

namespace elviZo.Azures
{
    /// <summary>
    /// Data store for customers. All calls go to the api/Customer routes, and the list reads return
    /// null on any failure.
    /// </summary>
    public class sStore_Client_CustomerDataStore : sStore_Client_IDataStore<sStore_T_Customer>
    {

        HttpClient client;

        IEnumerable<sStore_T_Customer> items;

        public class ItemList
        {
            public IEnumerable<sStore_T_Customer> rows { get; set; }
        }

        public sStore_Client_CustomerDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region INSERT
        public async Task<sStore_T_Customer> AddItemAsync(sStore_T_Customer item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }
                var serializedItem = JsonConvert.SerializeObject(item);
                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                // Insert returns the customer echoed by the server, which may carry server-set
                // fields, or null on any failure.
                response = await client.PostAsync($"/api/Customer", content);
                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<sStore_T_Customer>(json);
                    });
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion


        #region UPDATE
        public async Task<bool> UpdateItemAsync(sStore_T_Customer item)
        {
            // An item or Id that is null returns false without a request. Exceptions from PutAsync
            // are not caught.
            if (item == null || item.Id == null)
            {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");
            HttpResponseMessage response = null;
            response = await client.PutAsync($"/api/Customer/{item.Id}", content);

            return response.IsSuccessStatusCode;
        }
        #endregion


        #region DELETE
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            // Guid.ToString is never empty, so every id is sent.
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }

            var response = await client.DeleteAsync($"api/Customer/{id}");

            return response.IsSuccessStatusCode;
        }
        #endregion


        #region READ ID
        public async Task<sStore_T_Customer> GetItemAsync(Guid id)
        {
            var getdata = await client.GetStringAsync($"/api/Customer/{id}");

            var json = getdata;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sStore_T_Customer>(json);
            });
        }

        public async Task<sStore_T_Customer> GetItemAsync(String sObject="")
        {
            // With the default empty string this requests "/api/Customer/". A list reply would
            // then fail to parse as one customer and throw.
            var getdata = await client.GetStringAsync($"/api/Customer/{sObject}");

            var json = getdata;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sStore_T_Customer>(json);
            });
        }

        /// <summary>
        /// Each part fills one path segment, so empty parts leave empty segments, as in
        /// "/api/Customer///".
        /// </summary>
        public async Task<sStore_T_Customer> GetItemAsync(String sObjectA = "", String sObjectB = "", String sObjectC = "")
        {
            var getdata = await client.GetStringAsync($"/api/Customer/{sObjectA}/{sObjectB}/{sObjectC}");

            var json = getdata;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sStore_T_Customer>(json);
            });
        }

        /// <summary>
        /// The array items are the path segments after the controller.
        /// </summary>
        public async Task<sStore_T_Customer> GetItemAsync(String[] sObjectArray)
        {
            var getdata = await client.GetStringAsync($"/api/Customer/" + string.Join("/", sObjectArray));

            var json = getdata;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sStore_T_Customer>(json);
            });
        }

        #endregion


        #region READ LIST
        public async Task<IEnumerable<sStore_T_Customer>> GetItemsAsync()
        {
            try
            {
                var getdata = await client.GetStringAsync($"/api/Customer");

                var json = getdata;
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Customer>>(json);
                });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<sStore_T_Customer>> GetItemsAsync(String sObject = "")
        {
            try
            {
                var getdata = await client.GetStringAsync($"/api/Customer/{sObject}");

                var json = getdata;
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Customer>>(json);
                });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<sStore_T_Customer>> GetItemsAsync(String sObjectA = "", String sObjectB = "", String sObjectC = "")
        {
            try
            {
                var getdata = await client.GetStringAsync($"/api/Customer/{sObjectA}/{sObjectB}/{sObjectC}");

                var json = getdata;
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Customer>>(json);
                });
            }
            catch { return null; }
        }

        /// <summary>
        /// The array items are the path segments after the controller.
        /// </summary>
        public async Task<IEnumerable<sStore_T_Customer>> GetItemsAsync(String[] sObjectArray)
        {
            try
            {
                var getdata = await client.GetStringAsync($"/api/Customer/" + string.Join("/", sObjectArray ?? new string[0]));

                var json = getdata;
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Customer>>(json);
                });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<sStore_T_Customer>> GetItemsAsync(DateTime fromDate, DateTime toDate, String sObject = "")
        {
            try
            {
                // The DateTime values format as dd-MM-yyyy HH:mm:ss, the backend's format, so each
                // date stays one path segment.
                var getdata = await client.GetStringAsync($"/api/Customer/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                var json = getdata;
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_Customer>>(json);
                });
            }
            catch { return null; }
        }

        #endregion
    }
}
