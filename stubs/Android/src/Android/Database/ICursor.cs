// Stand-in for Mono.Android's Android.Database.ICursor: rows of a query result. RowCursor holds rows in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        bool MoveToFirst();

        bool MoveToNext();

        int GetColumnIndex(string columnName);

        int GetColumnIndexOrThrow(string columnName);

        string[] GetColumnNames();

        int GetInt(int columnIndex);

        long GetLong(int columnIndex);

        short GetShort(int columnIndex);

        string GetString(int columnIndex);

        void Close();
    }

    /// <summary>A cursor over in-memory rows that all have the columns of the first row.</summary>
    internal sealed class RowCursor : Java.Lang.Object, ICursor
    {
        readonly List<Dictionary<string, object>> rows;
        readonly string[] columns;
        int position = -1;

        public RowCursor(params Dictionary<string, object>[] rows)
        {
            this.rows = rows.ToList();
            columns = rows.Length == 0 ? Array.Empty<string>() : rows[0].Keys.ToArray();
        }

        public bool MoveToFirst() => (position = 0) < rows.Count;

        public bool MoveToNext() => ++position < rows.Count;

        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

        /// <summary>
        /// Throws a plain Java.Lang.Exception for a missing column, where Android's cursor throws
        /// IllegalArgumentException.
        /// </summary>
        public int GetColumnIndexOrThrow(string columnName) =>
            GetColumnIndex(columnName) is var i && i >= 0 ? i : throw new Java.Lang.Exception("column '" + columnName + "' does not exist");

        public string[] GetColumnNames() => columns;

        object Value(int columnIndex) => rows[position][columns[columnIndex]];

        public int GetInt(int columnIndex) => Convert.ToInt32(Value(columnIndex));

        public long GetLong(int columnIndex) => Convert.ToInt64(Value(columnIndex));

        public short GetShort(int columnIndex) => Convert.ToInt16(Value(columnIndex));

        public string GetString(int columnIndex) => Value(columnIndex)?.ToString();

        public void Close()
        {
        }
    }
}

namespace Android.Database.Sqlite
{
    /// <summary>Another app's database; there are no other apps here, so opening one fails.</summary>
    public sealed class SQLiteDatabase : Java.Lang.Object
    {
        /// <summary>
        /// Always throws, whatever the path and flags, where Android opens the file when it can.
        /// </summary>
        public static SQLiteDatabase OpenDatabase(string path, Java.Lang.Object factory, DatabaseOpenFlags flags) =>
            throw new SQLiteException("unable to open database file: " + path);

        /// <summary>
        /// Returns an empty cursor whatever the arguments, where Android runs the query and returns
        /// its rows.
        /// </summary>
        public ICursor Query(string table, string[] columns, string selection, string[] selectionArgs, string groupBy, string having, string orderBy) =>
            new RowCursor();
    }

    public class SQLiteException : Java.Lang.RuntimeException
    {
        public SQLiteException(string message) : base(message)
        {
        }
    }

    [Flags]
    public enum DatabaseOpenFlags
    {
        OpenReadwrite = 0,
        OpenReadonly = 1,
    }
}
