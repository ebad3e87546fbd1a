/*
 * Declares a generic async store: add, update and delete items, and fetch one by Guid or fetch
 * all.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace sApp
{
    public interface IDataStore<T>
    {
        Task<T> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(Guid id);
        Task<T> GetItemAsync(Guid id);
        Task<IEnumerable<T>> GetItemsAsync();
    }
}
