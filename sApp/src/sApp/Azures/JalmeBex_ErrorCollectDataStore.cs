/*
 * Sends error-collection records to and from a REST backend over HTTP, with Json.NET turning them
 * into and out of JSON. The constructor creates one HttpClient whose base address is the backend
 * URL, and every method uses that client. Adds and updates send the record as a JSON body, a
 * delete targets an id, and reads build a GET path under /api/ErrorCollect from an id, string
 * segments, an array or two dates. Reads of a single record pass failures up as exceptions, while
 * AddItemAsync and the list reads swallow them and return null.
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
    /// Implements the data-store interface for error-collection records, with one HTTP request per
    /// operation.
    /// </summary>
    public class JalmeBex_ErrorCollectDataStore : JalmeBex_IDataStore<JalmeBex_T_ErrorCollect>
    {

        /// <summary>
        /// One client per store instance, shared by all of its calls. The base address is fixed
        /// before any request, because HttpClient refuses to change it afterwards.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ErrorCollect> items;

        public JalmeBex_ErrorCollectDataStore()
        {
            client = new HttpClient();
            // The trailing "/" matters for the DeleteItemAsync path, which has no leading slash
            // and so is appended to the base path. The other routes start with "/" and resolve
            // from the host.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }




        /// <summary>
        /// Returns the record the backend sends back after the POST, parsed from the response body.
        /// Null comes back for a null argument, a non-2xx status, a network failure or bad JSON
        /// alike.
        /// </summary>
        public async Task<JalmeBex_T_ErrorCollect> AddItemAsync(JalmeBex_T_ErrorCollect item)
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

                    HttpResponseMessage response = await client.PostAsync($"/api/ErrorCollect", content);
                    // Only a 2xx status reads the body; any other status gives null without
                    // reading it.
                    if (response.IsSuccessStatusCode)
                    {
                        string json = response.Content.ReadAsStringAsync().Result;
                        // Deserialization is moved onto a thread-pool task before its result is
                        // awaited.
                        return await Task.Run(() =>
                        {
                            return JsonConvert.DeserializeObject<JalmeBex_T_ErrorCollect>(json);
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
        /// Returns false without sending anything when the item or its Id is null; otherwise the
        /// result is whether the PUT got a 2xx status. Exceptions from the request are not caught
        /// here.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ErrorCollect item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/ErrorCollect/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Returns whether the DELETE got a 2xx status; a network failure throws to the caller.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/ErrorCollect/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// An error status makes GetStringAsync throw, and the exception passes through uncaught.
        /// </summary>
        public async Task<JalmeBex_T_ErrorCollect> GetItemAsync(Guid id)
        {
            string json = await client.GetStringAsync($"/api/ErrorCollect/{id}");
            

            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ErrorCollect>(json);
            });
        }

        /// <summary>
        /// The string is appended as is, so "" requests "/api/ErrorCollect/" and the body there
        /// must be a single JSON object to parse.
        /// </summary>
        public async Task<JalmeBex_T_ErrorCollect> GetItemAsync(string sObject = "")
        {
            string json = await client.GetStringAsync($"/api/ErrorCollect/" + sObject);


            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ErrorCollect>(json);
            });
        }

        /// <summary>
        /// Empty parts still add their separators: ("x", "y", "") requests
        /// "/api/ErrorCollect/x/y/".
        /// </summary>
        public async Task<JalmeBex_T_ErrorCollect> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            string json = await client.GetStringAsync($"/api/ErrorCollect/" + sObjectA + "/" + sObjectB + "/" + sObjectC);


            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ErrorCollect>(json);
            });
        }

        /// <summary>
        /// The elements are joined with "/" in order, so ["a", "b", "c"] gives
        /// "/api/ErrorCollect/a/b/c". A null array throws, since this overload has no catch.
        /// </summary>
        public async Task<JalmeBex_T_ErrorCollect> GetItemAsync(string[] sObjectArray)
        {
            string json = await client.GetStringAsync($"/api/ErrorCollect/" + string.Join("/", sObjectArray));


            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ErrorCollect>(json);
            });
        }


        /// <summary>
        /// Reads the full list. A call with no arguments picks this overload over the ones with
        /// optional parameters. Any failure returns null, so callers should check for null before
        /// enumerating.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ErrorCollect>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync($"/api/ErrorCollect");

                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorCollect>>(json);
                });
            }
            catch
            {
                return null;
            }
        }



        /// <summary>
        /// Same path building as the one-string GetItemAsync, but a failed request or parse gives
        /// null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ErrorCollect>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/ErrorCollect/" + sObject);

                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorCollect>>(json);
                });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Joins three segments the same way as the matching GetItemAsync and turns any error into
        /// null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ErrorCollect>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/ErrorCollect/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorCollect>>(json);
                });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ErrorCollect>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // Substituting an empty array turns a null argument into a request to
                // "/api/ErrorCollect/"; without it, string.Join would throw and the catch would
                // return null.
                string json = await client.GetStringAsync("/api/ErrorCollect/" + string.Join("/", sObjectArray ?? new string[0]));

               
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorCollect>>(json);
                });
            }
            catch
            {
                return null;
            }
        }

        


        /// <summary>
        /// Both dates are sent as dd-MM-yyyy HH:mm:ss. For example, the path takes the form
        /// "/api/ErrorCollect/02-01-2020 15:04:05/03-01-2020 15:04:05/".
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ErrorCollect>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The ':' in the format string is replaced by the current culture's time
                // separator, so the culture decides that character. The dates keep whatever time
                // zone the caller passed, since no conversion is made.
                string json = await client.GetStringAsync($"/api/ErrorCollect/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorCollect>>(json);
                });
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Wraps a sequence of error-collection records in a rows property, matching a JSON object
        /// whose rows member is an array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ErrorCollect> rows { get; set; }
        }

    }
}
