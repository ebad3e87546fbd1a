/*
 * Keeps IStudy_VWordMeaning rows in a SQLite table with the same lazy pattern as
 * EWordMeaningDataLocal, but with no IDataStore members. Callers await Instance, which creates the
 * table once, and then use the returned store. Every method hands back sqlite-net's task directly.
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
    /// The Vietnamese word meanings kept on the phone, in the app's SQLite file
    /// (SQliteConstants.DatabasePath). Instance opens the table once and hands out one store.
    /// </summary>
    public class VWordMeaningDataLocal
    {
        /// <summary>
        /// This Lazy is a separate static from the one in EWordMeaningDataLocal, so each class
        /// opens its own connection to the same file.
        /// </summary>
        static readonly Lazy<SQLiteAsyncConnection> lazyInitializer = new Lazy<SQLiteAsyncConnection>(() =>
        {
            return new SQLiteAsyncConnection(SQliteConstants.DatabasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache);
        });

        static SQLiteAsyncConnection Database => lazyInitializer.Value;

        /// <summary>
        /// The factory runs once, so all awaits of Instance share one store and one
        /// CreateTableAsync call.
        /// </summary>
        static readonly Lazy<Task<VWordMeaningDataLocal>> instance = new Lazy<Task<VWordMeaningDataLocal>>(async () =>
        {
            await Database.CreateTableAsync<IStudy_VWordMeaning>().ConfigureAwait(false);
            return new VWordMeaningDataLocal();
        });

        public static Task<VWordMeaningDataLocal> Instance => instance.Value;

        public Task<List<IStudy_VWordMeaning>> GetItemsAsync()
        {
            return Database.Table<IStudy_VWordMeaning>().ToListAsync();
        }

        public Task<int> SaveItemAsync(IStudy_VWordMeaning item)
        {
            // Id 0 means not yet stored, so the row is inserted; a nonzero Id updates the matching
            // row, giving 0 if none matches.
            if (item.Id != 0)
                return Database.UpdateAsync(item);
            return Database.InsertAsync(item);
        }

        public Task<int> DeleteItemAsync(IStudy_VWordMeaning item)
        {
            return Database.DeleteAsync(item);
        }
    }
}
