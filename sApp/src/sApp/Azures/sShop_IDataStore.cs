/*
 * Generic asynchronous store contracts keyed by Guid. They cover a login lookup, a remote store
 * with filtered reads, and a sale-order store that extends the remote store with table move and
 * merge operations. A parallel local store has its own login lookup. Implementers of the
 * sale-order store must also supply every member of the base store.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace sApp.Azures
{
    public interface sShop_IDataStoreForLogin<T>
    {
        Task<T> GetItemAsync(string name = "", string password = "");
    }
    public interface sShop_IDataStoreForSaleOrder<T> : sShop_IDataStore<T>
    {
        Task<T> MoveServiceTableAsync(Guid idSaleOrder, Guid idTableOld, Guid idTableNew, string filter);
        Task<T> AddUpServiceTableAsync(Guid idSaleOrderDes, Guid idSaleOrderSource);
        Task<T> GetItemAsync(Guid idTable, long action);
    }

    public interface sShop_IDataStoreLocalForLogin<T>
    {
        Task<T> GetItemAsync(string name = "", string password = "");
    }
    public interface sShop_IDataStoreLocal<T>
    {
        Task<T> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(Guid id);
        Task<T> GetItemAsync(Guid id);
        Task<T> GetItemAsync(string s = "");
        Task<IEnumerable<T>> GetItemsAsync();
        Task<IEnumerable<T>> GetItemsAsync(string s = "");
    }


    public interface sShop_IDataStore<T>
    {
        Task<T> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(Guid id);
        Task<T> GetItemAsync(Guid id);
        /// <summary>
        /// Unlike the other overloads with this name, this one returns a sequence, so a Guid plus a
        /// filter string can select several items.
        /// </summary>
        Task<IEnumerable<T>> GetItemAsync(Guid id, string filter);
        Task<T> GetItemAsync(string s = "");
        Task<IEnumerable<T>> GetItemsAsync();
        Task<IEnumerable<T>> GetItemsAsync(string s = "");
    }
}
