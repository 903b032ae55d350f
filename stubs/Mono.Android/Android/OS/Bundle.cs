// Stand-in of Mono.Android (the Android host), written for this project: a bundle of named values.
using System.Collections.Generic;

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
        /// <summary>
        /// Keys go into a Dictionary, so a null key throws ArgumentNullException in this stub,
        /// whereas Android's Bundle accepts null keys.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            if (other != null)
            {
                foreach (var pair in other._values) _values[pair.Key] = pair.Value;
            }
        }

        public ICollection<string> KeySet() => _values.Keys;

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public void Remove(string key) => _values.Remove(key);

        public void PutString(string key, string value) => _values[key] = value;

        public void PutInt(string key, int value) => _values[key] = value;

        public void PutLong(string key, long value) => _values[key] = value;

        public void PutBoolean(string key, bool value) => _values[key] = value;

        public void PutDouble(string key, double value) => _values[key] = value;

        public void PutBundle(string key, Bundle value) => _values[key] = value;

        public string GetString(string key) => _values.TryGetValue(key, out var value) ? value as string : null;

        public string GetString(string key, string defaultValue) => GetString(key) ?? defaultValue;

        public int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var value) && value is int number ? number : defaultValue;

        public long GetLong(string key, long defaultValue = 0) => _values.TryGetValue(key, out var value) && value is long number ? number : defaultValue;

        public bool GetBoolean(string key, bool defaultValue = false) => _values.TryGetValue(key, out var value) && value is bool flag ? flag : defaultValue;

        public double GetDouble(string key, double defaultValue = 0) => _values.TryGetValue(key, out var value) && value is double number ? number : defaultValue;

        public Bundle GetBundle(string key) => _values.TryGetValue(key, out var value) ? value as Bundle : null;

        public object Get(string key) => _values.TryGetValue(key, out var value) ? value : null;

        internal void PutObject(string key, object value) => _values[key] = value;
    }
}
