/*
 * Talks to the backend at App.AzureBackendUrl for service-ticket records through one HttpClient,
 * using the /api/ServiceTicket route for create, update, delete and reads. Outgoing items are
 * serialized to UTF-8 JSON with Newtonsoft.Json. Replies are deserialized on a thread-pool task.
 * Optional string or array arguments are appended as path segments that the server interprets.
 * Creation and all list reads hide failures behind a null result, single-record reads throw on
 * error statuses, and update and delete return whether the status was a success.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using sApp.Models;
using Xamarin.Forms;

namespace sApp.Azures
{
    public class JalmeBex_T_ServiceTicketDataStore : JalmeBex_IDataStore<JalmeBex_T_ServiceTicket>
    {
        /// <summary>
        /// Shared by every request of this store instance and configured once in the constructor.
        /// </summary>
        HttpClient client;
        IEnumerable<JalmeBex_T_ServiceTicket> items;
        public JalmeBex_T_ServiceTicketDataStore()
        {        
            client = new HttpClient();
            // new Uri throws unless the backend URL is absolute. A leading '/' in a request path
            // resolves from the host root; the delete path has none and is appended under this
            // base, relying on the trailing slash.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        /// <summary>
        /// Returns the server's reply parsed as a ticket, or null for a null item, a non-success
        /// status or any thrown exception.
        /// </summary>
        public async Task<JalmeBex_T_ServiceTicket> AddItemAsync(JalmeBex_T_ServiceTicket item)
        {
            try
            {
                if (item == null)
                    return null;

                string serializedItem = JsonConvert.SerializeObject(item);

                StringContent content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");              
                var response = await client.PostAsync($"/api/ServiceTicket", content);
              
                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    // A JSON null body parses to null, so success does not guarantee a non-null
                    // ticket.
                    return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ServiceTicket>(json); });
                }
                else
                    return null;

            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Id is compared with Guid.Empty, so a null item or an all-zero Id returns false before
        /// any request is sent. Otherwise the result is the PUT's success status, and exceptions
        /// are not caught.
        /// </summary>
        public async Task<bool> UpdateItemAsync(JalmeBex_T_ServiceTicket item)
        {
            if(item == null || item.Id == Guid.Empty)
                return false;

            string serializedItem = JsonConvert.SerializeObject(item);
            StringContent content = new StringContent(serializedItem, System.Text.Encoding.UTF8, "application/json");

            var response = await client.PutAsync($"/api/ServiceTicket/{item.Id}", content);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (id ==null)
                return false;

            var response = await client.DeleteAsync($"api/ServiceTicket/{id}");
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// There is no catch, so an error status surfaces as HttpRequestException from
        /// GetStringAsync instead of a null ticket.
        /// </summary>
        public async Task<JalmeBex_T_ServiceTicket> GetItemAsync(Guid id)
        {
            var json = await client.GetStringAsync($"/api/ServiceTicket/{id}");
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ServiceTicket>(json); });
        }

        public async Task<JalmeBex_T_ServiceTicket> GetItemAsync(string sObject = "")
        {
            string sApi = $"/api/ServiceTicket/{sObject}";
            var json = await client.GetStringAsync(sApi);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ServiceTicket>(json); });
        }

        /// <summary>
        /// Empty arguments still produce segments: ("t", "", "") asks for /api/ServiceTicket/t//.
        /// </summary>
        public async Task<JalmeBex_T_ServiceTicket> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            string sApi = $"/api/ServiceTicket/{sObjectA}/{sObjectB}/{sObjectC}";
            var json = await client.GetStringAsync(sApi);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ServiceTicket>(json); });
        }

        public async Task<JalmeBex_T_ServiceTicket> GetItemAsync(string[] sObjectArray)
        {
            // A null array is replaced by an empty one, so the request becomes /api/ServiceTicket/
            // and the reply must parse as a single ticket. Request errors still propagate.
            string sApi = $"/api/ServiceTicket/{string.Join("/", sObjectArray ?? new string[0])}";
            var json = await client.GetStringAsync(sApi);
            return await Task.Run(() => { return JsonConvert.DeserializeObject<JalmeBex_T_ServiceTicket>(json); });
        }

        /// <summary>
        /// A call with no arguments resolves to this overload, since C# prefers a method that needs
        /// no default parameters filled. Failures return null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ServiceTicket>> GetItemsAsync()
        {
            try
            {
                var json = await client.GetStringAsync($"/api/ServiceTicket");
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ServiceTicket>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ServiceTicket>> GetItemsAsync(string sObject = "")
        {
            try
            {
                string sApi = $"/api/ServiceTicket/{sObject}";
                var json = await client.GetStringAsync(sApi);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ServiceTicket>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same three-segment path as the three-argument GetItemAsync, but an exception yields
        /// null.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ServiceTicket>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
        {
            try
            {
                string sApi = $"/api/ServiceTicket/{sObjectA}/{sObjectB}/{sObjectC}";
                var json = await client.GetStringAsync(sApi);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ServiceTicket>>(json); });
            }
            catch
            {
                return null;
            }
        }

        public async Task<IEnumerable<JalmeBex_T_ServiceTicket>> GetItemsAsync(string[] sObjectArray)
        {
            try
            {
                // {"a","b"} becomes /api/ServiceTicket/a/b. A null array gives a bare trailing
                // slash.
                string sApi = $"/api/ServiceTicket/{string.Join("/", sObjectArray ?? new string[0])}";
                var json = await client.GetStringAsync(sApi);
                
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ServiceTicket>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// An empty sObject leaves a trailing slash after the second date. The ':' in the format
        /// follows the current culture's time separator, and the space is escaped in the request
        /// URI.
        /// </summary>
        public async Task<IEnumerable<JalmeBex_T_ServiceTicket>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
        {
            try
            {
                // Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
                string sApi = $"/api/ServiceTicket/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}";
                var json = await client.GetStringAsync(sApi);
                return await Task.Run(() => { return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_ServiceTicket>>(json); });
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Holds records under a rows property for JSON wrapped in an object; the list reads here
        /// expect a bare array.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<JalmeBex_T_ServiceTicket> rows { get; set; }
        }
    }
}
