// Stand-in for Prism 7.2's parameter collections (Prism.Common.ParametersBase, Prism.Navigation.NavigationParameters).
using System.Collections;
using System.ComponentModel;
using System.Net;

namespace Prism.Common
{
    /// <summary>
    /// Lacks GetValues&lt;T&gt;, which Prism's IParameters declares for reading every value stored
    /// under a key.
    /// </summary>
    public interface IParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        int Count { get; }
        IEnumerable<string> Keys { get; }
        object this[string key] { get; }
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    public abstract class ParametersBase : IParameters
    {
        readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        protected ParametersBase() { }

        // "a=1&b=2" (a leading '?' is allowed).
        protected ParametersBase(string query)
        {
            foreach (var pair in (query ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=', 2);
                Add(WebUtility.UrlDecode(kv[0]), kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : null);
            }
        }

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;
        public int Count => _entries.Count;
        public IEnumerable<string> Keys => _entries.Select(e => e.Key);
        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));
        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default;

        public bool TryGetValue<T>(string key, out T value)
        {
            value = default;
            if (!ContainsKey(key)) return false;
            var raw = this[key];
            if (raw is T t) value = t;
            else if (raw != null)
            {
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                value = (T)(raw is string s ? TypeDescriptor.GetConverter(type).ConvertFromInvariantString(s) : Convert.ChangeType(raw, type));
            }
            return true;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Prism.Navigation
{
    public interface INavigationParameters : Common.IParameters { }

    public class NavigationParameters : Common.ParametersBase, INavigationParameters
    {
        public NavigationParameters() { }
        public NavigationParameters(string query) : base(query) { }
    }
}
