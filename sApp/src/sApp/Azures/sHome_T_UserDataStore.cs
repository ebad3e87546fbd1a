/*
 * Handles user records through the backend's /api/User REST endpoint, holding one HttpClient per
 * instance and converting to and from JSON with Json.NET. POST creates a user, PUT updates one by
 * Id, DELETE removes one by Guid, and GET reads by a Guid, one to three strings, a string array or
 * a pair of dates. No state beyond the client is shared, so there is no required call order. Null
 * is the failure result of AddItemAsync and the list reads, false that of updates and deletes,
 * while single-item reads throw.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace sApp.Azures
{
    public class sHome_T_UserDataStore : sHome_IDataStore<sApp.Models.sHome_T_User>
    {
        HttpClient client;
        IEnumerable<sApp.Models.sHome_T_User> items;

        public sHome_T_UserDataStore()
        {
            // The base address is App.AzureBackendUrl plus '/'. Requests whose path starts with
            // '/' resolve against the host root, while the delete path, lacking that slash,
            // resolves under the base path.
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Posts the user as UTF-8 JSON and returns the user the server sends back, parsed from the
        /// response body. A null item, a non-success status or any thrown exception gives null.
        /// </summary>
        public async Task<Models.sHome_T_User> AddItemAsync(Models.sHome_T_User item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);
                var response = await client.PostAsync($"/api/User", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    string result = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_User>(result));
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gives the success flag of the PUT and ignores the body. Exceptions raised while sending
        /// are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(Models.sHome_T_User item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var response = await client.PutAsync($"/api/User/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            // A relative path without a leading slash, so it resolves below the base address's
            // path.
            var response = await client.DeleteAsync($"api/User/{id}");

            return response.IsSuccessStatusCode;
        }

        public async Task<Models.sHome_T_User> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/User/{id}");

            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_User>(json));
        }

        public async Task<Models.sHome_T_User> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/User/" + sObject);

            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_User>(json));
        }

        /// <summary>
        /// For example, GetItemAsync("p", "q") binds here and asks for /api/User/p/q/ with a
        /// trailing slash. One string alone binds to the single-string overload, since it needs no
        /// defaults.
        /// </summary>
        public async Task<Models.sHome_T_User> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/User/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_User>(json));
        }

        public async Task<Models.sHome_T_User> GetItemAsync(string[] sObjectArray)
        {
            // Segments are joined with '/', so { "p", "q" } requests /api/User/p/q. Errors are not
            // caught.
            var json = await client.GetStringAsync("/api/User/" + string.Join("/", sObjectArray));

            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_User>(json));
        }

        public async Task<IEnumerable<Models.sHome_T_User>> GetItemsAsync()
        {
            try
            {
                // Any exception becomes null, indistinguishable from a response body that is the
                // JSON null literal.
                var json = await client.GetStringAsync($"/api/User");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_User>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/User/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_User>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/User/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_User>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array counts as empty, giving the path /api/User/.
                var json = await client.GetStringAsync("/api/User/" + string.Join("/", sObjectArray ?? new string[0]));

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<Models.sHome_T_User>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Both dates are written as day-month-year and a 24-hour time. With no culture
                // supplied, ':' is the current culture's time separator.
                var json = await client.GetStringAsync($"/api/User/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sApp.Models.sHome_T_User>>(json));
            }
            catch
            {
                return null;
            }
        }

        public class ItemList
        {
            public IEnumerable<sApp.Models.sHome_T_User> rows { get; set; }
        }
    }
}
