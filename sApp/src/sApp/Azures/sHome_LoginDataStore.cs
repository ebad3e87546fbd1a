/*
 * Fetches one user record by putting a name and a password into the path of a GET on the backend's
 * /api/User endpoint, then parsing the JSON reply with Json.NET on the thread pool. A non-success
 * status makes GetStringAsync throw, and nothing here catches it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace sApp.Azures
{
    public class sHome_LoginDataStore : sHome_IDataStoreForLogin<sApp.Models.sHome_T_User>
    {
        HttpClient client;
        IEnumerable<sApp.Models.sHome_T_User> items;

        public sHome_LoginDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<Models.sHome_T_User> GetItemAsync(string name, string password)
        {
            var json = await client.GetStringAsync("/api/User/" + name + "/" + password);
            return await Task.Run(() => JsonConvert.DeserializeObject<sApp.Models.sHome_T_User>(json));
        }

        public class ItemList
        {
            public IEnumerable<sApp.Models.sHome_T_User> rows { get; set; }
        }
    }
}
