/*
 * Two generic asynchronous contracts keyed by Guid. One has a single credential lookup for login.
 * The other covers full item storage: adding returns the stored item as T, and lookups and
 * listings take one, three or an array of string filters, or a date range.
 */
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace sApp.Azures
{
    public interface sHome_IDataStoreForLogin<T>
    {
        Task<T> GetItemAsync(string name = "", string password = "");
    }

    public interface sHome_IDataStore<T>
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
