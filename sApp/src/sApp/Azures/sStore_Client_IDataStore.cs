/*
 * Generic asynchronous store contract keyed by Guid, in which adding returns the stored item.
 * Reads select one item or a sequence by up to three string filters, a string array, or a date
 * range with an optional extra filter string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace sApp.Azures
{
    public interface sStore_Client_IDataStore<T>
    {
        Task<T> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(Guid id);
        Task<T> GetItemAsync(Guid id);
        Task<T> GetItemAsync(string sObject = "");
        Task<T> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "");
        Task<T> GetItemAsync(string[] sObjectArray);
        Task<IEnumerable<T>> GetItemsAsync();
        Task<IEnumerable<T>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "");
        Task<IEnumerable<T>> GetItemsAsync(string[] sObjectArray);
        Task<IEnumerable<T>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "");
    }
}
