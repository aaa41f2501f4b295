// Stand-in for Prism.Core: Prism.Common.ParametersBase (ordered key/value list, query-string parsing, typed reads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Common
{
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        protected ParametersBase() { }

        protected ParametersBase(string query)
        {
            if (string.IsNullOrWhiteSpace(query)) return;
            foreach (var pair in query.TrimStart('?').Split('&'))
            {
                if (pair.Length == 0) continue;
                var i = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(i < 0 ? pair : pair.Substring(0, i));
                Add(key, i < 0 ? null : Uri.UnescapeDataString(pair.Substring(i + 1)));
            }
        }

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public int Count => _entries.Count;

        public IEnumerable<string> Keys => _entries.Select(e => e.Key);

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default(T);

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var e in _entries)
            {
                if (e.Key != key) continue;
                value = Convert<T>(e.Value);
                return true;
            }
            value = default(T);
            return false;
        }

        static T Convert<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T t) return t;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum) return (T)Enum.Parse(type, value.ToString());
            return (T)System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
