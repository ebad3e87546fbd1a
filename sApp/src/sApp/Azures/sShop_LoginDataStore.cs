/*
 * Looks a user up by name and password with a GET on the backend's User endpoint and parses the
 * JSON reply into an sShop_T_User, using one HttpClient per instance.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using sApp.Models;

namespace sApp.Azures
{
    public class sShop_LoginDataStore : sShop_IDataStoreForLogin<sShop_T_User>
    {
        HttpClient client;
        IEnumerable<sShop_T_User> items;

        public sShop_LoginDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public class ItemList
        {
            public IEnumerable<sShop_T_User> rows { get; set; }


        }

        public async Task<sShop_T_User> GetItemAsync(string name, string password)
        {
            // Null inputs become empty path segments, and EscapeDataString keeps a slash or space
            // in either value from changing the path; a non-success status makes GetStringAsync
            // throw.
            string json = await client.GetStringAsync($"/api/User/{Uri.EscapeDataString(name ?? string.Empty)}/{Uri.EscapeDataString(password ?? string.Empty)}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_User>(json));
        }

    }
}
