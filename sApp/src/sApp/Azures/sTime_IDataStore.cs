/*
 * Generic asynchronous contracts for login, for item storage keyed by Guid, and for a sale-order
 * store that extends the item store. The sale-order operations take Int64 identifiers for orders
 * and tables. Callers therefore need a Guid for base storage and an Int64 for moving orders,
 * merging them and looking up tables.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace sApp.Azures
{
    public interface sTime_IDataStoreForLogin<T>
    {
        Task<T> GetItemAsync(string name = "", string password = "");
    }

    public interface sTime_IDataStoreForSaleOrder<T> : sTime_IDataStore<T>
    {
        Task<T> MoveServiceTableAsync(Int64 idSaleOrder, Int64 idTableOld, Int64 idTableNew, string filter);
        Task<T> AddUpServiceTableAsync(Int64 idSaleOrderDes, Int64 idSaleOrderSource);
        Task<T> GetItemAsync(Int64 idTable, Int64 action);
    }

    public interface sTime_IDataStore<T>
    {
        Task<T> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(Guid id);
        Task<T> GetItemAsync(Guid id);
        Task<IEnumerable<T>> GetItemsAsync(Guid id, string filter);
        Task<T> GetItemAsync(string s = "");
        Task<IEnumerable<T>> GetItemsAsync();
    }
}
