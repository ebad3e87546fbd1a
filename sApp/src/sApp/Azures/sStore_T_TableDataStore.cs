/*
 * Sends table records to and from a REST backend as JSON over HTTP, for creating, reading,
 * updating and deleting them. Each method builds a path under /api/Table and sends it through the
 * one HttpClient made in the constructor. Reads deserialize the body with Json.NET on a
 * thread-pool task. AddItemAsync and the list reads that send a request catch every exception and
 * return null. Update and Delete report the status as a bool, and the single-item reads let
 * request and parse exceptions reach the caller. The only shared state is the client and its base
 * address, so no call order is needed after construction.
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
    public class sStore_T_TableDataStore : sStore_IDataStore<sStore_Table>
    {
        /// <summary>
        /// Created once per store instance; every method sends through it, so all requests share
        /// its base address and any defaults set on it.
        /// </summary>
        HttpClient client;
        IEnumerable<sStore_Table> items;

        public sStore_T_TableDataStore()
        {
            client = new HttpClient();

            // The trailing slash makes relative paths without a leading slash append to the base
            // path: with a base ending in ".../app/", "api/Table/1" becomes ".../app/api/Table/1".
            // A path starting with "/" resolves from the host root and drops "app".
            client.BaseAddress = new Uri(App.AzureBackendUrl + "/");
        }

        /// <summary>
        /// Describes a JSON object whose rows property holds the records; the methods below
        /// deserialize bare arrays and single objects instead.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<sStore_Table> rows { get; set; }
            public ItemList() { }
        }

        /// <summary>
        /// Posts the item as JSON and returns the deserialized response body. A null item returns
        /// null before any request, and a non-success status or any exception, from the network or
        /// from parsing, also yields null, so callers cannot tell these cases apart.
        /// </summary>
        public async Task<sStore_Table> AddItemAsync(sStore_Table item)
        {
            try
            {

                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync("/api/Table", content);

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    // Parsing runs on a thread-pool thread rather than on the caller's context.
                    var result = await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<sStore_Table>(json);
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
        /// PUTs the whole item to /api/Table/{Id} and returns whether the status was a success
        /// code. A null item or Id returns false without a request, and network exceptions are not
        /// caught here.
        /// </summary>
        public async Task<bool> UpdateItemAsync(sStore_Table item)
        {

            if (item == null || item.Id == null)
            {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);
            var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PutAsync(string.Format("/api/Table/{0}", item.Id), content);
            
                return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }

            // This path has no leading slash, so it is appended to the base address path, while
            // the other methods resolve from the host root. The two agree only when the base
            // address has no path of its own.
            var response = await client.DeleteAsync(string.Format("api/Table/{0}", id));

            return response.IsSuccessStatusCode;
        }

        public async Task<sStore_Table> GetItemAsync(Guid id)
        {
           
                // GetStringAsync throws HttpRequestException on a non-success status; with no try
                // block, that and any JSON error propagate to the caller.
                string json = await client.GetStringAsync(string.Format("/api/Table/{0}", id));

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<sStore_Table>(json);
                });
                return result;
            
        }

        /// <summary>
        /// A call with exactly one string argument binds here rather than to the three-string
        /// overload, because C# prefers the candidate that needs no default values filled in. An
        /// empty sObject requests /api/Table/.
        /// </summary>
        public async Task<sStore_Table> GetItemAsync(string sObject = "")
        {
           
                string json = await client.GetStringAsync("/api/Table/" + sObject);

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<sStore_Table>(json);
                });

                return result;
            
        }



        public async Task<sStore_Table> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            
                // Empty parts still add their slashes, so ("a", "b") requests /api/Table/a/b/ with
                // a trailing slash.
                string json = await client.GetStringAsync("/api/Table/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<sStore_Table>(json);
                });
                return result;
           
        }


        public async Task<sStore_Table> GetItemAsync(string[] sObjectArray)
        {
            
                // Segments are joined with "/", so {"x", "y"} requests /api/Table/x/y. A null
                // array makes string.Join throw before any request, and that exception reaches the
                // caller.
                string json = await client.GetStringAsync("/api/Table/" + string.Join("/", sObjectArray));

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<sStore_Table>(json);
                });
                return result;
            
        }




        /// <summary>
        /// Returns null rather than an empty sequence on any failure, including a non-success
        /// status or a body that is not a JSON array of records, so callers must check for null.
        /// </summary>
        public async Task<IEnumerable<sStore_Table>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync("/api/Table");
                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_Table>>(json);
                });
                return result;
            }
            catch
            {
                return null;
            }
        }



        public async Task<IEnumerable<sStore_Table>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/Table/" + sObject);

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_Table>>(json);
                });
                return result;
            }
            catch
            {
                return null;
            }
        }


        public async Task<IEnumerable<sStore_Table>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/Table/" + sObjectA + "/" + sObjectB + "/" + sObjectC);


                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_Table>>(json);
                });
                return result;
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<sStore_Table>> GetItemsAsync(string[] sObjectArray)
        {

            try
            {
                // A null array is replaced by an empty one, giving /api/Table/ instead of an
                // exception.
                string json = await client.GetStringAsync("/api/Table/" + string.Join("/", sObjectArray ?? new string[0]));

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_Table>>(json);
                });
                return result;
            }
            catch
            {
                return null;
            }


         
        }


        public async Task<IEnumerable<sStore_Table>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Both dates use day-month-four-digit-year followed by 24-hour time, so the server
                // must parse that exact layout. The ':' in the pattern is the current culture's
                // time separator, and the space between date and time sits inside the path
                // segment.
                string json = await client.GetStringAsync(string.Format("/api/Table/{0}/{1}/{2}", fromDate.ToString("dd-MM-yyyy HH:mm:ss"), toDate.ToString("dd-MM-yyyy HH:mm:ss"), sObject));

                var result = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<sStore_Table>>(json);
                });

                return result;

            }
            catch
            {
                return null;
            }
        }
        public Task<IEnumerable<sStore_Table>> GetItemsAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
