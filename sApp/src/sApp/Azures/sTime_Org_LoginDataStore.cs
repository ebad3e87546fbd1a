/*
 * Looks up one staff record by name and password through the REST backend, placing both as escaped
 * path segments under /api/Staff. The response is parsed on a thread-pool task, and exceptions
 * from the request or parse propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Newtonsoft.Json;
using sApp.Models;
using System.Net.Http;
using sApp;

namespace sApp.Azures
{
    public class sTime_Org_LoginDataStore : sTime_IDataStoreForLogin<sTime_V_Staff>
    {
        HttpClient client;
        IEnumerable<sTime_V_Staff> items;

        public sTime_Org_LoginDataStore()
        {
            client = new HttpClient();

            client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }

        public class ItemList
        {
            public IEnumerable<sTime_V_Staff> rows { get; set; }
            public ItemList() { }
        }

 
        public async Task<sTime_V_Staff> GetItemAsync(string name, string password)
        {
            // Each value is percent-escaped so it stays a single segment, and null is sent as an
            // empty segment. A non-success status throws from GetStringAsync.
            string json = await client.GetStringAsync("/api/Staff/" + Uri.EscapeDataString(name ?? string.Empty) + "/" + Uri.EscapeDataString(password ?? string.Empty));

            var result = await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_V_Staff>(json);
            });

            return result;

        }

    }
}
