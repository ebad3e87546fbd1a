/*
 * Fetches word meanings from the backend over HTTP and turns the JSON body into
 * IStudy_EWordMeaning objects. Each instance owns its own HttpClient, and any exception inside the
 * request or the parsing ends in null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using sApp.Models;
using Newtonsoft.Json;

namespace sApp.Data
{
    /// <summary>
    /// Reads the EWordMeaning list from the backend at App.AzureBackendUrl. A failed request or
    /// an unreadable answer gives back null.
    /// </summary>
    public class EWordMeaningDataServer
    {
        HttpClient client;

        public EWordMeaningDataServer()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<IEnumerable<IStudy_EWordMeaning>> GetItemsAsync(string sObjectA, int iCount, string sObjectC)
        {
            try
            {
                // Both text parts are escaped so a space or slash stays inside one segment: "a b",
                // 5, "x" gives /api/EWordMeaning/a%20b/5/x. A null text part throws here and so
                // also returns null.
                var json = await client.GetStringAsync($"/api/EWordMeaning/" + Uri.EscapeDataString(sObjectA) + "/" + iCount + "/" + Uri.EscapeDataString(sObjectC));
                // JSON parsing runs on a pool thread, off the caller's context.
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<IStudy_EWordMeaning>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
    }
}
