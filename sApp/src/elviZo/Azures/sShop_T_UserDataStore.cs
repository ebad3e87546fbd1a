/*
 * Sends user records to and from the backend at App.AzureBackendUrl over HTTP, behind the
 * sShop_IDataStore<sShop_T_User> contract. A single HttpClient built in the constructor is shared
 * by every call. Writes send JSON to api/User routes and report either a success flag or the
 * deserialized reply. Every read fetches GetSaleUsers, rewrites the reply text so it parses, and
 * deserializes it with Json.NET. Only AddItemAsync catches exceptions; in the other methods,
 * network and parse errors reach the caller.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using elviZo.Models;

namespace elviZo.Azures
{
    public class sShop_T_UserDataStore : sShop_IDataStore<sShop_T_User>
    {

        HttpClient client;

        IEnumerable<sShop_T_User> items;

        /// <summary>
        /// Matches the reply's shape after cleanup, where the user array sits under a rows key.
        /// </summary>
        public class ItemList
        {
            public IEnumerable<sShop_T_User> rows { get; set; }
        }

        public sShop_T_UserDataStore()
        {
            // Because BaseAddress ends with a slash, relative paths such as api/User/{id} are
            // appended to the backend URL rather than replacing its last segment.
            client = new HttpClient();
            client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
        }

        #region INSERT
        public async Task<sShop_T_User> AddItemAsync(sShop_T_User item)
        {
            try
            {
                // A null item returns null without sending a request. A failed status or any
                // exception below also returns null, so callers cannot tell these cases apart.
                if (item == null)
                {
                    return null;
                }
                var serializedItem = JsonConvert.SerializeObject(item);
                var content = new StringContent(serializedItem, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                // The leading slash resolves the path from the host root of BaseAddress.
                response = await client.PostAsync($"/api/User", content);
                if (response.IsSuccessStatusCode)
                {
                    // On success, the reply body is read and deserialized as the stored user.
                    var json = response.Content.ReadAsStringAsync().Result;
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<sShop_T_User>(json);
                    });
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion


        #region UPDATE
        public async Task<bool> UpdateItemAsync(sShop_T_User item)
        {
            // Returns false without sending a request when there is no item or no Id.
            if (item == null || item.Id == null)
            {
                return false;
            }

            var serializedItem = JsonConvert.SerializeObject(item);
            var buffer = System.Text.Encoding.UTF8.GetBytes(serializedItem);
            // The body is raw UTF-8 JSON bytes, and no content type header is set on it.
            var byteContent = new ByteArrayContent(buffer);

            var response = await client.PutAsync(new Uri($"api/User/{item.Id}", UriKind.Relative), byteContent);

            // Only the status code decides the result; the response body is not read.
            return response.IsSuccessStatusCode;
        }
        #endregion


        #region DELETE
        public async Task<bool> DeleteItemAsync(Guid id)
        {
            if (string.IsNullOrEmpty(id.ToString()))
            {
                return false;
            }

            // Request failures are not caught here and surface as exceptions to the caller.
            var response = await client.DeleteAsync($"api/User/{id}");

            return response.IsSuccessStatusCode;
        }
        #endregion


        #region READ ID
        public async Task<sShop_T_User> GetItemAsync(Guid id)
        {
            var getdata = await client.GetStringAsync($"GetSaleUsers");

            var json = getdata;
            // The service returns the array as a JSON string value under GetSaleUsersResult. These
            // replacements unquote it, unescape it and rename the key, so
            // {"GetSaleUsersResult":"[{\"Id\":1}]"} becomes {"rows":[{"Id":1}]}.
            json = json.Replace("\"[", "[");
            json = json.Replace("]\"", "]");
            json = json.Replace("\\", "");
            json = json.Replace("GetSaleUsersResult", "rows");
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sShop_T_User>(json);
            });
        }

        public async Task<sShop_T_User> GetItemAsync(String s)
        {
            var getdata = await client.GetStringAsync($"GetSaleUsers");

            var json = getdata;
            // Sends the same GetSaleUsers request and applies the same text cleanup as the Guid
            // overload.
            json = json.Replace("\"[", "[");
            json = json.Replace("]\"", "]");
            json = json.Replace("\\", "");
            json = json.Replace("GetSaleUsersResult", "rows");
            return await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<sShop_T_User>(json);
            });
        }

        #endregion


        #region READ LIST
        public async Task<IEnumerable<sShop_T_User>> GetItemsAsync()
        {
            var getdata = await client.GetStringAsync($"GetSaleUsers");

            var json = getdata;
            json = json.Replace("\"[", "[");
            json = json.Replace("]\"", "]");
            json = json.Replace("\\", "");
            json = json.Replace("GetSaleUsersResult", "rows");
            return (await Task.Run(() =>
            {
                // The cleaned reply is read as ItemList and its rows are returned. A reply with no
                // rows key yields null.
                return JsonConvert.DeserializeObject<ItemList>(json);
            })).rows;
        }

        public async Task<IEnumerable<sShop_T_User>> GetItemsAsync(String s = "")
        {
            // Sends the same request and applies the same cleanup as the parameterless overload.
            var getdata = await client.GetStringAsync($"GetSaleUsers");

            var json = getdata;
            json = json.Replace("\"[", "[");
            json = json.Replace("]\"", "]");
            json = json.Replace("\\", "");
            json = json.Replace("GetSaleUsersResult", "rows");
            return (await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<ItemList>(json);
            })).rows;
        }

        #endregion
        public Task<IEnumerable<sShop_T_User>> GetItemAsync(Guid id, string filter)
        {
            throw new NotImplementedException();
        }
    }
}
