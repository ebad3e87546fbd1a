using Newtonsoft.Json;
using elviZo.Models;
using System;
using System.Net.Http;
using System.Threading.Tasks;


namespace elviZo.Azures
{
    /// <summary>
    /// Sends push messages through the backend to devices registered under a tag.
    /// </summary>
    public class sShop_PushMessageDataStore
    {
        HttpClient client;

        public sShop_PushMessageDataStore()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }
        /// <summary>
        /// tag goes into the path unescaped, so a '/' or '?' in it changes the route; msg is escaped
        /// except for '/', which the backend joins back from the segments after the tag.
        /// This returns true whenever the GET succeeds. A non-success status throws.
        /// </summary>
        public async Task<bool> PushMessageAsync(String tag, String msg)
        {
            var json = await client.GetStringAsync("/api/PushMessage/" + tag + "/" + Uri.EscapeDataString(msg).Replace("%2F", "/"));
            // The result is discarded. A body that is not valid JSON for this type still throws.
            await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_Vendor>(json));
            return true;
        }

    }
}
