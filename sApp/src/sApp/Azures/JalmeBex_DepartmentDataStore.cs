/*
 * Sends department records to and from a REST backend over HTTP, using Json.NET for the JSON
 * bodies. One HttpClient is built in the constructor with the backend URL as its base address, and
 * every call shares it. Writes use POST or PUT with a JSON body, and deletes send a DELETE for an
 * id. Reads send a GET to a path under /api/Department, built from an id, one to three string
 * segments, a string array or a date range. Single-item reads let HTTP and parse errors reach the
 * caller, while list reads and AddItemAsync turn any failure into null.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using sApp.Models;
using Syncfusion.XForms.ProgressBar;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace sApp.Azures
{
    /// <summary>
    /// Implements the data-store interface for department records by turning each operation into
    /// one HTTP request against the backend.
    /// </summary>
    public class JalmeBex_DepartmentDataStore : JalmeBex_IDataStore<JalmeBex_T_Department>
    {

        /// <summary>
        /// Each store instance creates its own client and reuses it for every request. HttpClient
        /// rejects a change to BaseAddress after the first request has been sent, so it must stay
        /// set only in the constructor.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_Department> items;

        public JalmeBex_DepartmentDataStore()
        {
            client = new HttpClient();
            // The trailing slash lets a relative path, such as the one in DeleteItemAsync, append
            // to the base path instead of replacing its last segment. Paths that begin with "/"
            // resolve against the host alone, which drops any path in the base address.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }



        /// <summary>
        /// Posts the item as JSON and returns the reply body parsed into a department, not the
        /// argument. A null item, a non-success status, a network error and unparsable JSON all
        /// give null, so callers cannot tell these cases apart.
        /// </summary>
        public async Task<JalmeBex_T_Department> AddItemAsync(JalmeBex_T_Department item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }
                else
                {
                    var serializedItem = JsonConvert.SerializeObject(item);

                    var content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PostAsync($"/api/Department", content);
                    if (response.IsSuccessStatusCode)
                    {
                        string json = response.Content.ReadAsStringAsync().Result;
                        // Parsing runs on a thread-pool task, away from the calling context.
                        return await Task.Run(() =>
                        {
                            return JsonConvert.DeserializeObject<JalmeBex_T_Department>(json);
                        });
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Sends a PUT to /api/Department/{Id} and reports only whether the status was 2xx. There
        /// is no try/catch here, so a transport failure reaches the caller as an exception, while a
        /// rejected update simply returns false.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_Department item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/Department/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Sends a DELETE for the id and returns whether the status was 2xx. Transport errors reach
        /// the caller uncaught.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/Department/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// GetStringAsync throws on an error status, and nothing here catches it, so a failed
        /// lookup surfaces as an exception rather than as null.
        /// </summary>
        public async Task<JalmeBex_T_Department> GetItemAsync(Guid id)
        {
            string json = await client.GetStringAsync($"/api/Department/{id}");


            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Department>(json);
            });
        }

        /// <summary>
        /// With the default empty string, the request goes to "/api/Department/", the base of the
        /// list reads. Parsing succeeds only if the body there holds a single object.
        /// </summary>
        public async Task<JalmeBex_T_Department> GetItemAsync(string sObject="")
        {
            string json = await client.GetStringAsync($"/api/Department/" + sObject);


            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Department>(json);
            });
        }

        /// <summary>
        /// Segments are joined with "/" even when empty, so ("a", "", "") requests
        /// "/api/Department/a//". Segments are not escaped here, so a "/" inside a value adds a
        /// path level.
        /// </summary>
        public async Task<JalmeBex_T_Department> GetItemAsync(string sObjectA="", string sObjectB="", string sObjectC="")
        {
            string json = await client.GetStringAsync($"/api/Department/"+sObjectA+"/"+ sObjectB + "/"+ sObjectC);


            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Department>(json);
            });
        }

        /// <summary>
        /// ["x", "y"] becomes "/api/Department/x/y". A null array makes string.Join throw, and with
        /// no catch the exception reaches the caller.
        /// </summary>
        public async Task<JalmeBex_T_Department> GetItemAsync(string[] sObjectArray)
        {
            string json = await client.GetStringAsync($"/api/Department/" + string.Join("/", sObjectArray));


            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_Department>(json);
            });
        }


        /// <summary>
        /// Fetches the whole collection. A call with no arguments binds here because this overload
        /// needs no defaults filled in. Any HTTP or JSON failure gives null rather than an empty
        /// sequence.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Department>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync($"/api/Department");

                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Department>>(json);
                });
            }
            catch
            {
                return null;
            }
        }




        /// <summary>
        /// Passing "" requests "/api/Department/" with a trailing slash, a different path string
        /// from the parameterless overload. Errors become null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Department>> GetItemsAsync(string sObject="")
        {
            try
            {
                string json = await client.GetStringAsync("/api/Department/" + sObject);

                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Department>>(json);
                });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds its path the same way as the three-part GetItemAsync, but returns null on any
        /// failure instead of throwing.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Department>> GetItemsAsync(string sObjectA="", string sObjectB="", string sObjectC="")
        {
            try
            {
                string json = await client.GetStringAsync("/api/Department/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Department>>(json);
                });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_Department>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array is replaced by an empty one, so the request falls back to
                // "/api/Department/" rather than failing in string.Join.
                string json = await client.GetStringAsync("/api/Department/" + string.Join("/", sObjectArray ?? new string[0]));


                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Department>>(json);
                });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_Department>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject="")
        {
            try
            {
                // In the custom format, ':' stands for the current culture's time separator, while
                // '-' and the space are literal. HH gives a 24-hour clock, and the dates are sent
                // as given, with no conversion between local time and UTC. An empty sObject leaves
                // a trailing "/".
                string json = await client.GetStringAsync($"/api/Department/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Department>>(json);
                });
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Holds a sequence of departments under a property named rows, the shape of a JSON object
        /// such as {"rows": [...]}.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_Department> rows { get; set; }
        }

    }
}
