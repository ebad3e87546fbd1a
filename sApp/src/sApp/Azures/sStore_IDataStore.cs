/*
 * Generic asynchronous store contract keyed by Guid that matches the client store but adds a
 * listing by Guid and filter, where the filter defaults to "order". Adding returns the stored
 * item, while update and delete report success as bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace sApp.Azures
{
    public interface sStore_IDataStore<T>
    {
        Task<T> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(Guid id);
        Task<T> GetItemAsync(Guid id);
        Task<T> GetItemAsync(string sObject = "");
        Task<T> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "");
        Task<T> GetItemAsync(string[] sObjectArray);
        Task<IEnumerable<T>> GetItemsAsync();
        Task<IEnumerable<T>> GetItemsAsync(Guid id, string filter = "order");
        Task<IEnumerable<T>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "");
        Task<IEnumerable<T>> GetItemsAsync(string[] sObjectArray);
        Task<IEnumerable<T>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "");
    }
}
