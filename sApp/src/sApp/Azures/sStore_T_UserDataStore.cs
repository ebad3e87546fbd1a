/*
 * Exchanges user records with the REST backend under /api/User, serializing them as JSON in both
 * directions. All requests go through one HttpClient created in the constructor and pointed at the
 * backend base address. Response bodies are parsed with Json.NET on a thread-pool task. Add and
 * the list reads that send a request convert every exception into null, while update and delete
 * return the success status as a bool. The single-item reads pass request and parse exceptions
 * through to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using sApp.Models;
using System.Net.Http;
using XLabs.Ioc;

namespace sApp.Azures
{
    public class sStore_T_UserDataStore : sStore_IDataStore<sStore_T_User>
    {
        /// <summary>
        /// Shared by every method of this instance, so all requests use the same base address.
        /// </summary>
        HttpClient client;
        IEnumerable<sStore_T_User> items;

        public sStore_T_UserDataStore()
        {
            client = new HttpClient();

            // Appending "/" means paths without a leading slash extend the base path. Paths
            // beginning with "/", as most here do, replace the base path and keep only scheme,
            // host and port.
            client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }

        /// <summary>
        /// Models a JSON wrapper whose rows property holds users; the reads here expect a bare
        /// object or array instead.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<sStore_T_User> rows { get; set; }
            public ItemList() { }
        }

        /// <summary>
        /// A null user returns null without sending anything. Otherwise the user is POSTed as JSON
        /// and the response body is parsed into the returned user. A failed status, a network error
        /// or a parse error all give null.
        /// </summary>
        public async Task<sStore_T_User> AddItemAsync(sStore_T_User item)
        {
            try
            {

                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync("/api/User", content);

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    // Deserialization is moved onto the thread pool, off the calling context.
                    var result = await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<sStore_T_User>(json);
                    });
                    return result;
                }

                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }


        /// <summary>
        /// Rejects a null user or null Id with false before any request. Otherwise it PUTs the JSON
        /// to /api/User/{Id}; only a network exception escapes, and any status other than success
        /// gives false.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sStore_T_User item)
        {

            if (item == null || item.Id == null)
            {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PutAsync(string.Format("/api/User/{0}", item.Id), content);
            
                return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }

            // Relative to the base path because it lacks the leading slash the other User paths
            // use.
            var response = await client.DeleteAsync(string.Format("api/User/{0}", id));

            return response.IsSuccessStatusCode;
        }

        public async Task<sStore_T_User> GetItemAsync(Guid id)
        {
           
                // A non-success status makes GetStringAsync throw, and nothing here catches it.
                string json = await client.GetStringAsync(string.Format("/api/User/{0}", id));

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<sStore_T_User>(json);
                });
                return result;
            
        }

        /// <summary>
        /// A single string argument selects this overload over the three-string one, since it needs
        /// no defaults filled in. The value goes into the path unescaped, so a "/" inside it adds
        /// segments.
        /// </summary>
        public async Task<sStore_T_User> GetItemAsync(string sObject = "")
        {
           
                string json = await client.GetStringAsync("/api/User/" + sObject);

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<sStore_T_User>(json);
                });

                return result;
            
        }



        public async Task<sStore_T_User> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            
                // Every separator is written even for empty parts: ("a", "", "") requests
                // /api/User/a// .
                string json = await client.GetStringAsync("/api/User/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<sStore_T_User>(json);
                });
                return result;
           
        }


        public async Task<sStore_T_User> GetItemAsync(string[] sObjectArray)
        {
            
                // {"a", "b", "c"} becomes /api/User/a/b/c. A null array throws in string.Join,
                // outside any try block.
                string json = await client.GetStringAsync("/api/User/" + string.Join("/", sObjectArray));

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<sStore_T_User>(json);
                });
                return result;
            
        }




        /// <summary>
        /// Null signals any failure here, never an empty list, so a caller that enumerates the
        /// result must check for null first.
        /// </summary>
        public async Task<IEnumerable<sStore_T_User>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync("/api/User");
                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_User>>(json);
                });
                return result;
            }
            catch
            {
                return null;
            }
        }



        public async Task<IEnumerable<sStore_T_User>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/User/" + sObject);

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_User>>(json);
                });
                return result;
            }
            catch
            {
                return null;
            }
        }


        public async Task<IEnumerable<sStore_T_User>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/User/" + sObjectA + "/" + sObjectB + "/" + sObjectC);


                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_User>>(json);
                });
                return result;
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_T_User>> GetItemsAsync(string[] sObjectArray)
        {

            try
            {
                // Substitutes an empty array for null, so the request becomes /api/User/ rather
                // than throwing.
                string json = await client.GetStringAsync("/api/User/" + string.Join("/", sObjectArray ?? new string[0]));

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_User>>(json);
                });
                return result;
            }
            catch
            {
                return null;
            }


         
        }


        public async Task<IEnumerable<sStore_T_User>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are formatted as two-digit day, two-digit month, four-digit year, then
                // 24-hour hours, minutes and seconds. The server must accept that layout, and the
                // time separator comes from the current culture.
                string json = await client.GetStringAsync(string.Format("/api/User/{0}/{1}/{2}", fromDate.ToString("dd-MM-yyyy HH:mm:ss"), toDate.ToString("dd-MM-yyyy HH:mm:ss"), sObject));

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_T_User>>(json);
                });

                return result;

            }
            catch
            {
                return null;
            }
        }
        public Task<IEnumerable<sStore_T_User>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
