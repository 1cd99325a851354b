// Stand-in for Mono.Android's Android.Content.ISharedPreferences and ISharedPreferencesEditor: named key/value
// settings, kept in memory per name for the life of the device.
using System.Collections.Generic;

namespace Android.Content
{
    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor Edit();

        bool Contains(string key);

        bool GetBoolean(string key, bool defValue);

        int GetInt(string key, int defValue);

        long GetLong(string key, long defValue);

        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor PutLong(string key, long value);

        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor Remove(string key);

        ISharedPreferencesEditor Clear();

        bool Commit();

        void Apply();
    }

    /// <summary>In-memory preferences; an editor's changes apply on Commit or Apply.</summary>
    internal sealed class MemoryPreferences : Java.Lang.Object, ISharedPreferences
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ISharedPreferencesEditor Edit() => new Editor(this);

        public bool Contains(string key)
        {
            lock (values)
                return values.ContainsKey(key);
        }

        /// <summary>
        /// A stored value of another type gives the default here, while Android throws
        /// ClassCastException.
        /// </summary>
        T Get<T>(string key, T defValue)
        {
            lock (values)
                return values.TryGetValue(key, out var value) && value is T t ? t : defValue;
        }

        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);

        public int GetInt(string key, int defValue) => Get(key, defValue);

        public long GetLong(string key, long defValue) => Get(key, defValue);

        public string GetString(string key, string defValue) => Get(key, defValue);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly MemoryPreferences owner;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            bool clear;

            public Editor(MemoryPreferences owner)
            {
                this.owner = owner;
            }

            ISharedPreferencesEditor Put(string key, object value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);

            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            public ISharedPreferencesEditor Clear()
            {
                clear = true;
                return this;
            }

            /// <summary>
            /// Commit always returns true here, since nothing is written to disk; Android's returns
            /// false when the write fails.
            /// </summary>
            public bool Commit()
            {
                lock (owner.values)
                {
                    if (clear)
                        owner.values.Clear();
                    foreach (var pair in changes)
                    {
                        if (pair.Value == null)
                            owner.values.Remove(pair.Key);
                        else
                            owner.values[pair.Key] = pair.Value;
                    }
                }
                changes.Clear();
                clear = false;
                return true;
            }

            public void Apply() => Commit();
        }
    }
}
