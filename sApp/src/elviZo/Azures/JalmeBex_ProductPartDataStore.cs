/*
 * Reads and writes JalmeBex_T_ProductPart records through a REST resource at /api/ProductPart,
 * using Json.NET for the JSON bodies. POST, PUT and DELETE back the add, update and delete calls,
 * and each lookup turns its arguments into a GET path. The four GetItemAsync overloads,
 * UpdateItemAsync and DeleteItemAsync pass HTTP and network errors to the caller. AddItemAsync and
 * every GetItemsAsync overload catch all exceptions and answer null instead.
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
    public  class JalmeBex_ProductPartDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductPart>
    {
        /// <summary>
        /// Holds a sequence of parts under a property named rows, the shape of a JSON object that
        /// lists records in a rows array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductPart> rows { get; set; }
            public ItemList ()
            {

            }
        }

        /// <summary>
        /// Each store instance builds its own client, and every request below goes through it.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ProductPart> items;

        public JalmeBex_ProductPartDataStore ()
        {
            client = new HttpClient ();
            // A request path with a leading "/" replaces the path part of this address. A path
            // without it, as in DeleteItemAsync, is appended beneath it, and the trailing slash
            // keeps the last base segment.
            client.BaseAddress = new Uri (App.AzureBackendUrl + "/");
        }




        /// <summary>
        /// The result is the part deserialized from the response body. A null item, a non-success
        /// status or any thrown exception all give null.
        /// </summary>
        public async Task<JalmeBex_T_ProductPart> AddItemAsync (JalmeBex_T_ProductPart item)
        {

            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject (item);

                var response = await client.PostAsync ($"/api/ProductPart", new StringContent (serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return (await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductPart> (json)));
                }

                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        

        /// <summary>
        /// Only a success status gives true. Exceptions from the PUT are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync (JalmeBex_T_ProductPart item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject (item);

            var response = await client.PutAsync ($"/api/ProductPart/{item.Id}", new StringContent (serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync (Guid id)
        {
            if (string.IsNullOrEmpty (id.ToString ()))
                return false;

            // Returns whether the DELETE succeeded, and request exceptions go to the caller.
            var response = await client.DeleteAsync ($"api/ProductPart/{id}");

            return response.IsSuccessStatusCode;
        }
        /// <summary>
        /// A non-success status makes GetStringAsync throw HttpRequestException, which propagates
        /// from here rather than becoming null.
        /// </summary>
        public async Task<JalmeBex_T_ProductPart> GetItemAsync (Guid id)
        {
            var json = await client.GetStringAsync ($"/api/ProductPart/{id}");

            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductPart> (json));
        }

        /// <summary>
        /// With the default empty string the request goes to "/api/ProductPart/". A call with a
        /// single string argument picks this overload over the three-string one, because this
        /// overload fills its parameter without a default.
        /// </summary>
        public async Task<JalmeBex_T_ProductPart> GetItemAsync (string sObject = "")
        {
            var json = await client.GetStringAsync ($"/api/ProductPart/" + sObject);
            
            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductPart> (json));
        }


        public async Task<JalmeBex_T_ProductPart> GetItemAsync (string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Empty arguments keep their slashes, so ("x", "", "") requests
            // "/api/ProductPart/x//".
            var json = await client.GetStringAsync ("/api/ProductPart/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductPart> (json));
        }

        public async Task<JalmeBex_T_ProductPart> GetItemAsync (string[] sObjectArray)
        {

            // The array {"x", "y"} becomes "/api/ProductPart/x/y". A null array makes string.Join
            // throw, and nothing catches that here.
            var json = await client.GetStringAsync ($"/api/ProductPart/" + string.Join ("/", sObjectArray));

            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductPart> (json));
        }


        /// <summary>
        /// Returns null on any failure, such as a non-success status or a body that is not a JSON
        /// array. An empty array gives an empty sequence.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductPart>> GetItemsAsync ()
        {
            try
            {
                var json = await client.GetStringAsync ($"/api/ProductPart");

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPart>> (json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ProductPart>> GetItemsAsync (string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync ($"/api/ProductPart/" + sObject);

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPart>> (json));
            }
            catch
            {
                return null;
            }

        }

        public async Task<IEnumerable<JalmeBex_T_ProductPart>> GetItemsAsync (string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync ("/api/ProductPart/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPart>> (json));
            }
            catch
            {
                return null;
            }

        }


        public async Task<IEnumerable<JalmeBex_T_ProductPart>> GetItemsAsync (string[] sObjectArray)
        {
            try
            {
                // Substituting an empty array for null turns a null argument into a request for
                // "/api/ProductPart/".
                var json = await client.GetStringAsync ($"/api/ProductPart/" + string.Join ("/", sObjectArray ?? new string[0]));

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPart>> (json));
            }
            catch
            {
                return null;
            }

        }


        /// <summary>
        /// DateTime values are sent as dd-MM-yyyy HH:mm:ss, the backend's format, so each date
        /// stays a single path segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductPart>> GetItemsAsync (DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // ":" in a .NET custom format is the current culture's time separator, and "-" is
                // copied literally. With an empty sObject the path ends in "/".
                var json = await client.GetStringAsync ($"/api/ProductPart/{fromDate.ToString ("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString ("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductPart>> (json));
            }
            catch
            {
                return null;
            }

        }
    }
}
