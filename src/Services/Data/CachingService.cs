using System;
using System.Threading.Tasks;
using MonkeyCache.FileStore;
using TelreRen.Contracts.Data;

namespace TelreRen.Services.Data
{
    /// <summary>
    /// Keeps responses in the MonkeyCache barrel under the CachingConstants keys. Every entry
    /// expires a day after it is saved; a missing entry counts as expired.
    /// </summary>
    public class CachingService : ICachingService
    {
        private static readonly TimeSpan Expiration = TimeSpan.FromDays(1);

        public Task SaveData<T>(string key, T data)
        {
            Barrel.Current.Add(key, data, Expiration);
            return Task.CompletedTask;
        }

        public T GetData<T>(string key)
        {
            return Barrel.Current.Get<T>(key);
        }

        public bool IsDataExpired(string key)
        {
            return Barrel.Current.IsExpired(key);
        }

        public void CleanData()
        {
            Barrel.Current.EmptyAll();
        }
    }
}
