/*
 * Cache keyed by string. Saving is async, while reads and the per-key expiry check are
 * synchronous. CleanData takes no key.
 */
using System.Threading.Tasks;

namespace TelreRen.Contracts.Data
{
    public interface ICachingService
    {
        Task SaveData<T>(string key, T data);
        T GetData<T>(string key);
        bool IsDataExpired(string key);
        void CleanData();
    }
}
