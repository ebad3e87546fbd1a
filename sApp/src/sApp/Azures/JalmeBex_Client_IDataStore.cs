/*
 * Declares three async generic store contracts that share no inheritance, so an implementer must
 * list each one it fulfils. JalmeBex_IDataStore<T> covers add, update, delete and lookups by Guid,
 * string or string array. JalmeBex_IDataStoreForReport<T> holds only the date-range query.
 * JalmeBex_Client_IDataStore<T> combines both sets.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace sApp.Azures
{
    public interface JalmeBex_Client_IDataStore<T>
    {
        Task<T> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(Guid id);
        Task<T> GetItemAsync(Guid id);
        /// <summary>
        /// A single-string call such as GetItemAsync("x") binds here rather than to the
        /// three-string overload, because this overload needs no default filled in. Defaults come
        /// from the interface at the call site, not from an implementation.
        /// </summary>
        Task<T> GetItemAsync(string sObject = "");
        Task<T> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "");
        Task<T> GetItemAsync(string[] sObjectArray);
        Task<IEnumerable<T>> GetItemsAsync();
        Task<IEnumerable<T>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "");
        Task<IEnumerable<T>> GetItemsAsync(string[] sObjectArray);
        Task<IEnumerable<T>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "");
    }
    public interface JalmeBex_IDataStoreForReport<T>
    {
        Task<IEnumerable<T>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "");
    }
    public interface JalmeBex_IDataStore<T>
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
    }
}
