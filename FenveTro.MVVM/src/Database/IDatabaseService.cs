/*
 * Generic storage contract for IDatabaseModel types. Each data operation comes as both an
 * awaitable method and a blocking twin, plus InitAsync. Reads and bulk deletes take an optional
 * expression filter that defaults to null. Most methods also require new() so instances can be
 * created; only the insert-update methods omit it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace FenveTro.MVVM.Database
{
    public interface IDatabaseService
    {
        Task<T> GetItemAsync<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new();
        Task<List<T>> GetItemsAsync<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new();
        Task<int> InsertUpdateItemAsync<T>(T item) where T : IDatabaseModel;
        Task<bool> InsertUpdateItemsAsync<T>(List<T> items) where T : IDatabaseModel;
        Task<int> DeleteItemAsync<T>(T item) where T : IDatabaseModel, new();
        Task<bool> DeleteItemsAsync<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new();
        Task<int> CountAsync<T>() where T : IDatabaseModel, new();
        /// <summary>
        /// Exists takes a plain Func rather than an Expression, so its predicate cannot be
        /// inspected or translated the way the other filters can.
        /// </summary>
        Task<bool> ExistsAsync<T>(Func<T, bool> predicate = null) where T : IDatabaseModel, new();

        T GetItem<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new();
        List<T> GetItems<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new();
        int InsertUpdateItem<T>(T item) where T : IDatabaseModel;
        void InsertUpdateItems<T>(List<T> items) where T : IDatabaseModel;
        int DeleteItem<T>(T item) where T : IDatabaseModel, new();
        void DeleteItems<T>(Expression<Func<T, bool>> exp = null) where T : IDatabaseModel, new();
        int Count<T>() where T : IDatabaseModel, new();
        bool Exists<T>(Func<T, bool> predicate = null) where T : IDatabaseModel, new();
        Task InitAsync();
    }
}
