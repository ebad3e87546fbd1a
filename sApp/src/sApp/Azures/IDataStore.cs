/*
 * Generic asynchronous contract for a store of T items keyed by string ids. Writes report success
 * as bool, and reads return either one item or a sequence filtered by id, date range, branch or
 * credentials.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using sApp.Models;
namespace sApp.Azures
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(string id);
        Task<T> GetItemAsync(string id);
        /// <summary>
        /// A call with only a bool argument binds here, because C# prefers the overload that needs
        /// no default values filled in.
        /// </summary>
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false, string id = "");
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false, string _sFromDat = "", string _sToDate = "");
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false, string _sFromDat = "", string _sToDate = "", string _sBranch = "Thủ Thừa");
        Task<T> GetItemAsync(string _userName = "", string _password = "");
        Task<IEnumerable<Result>> PostListAsync(bool forceRefresh = false, string s = "");
    }
}
