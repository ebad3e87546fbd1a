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
    /// The JalmeBex client's stock quantities, over the api/ReceiveReturnQuantity routes (the same shape as JalmeBex_Client_CustomerDataStore).
    /// </summary>
    public class JalmeBex_Client_InStockDataStore : JalmeBex_Client_IDataStore<JalmeBex_T_ReceiveReturnQuantity>
    {

        HttpClient client;

        IEnumerable<JalmeBex_T_ReceiveReturnQuantity> items;

        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ReceiveReturnQuantity> rows { get; set; }
        }

        public JalmeBex_Client_InStockDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region INSERT
        public async Task<JalmeBex_T_ReceiveReturnQuantity> AddItemAsync(JalmeBex_T_ReceiveReturnQuantity item)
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
                response = await client.PostAsync($"/api/ReceiveReturnQuantity", content);
                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveReturnQuantity>(json);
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
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ReceiveReturnQuantity item)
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
            response = await client.PutAsync($"/api/ReceiveReturnQuantity/{item.Id}", content);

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

            var response = await client.DeleteAsync($"api/ReceiveReturnQuantity/{id}");

            return response.IsSuccessStatusCode;
        }
        #endregion


        #region READ ID
        public async Task<JalmeBex_T_ReceiveReturnQuantity> GetItemAsync(Guid id)
        {
            var getdata = await client.GetStringAsync($"/api/ReceiveReturnQuantity/{id}");

            var json = getdata;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveReturnQuantity>(json);
            });
        }

        public async Task<JalmeBex_T_ReceiveReturnQuantity> GetItemAsync(String sObject="")
        {
            // With the default empty string this requests "/api/ReceiveReturnQuantity/". A list reply would
            // then fail to parse as one customer and throw.
            var getdata = await client.GetStringAsync($"/api/ReceiveReturnQuantity/{sObject}");

            var json = getdata;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveReturnQuantity>(json);
            });
        }

        public async Task<JalmeBex_T_ReceiveReturnQuantity> GetItemAsync(String sObjectA = "", String sObjectB = "", String sObjectC = "")
        {
            var getdata = await client.GetStringAsync($"/api/ReceiveReturnQuantity/{sObjectA}/{sObjectB}/{sObjectC}");

            var json = getdata;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveReturnQuantity>(json);
            });
        }

        public async Task<JalmeBex_T_ReceiveReturnQuantity> GetItemAsync(String[] sObjectArray)
        {
            var getdata = await client.GetStringAsync($"/api/ReceiveReturnQuantity");

            var json = getdata;
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ReceiveReturnQuantity>(json);
            });
        }

        #endregion


        #region READ LIST
        public async Task<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>> GetItemsAsync()
        {
            try
            {
                var getdata = await client.GetStringAsync($"/api/ReceiveReturnQuantity");

                var json = getdata;
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>>(json);
                });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>> GetItemsAsync(String sObject = "")
        {
            try
            {
                var getdata = await client.GetStringAsync($"/api/ReceiveReturnQuantity/{sObject}");

                var json = getdata;
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>>(json);
                });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>> GetItemsAsync(String sObjectA = "", String sObjectB = "", String sObjectC = "")
        {
            try
            {
                var getdata = await client.GetStringAsync($"/api/ReceiveReturnQuantity/{sObjectA}/{sObjectB}/{sObjectC}");

                var json = getdata;
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>>(json);
                });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>> GetItemsAsync(String[] sObjectArray)
        {
            try
            {
                var getdata = await client.GetStringAsync($"/api/ReceiveReturnQuantity/");

                var json = getdata;
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>>(json);
                });
            }
            catch { return null; }
        }

        public async Task<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>> GetItemsAsync(DateTime fromDate, DateTime toDate, String sObject = "")
        {
            try
            {
                // The DateTime values format with the current culture. The default format contains
                // "/" and ":", which add path segments, so the route shape depends on the device
                // locale.
                var getdata = await client.GetStringAsync($"/api/ReceiveReturnQuantity/{fromDate}/{toDate}/{sObject}");

                var json = getdata;
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ReceiveReturnQuantity>>(json);
                });
            }
            catch { return null; }
        }

        #endregion
    }
}
