// Stand-in for Plugin.LatestVersion: the store's version comes from STORE_VERSION (unset: the app is the latest).
using Xamarin.Essentials;

namespace Plugin.LatestVersion
{
    public interface ILatestVersion
    {
        Task<bool> IsUsingLatestVersion();
        Task OpenAppInStore();
    }

    public static class CrossLatestVersion
    {
        public static ILatestVersion Current { get; } = new LatestVersionImplementation();
    }

    public class LatestVersionImplementation : ILatestVersion
    {
        /// <summary>
        /// Unlike the store lookup, an unparsable STORE_VERSION or installed version also counts as
        /// the latest.
        /// </summary>
        public Task<bool> IsUsingLatestVersion() => Task.FromResult(
            !Version.TryParse(Environment.GetEnvironmentVariable("STORE_VERSION"), out var store)
            || !Version.TryParse(VersionTracking.CurrentVersion, out var installed)
            || installed >= store);

        public Task OpenAppInStore()
        {
            Console.WriteLine("[phone] open the app's store page");
            return Task.CompletedTask;
        }
    }
}
