/*
 * Keeps IStudy_EWordMeaning rows in a SQLite table through one shared async connection. The
 * connection opens on the first use of Database. The store is handed out only after
 * CreateTableAsync has finished, so callers await Instance before any read or write, and every
 * await gets the same store. The public methods return sqlite-net's row counts, while the explicit
 * IDataStore members turn these into the item, a bool or an IEnumerable for code that works
 * through the interface.
 */
using SQLite;
using sApp.Local;
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace sApp.Data
{
    /// <summary>
    /// The English word meanings kept on the phone, in the app's SQLite file
    /// (SQliteConstants.DatabasePath). Instance opens the table once and hands out one store.
    /// </summary>
    public class EWordMeaningDataLocal : IDataStore<IStudy_EWordMeaning>
    {
        /// <summary>
        /// Lazy builds the connection once for this class, on the first read of Database; ReadWrite
        /// with Create makes the file when it is not there yet.
        /// </summary>
        static readonly Lazy<SQLiteAsyncConnection> lazyInitializer = new Lazy<SQLiteAsyncConnection>(() =>
        {
            return new SQLiteAsyncConnection(SQliteConstants.DatabasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache);
        });

        static SQLiteAsyncConnection Database => lazyInitializer.Value;

        /// <summary>
        /// The factory runs once, and every later read of Instance returns the same task, so the
        /// table is created a single time even when several callers await together.
        /// </summary>
        static readonly Lazy<Task<EWordMeaningDataLocal>> instance = new Lazy<Task<EWordMeaningDataLocal>>(async () =>
        {
            await Database.CreateTableAsync<IStudy_EWordMeaning>().ConfigureAwait(false);
            return new EWordMeaningDataLocal();
        });

        public static Task<EWordMeaningDataLocal> Instance => instance.Value;

        public Task<List<IStudy_EWordMeaning>> GetItemsAsync()
        {
            return Database.Table<IStudy_EWordMeaning>().ToListAsync();
        }

        public Task<int> AddItemAsync(IStudy_EWordMeaning item)
        {
            return Database.InsertAsync(item);
        }

        public Task<int> SaveItemAsync(IStudy_EWordMeaning item)
        {
            // An Id of 0 is taken as a row not yet stored and is inserted; any other Id updates
            // the stored row with that key, and the count is 0 when no such row exists.
            if (item.Id != 0)
                return Database.UpdateAsync(item);
            return Database.InsertAsync(item);
        }

        public Task<int> DeleteItemAsync(IStudy_EWordMeaning item)
        {
            return Database.DeleteAsync(item);
        }

        async Task<IStudy_EWordMeaning> IDataStore<IStudy_EWordMeaning>.AddItemAsync(IStudy_EWordMeaning item)
        {
            // The insert count is dropped, and the same object goes back to the interface caller.
            await AddItemAsync(item);
            return item;
        }

        async Task<bool> IDataStore<IStudy_EWordMeaning>.UpdateItemAsync(IStudy_EWordMeaning item)
        {
            // True only when UpdateAsync reports at least one changed row.
            return await Database.UpdateAsync(item) > 0;
        }

        // The table's key is an int, so a Guid finds nothing to delete or read.
        Task<bool> IDataStore<IStudy_EWordMeaning>.DeleteItemAsync(Guid id)
        {
            throw new NotImplementedException();
        }

        Task<IStudy_EWordMeaning> IDataStore<IStudy_EWordMeaning>.GetItemAsync(Guid id)
        {
            throw new NotImplementedException();
        }

        async Task<IEnumerable<IStudy_EWordMeaning>> IDataStore<IStudy_EWordMeaning>.GetItemsAsync()
        {
            return await GetItemsAsync();
        }
    }
}
