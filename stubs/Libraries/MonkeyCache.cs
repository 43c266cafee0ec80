// Stand-in for MonkeyCache.FileStore: a file cache under <data folder>/barrel, one JSON file per key, with an expiry time.
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace MonkeyCache
{
    public interface IBarrel
    {
        void Add<T>(string key, T data, TimeSpan expireIn);
        T Get<T>(string key);
        bool IsExpired(string key);
        void EmptyAll();
    }
}

namespace MonkeyCache.FileStore
{
    public class Barrel : IBarrel
    {
        /// <summary>
        /// Never read in this stub: files go to the barrel folder whether or not it is set, while
        /// the library builds its folder from it and throws when it is unset.
        /// </summary>
        public static string ApplicationId { get; set; }
        public static IBarrel Current { get; } = new Barrel();

        readonly object _gate = new object();

        class Entry
        {
            public string Key { get; set; }
            public DateTime ExpiresUtc { get; set; }
            public string Data { get; set; }
        }

        static string Folder => FileSystem.Dir(Path.Combine(FileSystem.AppDataDirectory, "barrel"));

        static string PathOf(string key) => Path.Combine(Folder, Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))) + ".json");

        Entry Read(string key)
        {
            var path = PathOf(key);
            return File.Exists(path) ? JsonConvert.DeserializeObject<Entry>(File.ReadAllText(path)) : null;
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentException("A key is required.", nameof(key));
            var entry = new Entry { Key = key, ExpiresUtc = DateTime.UtcNow.Add(expireIn), Data = JsonConvert.SerializeObject(data) };
            lock (_gate) File.WriteAllText(PathOf(key), JsonConvert.SerializeObject(entry));
        }

        // Returns the data even when expired (as the library does); default when missing.
        public T Get<T>(string key)
        {
            lock (_gate)
            {
                var entry = Read(key);
                return entry == null ? default : JsonConvert.DeserializeObject<T>(entry.Data);
            }
        }

        public bool IsExpired(string key)
        {
            lock (_gate) return !(Read(key) is { } e) || DateTime.UtcNow > e.ExpiresUtc;
        }

        public void EmptyAll()
        {
            lock (_gate)
                foreach (var file in Directory.GetFiles(Folder, "*.json")) File.Delete(file);
        }
    }
}
