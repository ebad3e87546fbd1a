/*
 * Sends error-fix records to and from a REST backend over HTTP, using Json.NET for serialization.
 * A single HttpClient, given the backend URL as its base address in the constructor, carries every
 * request. Writes post or put JSON and deletes target an id. Reads build paths under /api/ErrorFix
 * from an id, a tag with a fixed "all" suffix, a tag and filter, string segments, an array or a
 * date range. Overload resolution decides which route a call with one or two strings reaches. Most
 * reads return null on failure, but the Guid, three-part and array single-item reads throw.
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
    /// Implements the data-store interface for error-fix records, issuing one HTTP request per
    /// operation.
    /// </summary>
    public class JalmeBex_ErrorFixDataStore : JalmeBex_IDataStore<JalmeBex_T_ErrorFix>
    {

        /// <summary>
        /// Shared by every method of this instance. BaseAddress cannot change once a request has
        /// been sent.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ErrorFix> items;

        public JalmeBex_ErrorFixDataStore()
        {
            client = new HttpClient();
            // With the trailing slash, DeleteItemAsync's relative path extends the base path.
            // Routes starting with "/" replace the base path and keep only scheme, host and port.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }



        /// <summary>
        /// Returns the backend's parsed reply to the POST, not the item passed in. Every failure
        /// path, whether a null item, a non-2xx status, an exception or a bad body, ends in null.
        /// </summary>
        public async Task<JalmeBex_T_ErrorFix> AddItemAsync(JalmeBex_T_ErrorFix item)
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

                    HttpResponseMessage response = await client.PostAsync($"/api/ErrorFix", content);
                    if (response.IsSuccessStatusCode)
                    {
                        string json = response.Content.ReadAsStringAsync().Result;
                        // The body is parsed on a thread-pool task.
                        return await Task.Run(() =>
                        {
                            return JsonConvert.DeserializeObject<JalmeBex_T_ErrorFix>(json);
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
        /// A null item or Id returns false before any request. Otherwise the result reflects only
        /// whether the PUT status was 2xx, and exceptions from the call propagate.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ErrorFix item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var byteContent = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/ErrorFix/{item.Id}", byteContent);

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Returns whether the DELETE status was 2xx; failures of the request itself throw to the
        /// caller.
        /// </summary>
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/ErrorFix/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Has no catch, so an error status from GetStringAsync reaches the caller as an exception.
        /// </summary>
        public async Task<JalmeBex_T_ErrorFix> GetItemAsync(Guid id)
        {
            string json = await client.GetStringAsync($"/api/ErrorFix/{id}");


            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ErrorFix>(json);
            });
        }

        /// <summary>
        /// A call with a single string binds here rather than to the three-part overload, because
        /// it needs no defaults, so GetItemAsync("x") requests "/api/ErrorFix/x/all". Unlike the
        /// other single-item reads, any failure returns null.
        /// </summary>
        public async Task<JalmeBex_T_ErrorFix> GetItemAsync(string tag = "")
        {
            try
            {
                // An empty tag gives "/api/ErrorFix//all", with an empty segment.
                string json = await client.GetStringAsync($"/api/ErrorFix/{tag}/all");


                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<JalmeBex_T_ErrorFix>(json);
                });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A call with two strings binds here rather than to the three-part GetItemsAsync, so ("a",
        /// "b") requests "/api/ErrorFix/a/b", and ("a", "") ends in "/". Errors give null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ErrorFix>> GetItemsAsync(string tag = "", string filter = "")
        {
            try
            {
                string json = await client.GetStringAsync($"/api/ErrorFix/{tag}/{filter}");


                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorFix>>(json);
                });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Only a call with three strings, or with named arguments for the later parameters,
        /// reaches this overload; shorter calls bind to the tag overload. Errors are not caught.
        /// </summary>
        public async Task<JalmeBex_T_ErrorFix> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            string json = await client.GetStringAsync($"/api/ErrorFix/" + sObjectA + "/" + sObjectB + "/" + sObjectC);


            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ErrorFix>(json);
            });
        }

        /// <summary>
        /// Joins the elements with "/"; a null array throws out of this method.
        /// </summary>
        public async Task<JalmeBex_T_ErrorFix> GetItemAsync(string[] sObjectArray)
        {
            string json = await client.GetStringAsync($"/api/ErrorFix/" + string.Join("/", sObjectArray));


            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<JalmeBex_T_ErrorFix>(json);
            });
        }


        /// <summary>
        /// Fetches the whole collection and returns null on any failure. A call with no arguments
        /// binds here, since no defaults are needed.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ErrorFix>> GetItemsAsync()
        {
            try
            {
                string json = await client.GetStringAsync($"/api/ErrorFix");

                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorFix>>(json);
                });
            }
            catch
            {
                return null;
            }
        }



        /// <summary>
        /// Reached by a call with exactly one string; "" requests "/api/ErrorFix/" with a trailing
        /// slash. Errors give null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ErrorFix>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/ErrorFix/" + sObject);

                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorFix>>(json);
                });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Always adds two separators, so ("a", "", "") requests "/api/ErrorFix/a//". Any error
        /// returns null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ErrorFix>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string json = await client.GetStringAsync("/api/ErrorFix/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorFix>>(json);
                });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ErrorFix>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // A null array becomes an empty one, so the request goes to "/api/ErrorFix/"
                // instead of failing in string.Join.
                string json = await client.GetStringAsync("/api/ErrorFix/" + string.Join("/", sObjectArray ?? new string[0]));


                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorFix>>(json);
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
        public async Task<IEnumerable<JalmeBex_T_ErrorFix>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {


            try
            {
                // The ':' in the format is the current culture's time separator, while '-' and the
                // space stay literal, and HH is a 24-hour clock. The dates are formatted as
                // passed, with no time-zone conversion.
                string json = await client.GetStringAsync($"/api/ErrorFix/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ErrorFix>>(json);
                });
            }
            catch
            {
                return null;
            }

        }





        /// <summary>
        /// Holds a sequence of error-fix records in a rows property, the shape of a JSON object
        /// with a rows array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ErrorFix> rows { get; set; }
        }

    }
}
