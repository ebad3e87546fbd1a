/*
 * Message records are created, read, updated and deleted through an HTTP backend's api/Message
 * routes, with bodies and replies converted by Newtonsoft.Json. One HttpClient is created in the
 * constructor and shared by every call, so each method passes only a path relative to
 * App.AzureBackendUrl. Add and update send the item as a JSON body, while get, list and delete
 * build the route from an id or a string. PostListAsync instead calls MakeUser with a query string
 * and rewrites the reply text before reading it as a Result.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using sApp.Models;

namespace sApp.Azures
{
    public class sShop_MessageDataStore : sShop_IDataStore<sShop_T_Message>
    {
        HttpClient client;
        IEnumerable<sShop_T_Message> items;

        public sShop_MessageDataStore()
        {
            client = new HttpClient();
            // The trailing slash keeps the last segment of the backend URL when relative paths
            // such as "api/Message" are resolved against it.
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        public async Task<sShop_T_Message> AddItemAsync(sShop_T_Message item)
        {
            try
            {
                // A null item, a non-success status and any thrown exception all give the caller
                // null, so they cannot be told apart.
                if (item == null) return null;

                var serializedItem = JsonConvert.SerializeObject(item);

                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");

                var response = await client.PostAsync("api/Message", content);

                if (response.IsSuccessStatusCode)
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_Message>(json));
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return null;
        }

        public async Task<bool> UpdateItemAsync(sShop_T_Message item)
        {
            // An item without an Id has no route to target, so false is returned and no request is
            // sent.
            if (item == null || item.Id.HasValue == false)
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var buffer = Encoding.UTF8.GetBytes(serializedItem);
            var byteContent = new ByteArrayContent(buffer);
            byteContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            var response = await client.PutAsync($"api/Message/{item.Id}", byteContent);
            // Only the status is checked, and any 2xx code counts as success.
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
                return false;

            var response = await client.DeleteAsync($"api/Message/{id}");
            return response.IsSuccessStatusCode;
        }

        public async Task<sShop_T_Message> GetItemAsync(Guid id)
        {
            // GetStringAsync throws on a non-success status, so a missing id surfaces as an
            // exception instead of null.
            var json = await client.GetStringAsync($"api/Message/{id}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_Message>(json));
        }

        public async Task<sShop_T_Message> GetItemAsync(string s)
        {
            var json = await client.GetStringAsync($"api/Message/{s}");
            return await Task.Run(() => JsonConvert.DeserializeObject<sShop_T_Message>(json));
        }

        public async Task<IEnumerable<sShop_T_Message>> GetItemsAsync()
        {
            var json = await client.GetStringAsync($"api/Message");
            IEnumerable<sShop_T_Message> rows = await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_Message>>(json));
            return (rows);
        }

        public async Task<IEnumerable<sShop_T_Message>> GetItemsAsync(string s = "")
        {
            // With the default empty s the route is "api/Message/", which asks for the same
            // collection as the parameterless overload.
            var json = await client.GetStringAsync($"api/Message/{s}");
            IEnumerable<sShop_T_Message> rows = await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<sShop_T_Message>>(json));
            return (rows);
        }

        public async Task<Result> PostListAsync(string s = "")
        {
            var json = await client.GetStringAsync($"MakeUser?s=" + s);
            // The reply carries its list as an escaped JSON string under MakeUserResult; these
            // steps unquote the array, drop every backslash and rename the key, so
            // {"MakeUserResult":"[{\"a\":1}]"} becomes {"rows":[{"a":1}]}.
            json = json.Replace("\"[", "[");
            json = json.Replace("]\"", "]");
            json = json.Replace("\\", "");
            json = json.Replace("MakeUserResult", "rows");
            return await Task.Run(() => JsonConvert.DeserializeObject<Result>(json));
        }

        public class ItemList
        {
            public IEnumerable<sShop_T_Message> rows { get; set; }


        }
        public Task<IEnumerable<sShop_T_Message>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
