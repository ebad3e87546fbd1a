/*
 * Fetches one student record matching a name and password from the REST backend. The two values
 * become escaped path segments under /api/Student, and the JSON body is parsed on a thread-pool
 * task. Request and parse exceptions, including those from a non-success status, reach the caller.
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
    public class sTime_Client_LoginDataStore : sTime_IDataStoreForLogin<sTime_T_Student>
    {
        HttpClient client;
        IEnumerable<sTime_T_Student> items;

        public sTime_Client_LoginDataStore()
        {
            client = new HttpClient();

            client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }

        public class ItemList
        {
            public IEnumerable<sTime_T_Student> rows { get; set; }
            public ItemList() { }
        }

 
        public async Task<sTime_T_Student> GetItemAsync(string name, string password)
        {
            // Escaping keeps "/", "?" and spaces inside their own segment. A null name or password
            // becomes an empty segment, so null gives /api/Student//.
            string json = await client.GetStringAsync("/api/Student/" + Uri.EscapeDataString(name ?? string.Empty) + "/" + Uri.EscapeDataString(password ?? string.Empty));

            var result = await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sTime_T_Student>(json);
            });

            return result;

        }

    }
}
