/*
 * Wraps one encrypted SQLite connection for the SqlData table. The constructor opens the
 * connection with a key from configuration and creates the table. The other methods pass SqlData
 * rows straight to the async connection to read, insert, update and delete them.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalreTix.Core.Database
{
    public class Database
    {
        SQLiteAsyncConnection _database;
        private IConfigurationService _configurationService = null;

        public Database(string dbPath, IConfigurationService configurationService)
        {
            _configurationService = configurationService;
            var options = new SQLiteConnectionString(dbPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.SharedCache, true, key: _configurationService.Configuration.DBKey, preKeyAction: null, postKeyAction: c => c.Execute("PRAGMA cipher_compatibility = 3"));
            _database = new SQLiteAsyncConnection(options);
            // Waited on so the table exists before any call made after construction.
            _database.CreateTableAsync<SqlData>().GetAwaiter().GetResult();
        }

        public Task<List<SqlData>> GetDataAsync()
        {
            // The catch only sees exceptions raised while the query is being started. A failure
            // inside the returned task surfaces when the caller awaits it, and a caught exception
            // yields a null task rather than an empty list.
            try
            {
                return _database.Table<SqlData>().ToListAsync();
            }
            catch
            {
                return null;
            }      
        }

        /// <summary>
        /// Each write returns the row count that sqlite-net reports. Update and delete find the row
        /// by SqlData's primary key.
        /// </summary>
        public Task<int> SaveDataAsync(SqlData data)
        {
            return _database.InsertAsync(data);
        }

        public Task<int> UpdateDataAsync(SqlData data)
        {
            return _database.UpdateAsync(data);
        }

        public Task<int> DeleteDataAsync(SqlData data)
        {
            return _database.DeleteAsync(data);
        }

        /// <summary>
        /// Removes every SqlData row but keeps the table.
        /// </summary>
        public Task<int> DeleteAll()
        {
            return _database.DeleteAllAsync<SqlData>();
        }
    }
}
