// Stand-in for Android.OS.Bundle (Mono.Android): a map of saved values.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed partial class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            if (other != null)
                foreach (var pair in other.values)
                    values[pair.Key] = pair.Value;
        }

        public ICollection<string> KeySet() => values.Keys;

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public void Remove(string key) => values.Remove(key);

        public object Get(string key) => values.TryGetValue(key, out var value) ? value : null;

        internal void Set(string key, object value) => values[key] = value;

        T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var value) && value is T t ? t : defaultValue;

        public void PutString(string key, string value) => values[key] = value;

        public void PutBoolean(string key, bool value) => values[key] = value;

        public void PutInt(string key, int value) => values[key] = value;

        public void PutLong(string key, long value) => values[key] = value;

        public void PutDouble(string key, double value) => values[key] = value;

        public void PutFloat(string key, float value) => values[key] = value;

        public string GetString(string key) => Get<string>(key, null);

        public string GetString(string key, string defaultValue) => Get(key, defaultValue);

        public bool GetBoolean(string key, bool defaultValue = false) => Get(key, defaultValue);

        public int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

        public long GetLong(string key, long defaultValue = 0) => Get(key, defaultValue);

        public double GetDouble(string key, double defaultValue = 0) => Get(key, defaultValue);

        public float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
    }
}
