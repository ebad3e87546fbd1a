/*
 * Keeps customer records in the on-device SQLite database through one connection that every
 * instance shares and that opens on first use. The constructor starts table creation without
 * waiting for it, so other calls can run before the table exists. Saving inserts or updates
 * depending on whether the record's Id is empty.
 */
using SQLite;
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace sApp.Local
{
    public class sShop_CustomerStoreLocal
    {
        /// <summary>
        /// ReadWrite plus Create makes the database file if it is absent.
        /// </summary>
        static readonly Lazy<SQLiteAsyncConnection> lazyInitializer = new Lazy<SQLiteAsyncConnection>(() =>
        {
            return new SQLiteAsyncConnection(SQliteConstants.DatabasePath, SQLite.SQLiteOpenFlags.ReadWrite | SQLite.SQLiteOpenFlags.Create | SQLite.SQLiteOpenFlags.SharedCache);
        });

        static SQLiteAsyncConnection Database => lazyInitializer.Value;
        /// <summary>
        /// Set only after this code creates the table, so it stays false when a mapping already
        /// existed.
        /// </summary>
        static bool initialized = false;

        public sShop_CustomerStoreLocal()
        {
            InitializeAsync().SafeFireAndForget(false);
        }

        async Task InitializeAsync()
        {
            if (!initialized)
            {
                // Skips creation when the connection already maps the customer type.
                if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(sShop_T_Customer).Name))
                {
                    await Database.CreateTablesAsync(CreateFlags.None, typeof(sShop_T_Customer)).ConfigureAwait(false);
                    initialized = true;
                }
            }
        }

        public Task<List<sShop_T_Customer>> GetItemsAsync()
        {
            return Database.Table<sShop_T_Customer>().ToListAsync();
        }

        public Task<List<sShop_T_Customer>> GetItemsNotDoneAsync()
        {
            // Done is stored as an integer, so 0 selects records not marked done.
            return Database.QueryAsync<sShop_T_Customer>("SELECT * FROM [sShop_T_Customer] WHERE [Done] = 0");
        }

        public Task<sShop_T_Customer> GetItemAsync(Guid id)
        {
            // Resolves to the type's default when no row has this Id.
            return Database.Table<sShop_T_Customer>().Where(i => i.Id == id).FirstOrDefaultAsync();
        }

        public Task<int> SaveItemAsync(sShop_T_Customer item)
        {
            // A record whose Id is Guid.Empty is inserted and any other Id is updated; the int is
            // the number of rows changed.
            if (item.Id != Guid.Empty)
                return Database.UpdateAsync(item);
            else
                return Database.InsertAsync(item);
        }

        public Task<int> DeleteItemAsync(sShop_T_Customer item)
        {
            return Database.DeleteAsync(item);
        }
    }
}
