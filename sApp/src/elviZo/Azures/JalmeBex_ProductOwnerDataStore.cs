/*
 * Reads and writes JalmeBex_T_ProductOwner records through a REST resource at /api/ProductOwner,
 * converting them to and from JSON with Json.NET. Add, update and delete send POST, PUT and
 * DELETE, and the lookups build a GET path from a Guid, strings, a string array or two dates.
 * Single-item lookups, UpdateItemAsync and DeleteItemAsync let request errors reach the caller.
 * Every list lookup and AddItemAsync catch any exception and return null, so callers must check
 * for null.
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
    public  class JalmeBex_ProductOwnerDataStore : JalmeBex_IDataStore<JalmeBex_T_ProductOwner>
    {
        /// <summary>
        /// Holds a sequence of owners under a property named rows, the shape of a JSON object that
        /// carries its records in a rows array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ProductOwner> rows { get; set; }
            public ItemList ()
            {

            }
        }

        /// <summary>
        /// All methods of this instance share this client, and each store instance creates its own.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ProductOwner> items;

        public JalmeBex_ProductOwnerDataStore ()
        {
            client = new HttpClient ();
            // Paths below that start with "/" resolve from the host root of this address. A path
            // without it, as in DeleteItemAsync, resolves under the base path, which the trailing
            // slash keeps.
            client.BaseAddress = new Uri (App.AzureBackendUrl + "/");
        }




        /// <summary>
        /// Returns a new object deserialized from the response body, not the item passed in. It
        /// returns null for a null item, for a non-success status, or for any exception on the way.
        /// </summary>
        public async Task<JalmeBex_T_ProductOwner> AddItemAsync (JalmeBex_T_ProductOwner item)
        {

            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject (item);

                var response = await client.PostAsync ($"/api/ProductOwner", new StringContent (serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return (await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductOwner> (json)));
                }

                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        

        /// <summary>
        /// Returns true only for a success status. With no try/catch here, network failures reach
        /// the caller as exceptions.
        /// </summary>
        public async Task<bool> UpdateItemAsync (JalmeBex_T_ProductOwner item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject (item);

            var response = await client.PutAsync ($"/api/ProductOwner/{item.Id}", new StringContent (serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync (Guid id)
        {
            if (string.IsNullOrEmpty (id.ToString ()))
                return false;

            // Reports whether the DELETE got a success status, and exceptions from the request
            // propagate.
            var response = await client.DeleteAsync ($"api/ProductOwner/{id}");

            return response.IsSuccessStatusCode;
        }
        /// <summary>
        /// GetStringAsync throws HttpRequestException on a non-success status, and nothing here
        /// catches it, so the caller gets an exception rather than null.
        /// </summary>
        public async Task<JalmeBex_T_ProductOwner> GetItemAsync (Guid id)
        {
            var json = await client.GetStringAsync ($"/api/ProductOwner/{id}");

            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductOwner> (json));
        }

        /// <summary>
        /// The string is appended as is, so the default empty string requests "/api/ProductOwner/".
        /// A call with one string argument binds here rather than to the three-string overload,
        /// because this overload substitutes no default.
        /// </summary>
        public async Task<JalmeBex_T_ProductOwner> GetItemAsync (string sObject = "")
        {
            var json = await client.GetStringAsync ($"/api/ProductOwner/" + sObject);
            
            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductOwner> (json));
        }


        public async Task<JalmeBex_T_ProductOwner> GetItemAsync (string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            // Empty parts leave empty segments, so ("a", "", "") requests "/api/ProductOwner/a//".
            var json = await client.GetStringAsync ("/api/ProductOwner/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductOwner> (json));
        }

        public async Task<JalmeBex_T_ProductOwner> GetItemAsync (string[] sObjectArray)
        {

            // The array {"a", "b"} becomes "/api/ProductOwner/a/b". A null array makes string.Join
            // throw, and that exception is not caught here.
            var json = await client.GetStringAsync ("/api/ProductOwner/" + string.Join ("/", sObjectArray));

            return await Task.Run (() => JsonConvert.DeserializeObject<JalmeBex_T_ProductOwner> (json));
        }


        /// <summary>
        /// Any failure, including a non-success status or JSON that isn't an array, yields null. An
        /// empty JSON array yields an empty sequence.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductOwner>> GetItemsAsync ()
        {
            try
            {
                var json = await client.GetStringAsync ($"/api/ProductOwner");

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductOwner>> (json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ProductOwner>> GetItemsAsync (string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync ($"/api/ProductOwner/" + sObject);

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductOwner>> (json));
            }
            catch
            {
                return null;
            }

        }

        public async Task<IEnumerable<JalmeBex_T_ProductOwner>> GetItemsAsync (string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync ("/api/ProductOwner/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductOwner>> (json));
            }
            catch
            {
                return null;
            }

        }


        public async Task<IEnumerable<JalmeBex_T_ProductOwner>> GetItemsAsync (string[] sObjectArray)
        {
            try
            {
                // A null array is replaced by an empty one, so the request goes to
                // "/api/ProductOwner/" instead of throwing.
                var json = await client.GetStringAsync ($"/api/ProductOwner/" + string.Join ("/", sObjectArray ?? new string[0]));

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductOwner>> (json));
            }
            catch
            {
                return null;
            }

        }


        /// <summary>
        /// The dates are formatted as dd-MM-yyyy HH:mm:ss, the backend's format, so each date
        /// stays one path segment.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ProductOwner>> GetItemsAsync (DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // In a .NET custom format ":" stands for the current culture's time separator,
                // while "-" is literal. An empty sObject leaves a trailing "/" after the second
                // date.
                var json = await client.GetStringAsync ($"/api/ProductOwner/{fromDate.ToString ("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString ("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run (() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ProductOwner>> (json));
            }
            catch
            {
                return null;
            }

        }
    }
}
