/*
 * Reads and writes top-sale records on a remote HTTP backend under the api/TopSale route,
 * exchanging them as JSON through Newtonsoft.Json. One HttpClient carries every request; the
 * constructor creates it with App.AzureBackendUrl as its base address. The read overloads differ
 * only in how they build the path, from a Guid, strings, a string array or a date range. Adds and
 * list reads catch errors and return null, while single reads, updates and deletes let client
 * exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using elviZo.Models;
using System.Net.Http;



namespace elviZo.Azures
{
    public class JalmeBex_TopSaleDataStore : JalmeBex_IDataStore<JalmeBex_T_TopSale>
    {
        HttpClient client;


        public class ItemList
        {
            public IEnumerable<JalmeBex_T_TopSale> rows { get; set; }
        }

        IEnumerable<JalmeBex_T_TopSale> items;

        public JalmeBex_TopSaleDataStore()
        {
            client = new HttpClient();
            // The trailing slash keeps any path in the backend URL as a directory, so a relative
            // path such as api/TopSale/{id} is appended to it; paths that start with '/' resolve
            // from the host root instead.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Posts the record as a UTF-8 JSON body and returns the record parsed from the response
        /// body. A null item, a non-success status and any exception all yield null, so callers
        /// cannot tell them apart.
        /// </summary>
        public async Task<JalmeBex_T_TopSale> AddItemAsync(JalmeBex_T_TopSale item)
        {
            try
            {
                if (item == null)
                    return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var response = await client.PostAsync($"/api/TopSale", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TopSale>(json));
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }

        }


        /// <summary>
        /// Sends the whole record with PUT to its Id path and returns true only for a 2xx status. A
        /// null item or Id returns false with no request, but network errors are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_TopSale item)
        {
            if (item == null || item.Id == null)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PutAsync($"/api/TopSale/{item.Id}", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/TopSale/{id}");

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// GetStringAsync throws HttpRequestException on a non-success status, and nothing here
        /// catches it, so a missing record arrives as an exception rather than as null.
        /// </summary>
        public async Task<JalmeBex_T_TopSale> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/TopSale/{id}");


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TopSale>(json));
        }

        public async Task<JalmeBex_T_TopSale> GetItemAsync(string sObject = "")
        {
            var json = await client.GetStringAsync("/api/TopSale/" + sObject);


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TopSale>(json));
        }

        /// <summary>
        /// Empty parts still add their slash: ("a", "", "c") requests /api/TopSale/a//c, and all
        /// defaults request /api/TopSale///.
        /// </summary>
        public async Task<JalmeBex_T_TopSale> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            var json = await client.GetStringAsync("/api/TopSale/" + sObjectA + "/" + sObjectB + "/" + sObjectC);


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TopSale>(json));
        }

        /// <summary>
        /// A null array makes string.Join throw ArgumentNullException, which escapes because this
        /// overload has no try block; {"x", "y"} requests /api/TopSale/x/y.
        /// </summary>
        public async Task<JalmeBex_T_TopSale> GetItemAsync(string[] sObjectArray)
        {
            var json = await client.GetStringAsync("/api/TopSale/" + string.Join("/", sObjectArray));


            return await Task.Run(() => JsonConvert.DeserializeObject<JalmeBex_T_TopSale>(json));
        }

        /// <summary>
        /// Any failure, including a non-success status or malformed JSON, returns null rather than
        /// an empty sequence, so null here means the fetch failed.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_TopSale>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/TopSale");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TopSale>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_TopSale>> GetItemsAsync(string sObject = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/TopSale/" + sObject);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TopSale>>(json));
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_TopSale>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                var json = await client.GetStringAsync("/api/TopSale/" + sObjectA + "/" + sObjectB + "/" + sObjectC);

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TopSale>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A null array is swapped for an empty one, so it requests /api/TopSale/ instead of
        /// throwing as GetItemAsync(string[]) does.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_TopSale>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // The array items become the path segments of the request.
                var json = await client.GetStringAsync($"/api/TopSale/{string.Join("/", sObjectArray ?? new string[0])}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TopSale>>(json));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The order of the two dates is not checked, and an empty sObject leaves a trailing slash
        /// after the second date.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_TopSale>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // The dates are formatted as dd-MM-yyyy HH:mm:ss, the backend's format, so each
                // date stays one path segment.
                var json = await client.GetStringAsync($"/api/TopSale/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");

                return await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_TopSale>>(json));
            }
            catch
            {
                return null;
            }
        }
    }
}
