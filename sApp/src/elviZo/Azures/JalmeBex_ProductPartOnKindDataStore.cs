/*
 * Reads and writes JalmeBex_T_ProductPartOnKind records through a REST resource at
 * /api/ProductPartOnKind, converting them with Json.NET. Add, update and delete map to POST, PUT
 * and DELETE, and the lookup overloads form a GET path from a Guid, one or three strings, a string
 * array or a date range. The GetItemAsync overloads, UpdateItemAsync and DeleteItemAsync let
 * errors escape. AddItemAsync and all GetItemsAsync overloads catch every exception and return
 * null, which callers have to handle.
 */
using elviZo.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Xamarin.Essentials;
using elviZo.Azures;

namespace elviZo.Azures
{
    public  class JalmeBex_ProductPartOnKindDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind>
    {
        /// <summary>
        /// Wraps a sequence of these records in a property named rows, the layout of a JSON object
        /// holding its records in a rows array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductPartOnKind> rows { get; set; }
            public ItemList ()
            {

            }
        }

        /// <summary>
        /// Every method here sends its request through this one client, created per store instance.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ProductPartOnKind> items;

        public JalmeBex_ProductPartOnKindDataStore ()
        {
            client = new HttpClient ();
            // Paths beginning with "/" resolve against the host root of this URL. The DELETE path,
            // which has no leading slash, resolves under the base path, which the trailing slash
            // preserves.
            client.BaseAddress = new Uri (App.AzureBackendUrl + "/");
        }




        /// <summary>
        /// Hands back the record deserialized from the POST response, not the argument itself. It
        /// returns null when the item is null, the status is not a success, or anything throws.
        /// </summary>
        public async Task<JalmeBex_T_ProductPartOnKind> AddItemAsync (JalmeBex_T_ProductPartOnKind item)
        {

            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject (item);

                var response = await client.PostAsync ($"/api/ProductPartOnKind", new StringContent (serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return (await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductPartOnKind> (json)));
                }

                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        

        /// <summary>
        /// Returns false without any request when the item or its Id is null. Otherwise it returns
        /// whether the PUT succeeded, and network exceptions propagate.
        /// </summary>
        public async Task<bool> UpdateItemAsync (JalmeBex_T_ProductPartOnKind item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject (item);

            var response = await client.PutAsync ($"/api/ProductPartOnKind/{item.Id}", new StringContent (serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync (Guid id)
        {
            if (string.IsNullOrEmpty (id.ToString ()))
                return false;

            // Returns whether the DELETE succeeded, and any exception from the request is not
            // caught.
            var response = await client.DeleteAsync ($"api/ProductPartOnKind/{id}");

            return response.IsSuccessStatusCode;
        }
        /// <summary>
        /// GetStringAsync throws HttpRequestException for a non-success status. That exception
        /// leaves this method instead of becoming null.
        /// </summary>
        public async Task<JalmeBex_T_ProductPartOnKind> GetItemAsync (Guid id)
        {
            var json = await client.GetStringAsync ($"/api/ProductPartOnKind/{id}");

            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductPartOnKind> (json));
        }

        /// <summary>
        /// The argument is appended unchanged, so the default "" requests
        /// "/api/ProductPartOnKind/". One string argument selects this overload over the
        /// three-string one, because here no default has to be substituted.
        /// </summary>
        public async Task<JalmeBex_T_ProductPartOnKind> GetItemAsync (string sObject = "")
        {
            var json = await client.GetStringAsync ($"/api/ProductPartOnKind/" + sObject);
            
            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductPartOnKind> (json));
        }


        public async Task<JalmeBex_T_ProductPartOnKind> GetItemAsync (string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Each part is followed by "/" even when empty, so ("k", "", "") requests
            // "/api/ProductPartOnKind/k//".
            var json = await client.GetStringAsync ("/api/ProductPartOnKind/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductPartOnKind> (json));
        }

        public async Task<JalmeBex_T_ProductPartOnKind> GetItemAsync (string[] sObjectArray)
        {

            // The array {"k", "m"} becomes "/api/ProductPartOnKind/k/m". A null array makes
            // string.Join throw, uncaught here.
            var json = await client.GetStringAsync ($"/api/ProductPartOnKind/" + string.Join ("/", sObjectArray));

            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductPartOnKind> (json));
        }


        /// <summary>
        /// Yields null for any failure, such as a non-success status or a body that is not a JSON
        /// array. An empty array gives an empty sequence.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductPartOnKind>> GetItemsAsync ()
        {
            try
            {
                var json = await client.GetStringAsync ($"/api/ProductPartOnKind");

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartOnKind>> (json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ProductPartOnKind>> GetItemsAsync (string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync ($"/api/ProductPartOnKind/" + sObject);

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartOnKind>> (json));
            }
            catch
            {
                return null;
            }

        }

        public async Task<IEnumerable<JalmeBex_T_ProductPartOnKind>> GetItemsAsync (string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync ("/api/ProductPartOnKind/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartOnKind>> (json));
            }
            catch
            {
                return null;
            }

        }


        public async Task<IEnumerable<JalmeBex_T_ProductPartOnKind>> GetItemsAsync (string[] sObjectArray)
        {
            try
            {
                // A null array is swapped for an empty one, so the call requests
                // "/api/ProductPartOnKind/" rather than throwing.
                var json = await client.GetStringAsync ($"/api/ProductPartOnKind/" + string.Join ("/", sObjectArray ?? new string[0]));

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartOnKind>> (json));
            }
            catch
            {
                return null;
            }

        }


        /// <summary>
        /// The dates are sent as dd-MM-yyyy HH:mm:ss, the backend's format, so each stays in a
        /// single path segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductPartOnKind>> GetItemsAsync (DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // In this .NET custom format ":" is replaced by the current culture's time
                // separator, and "-" stays literal. An empty sObject leaves a trailing "/".
                var json = await client.GetStringAsync ($"/api/ProductPartOnKind/{fromDate.ToString ("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString ("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPartOnKind>> (json));
            }
            catch
            {
                return null;
            }

        }
    }
}
