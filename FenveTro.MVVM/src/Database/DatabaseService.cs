using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>
    /// The app's SQLite database (sqlite-net). A row type's table is created on its first use.
    /// InsertUpdateItem inserts a row whose Id is 0 and updates the others, inserting them under
    /// their Id when no row has it; it returns the row's Id. The Async methods run the same work on
    /// the thread pool.
    /// </summary>
    public class DatabaseService : IDatabaseService
    {
        /// <summary>Ends in "sql": clearing the downloads keeps such files of the files folder.</summary>
        public const string DatabaseName = "FenveTro.sql";

        /// <summary>
        /// Folder of the database file; null means the app's personal folder (the app's files
        /// folder on Android). Read when the connection is first opened.
        /// </summary>
        public static string DatabaseFolder { get; set; }

        private readonly object gate = new object();
        private readonly HashSet<Type> tables = new HashSet<Type>();
        private SQLiteConnection connection;

        public Task InitAsync() => Task.Run(() => Run<object>(null, _ => null));

        public T GetItem<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new()
        {
            return Run(typeof(T), c => exp == null ? c.Table<T>().FirstOrDefault() : c.Table<T>().Where(exp).FirstOrDefault());
        }

        public List<T> GetItems<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new()
        {
            return Run(typeof(T), c => exp == null ? c.Table<T>().ToList() : c.Table<T>().Where(exp).ToList());
        }

        public int InsertUpdateItem<T>(T item) where T : IDatabaseModel
        {
            return Run(item.GetType(), c =>
            {
                if (item.Id == 0)
                    c.Insert(item);
                else if (c.Update(item) == 0)
                    c.InsertOrReplace(item);
                return item.Id;
            });
        }

        public void InsertUpdateItems<T>(List<T> items) where T : IDatabaseModel
        {
            lock (gate)
            {
                foreach (var item in items)
                    InsertUpdateItem(item);
            }
        }

        public int DeleteItem<T>(T item) where T : IDatabaseModel, new()
        {
            return Run(typeof(T), c => c.Delete(item));
        }

        public void DeleteItems<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new()
        {
            Run(typeof(T), c => exp == null ? c.DeleteAll<T>() : c.Table<T>().Delete(exp));
        }

        public int Count<T>() where T : IDatabaseModel, new()
        {
            return Run(typeof(T), c => c.Table<T>().Count());
        }

        public bool Exists<T>(Func<T, bool> predicate = null) where T : IDatabaseModel, new()
        {
            return Run(typeof(T), c => c.Table<T>().ToList().Any(predicate ?? (_ => true)));
        }

        public Task<T> GetItemAsync<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new() => Task.Run(() => GetItem(exp));

        public Task<List<T>> GetItemsAsync<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new() => Task.Run(() => GetItems(exp));

        public Task<int> InsertUpdateItemAsync<T>(T item) where T : IDatabaseModel => Task.Run(() => InsertUpdateItem(item));

        public Task<bool> InsertUpdateItemsAsync<T>(List<T> items) where T : IDatabaseModel => Task.Run(() => { InsertUpdateItems(items); return true; });

        public Task<int> DeleteItemAsync<T>(T item) where T : IDatabaseModel, new() => Task.Run(() => DeleteItem(item));

        public Task<bool> DeleteItemsAsync<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new() => Task.Run(() => { DeleteItems(exp); return true; });

        public Task<int> CountAsync<T>() where T : IDatabaseModel, new() => Task.Run(() => Count<T>());

        public Task<bool> ExistsAsync<T>(Func<T, bool> predicate = null) where T : IDatabaseModel, new() => Task.Run(() => Exists(predicate));

        /// <summary>Opens the connection and creates the row type's table when needed, then runs the work under one lock.</summary>
        private TResult Run<TResult>(Type rowType, Func<SQLiteConnection, TResult> work)
        {
            lock (gate)
            {
                if (connection == null)
                {
                    var folder = DatabaseFolder ?? Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    Directory.CreateDirectory(folder);
                    connection = new SQLiteConnection(Path.Combine(folder, DatabaseName));
                }
                if (rowType != null && tables.Add(rowType))
                    connection.CreateTable(rowType);
                return work(connection);
            }
        }
    }
}
