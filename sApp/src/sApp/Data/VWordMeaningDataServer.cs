/*
 * Fetches Vietnamese word meanings from the backend and parses the JSON into IStudy_VWordMeaning
 * objects. Each instance creates its own HttpClient, and callers must handle a null result, which
 * stands for any failure.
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
    /// Reads the VWordMeaning list from the backend at App.AzureBackendUrl. A failed request or
    /// an unreadable answer gives back null.
    /// </summary>
    public class VWordMeaningDataServer
    {
        HttpClient client;

        public VWordMeaningDataServer()
        {
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<IEnumerable<IStudy_VWordMeaning>> GetItemsAsync(string sObjectA, int iCount, string sObjectC)
        {
            try
            {
                // Escaping keeps each text part within one path segment: "a/b", 3, "c" gives
                // /api/VWordMeaning/a%2Fb/3/c.
                var json = await client.GetStringAsync($"/api/VWordMeaning/" + Uri.EscapeDataString(sObjectA) + "/" + iCount + "/" + Uri.EscapeDataString(sObjectC));
                // Parsing is moved to a pool thread.
                return await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<IEnumerable<IStudy_VWordMeaning>>(json);
                });
            }
            catch
            {
                return null;
            }
        }
    }
}
