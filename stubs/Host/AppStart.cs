// Stand-in for the phone: starts TelreRen as the phone project does (LoadApplication(new App(initializer))), with the
// stand-in server in-process unless API_BASE_URL is set, and the phone project's services (file saving, orientation).
using Prism;
using Prism.Ioc;
using TelreRen.Contracts.General;
using TelreRen.Server;

namespace TelreRen.Host
{
    public sealed partial class PhoneHost
    {
        /// <summary>Opens the app. appDataFolder: the app's data folder (default: APP_DATA, else ~/.telreren);
        /// apiBaseUrl: the server (default: API_BASE_URL, else the stand-in server started here on a free loopback port).</summary>
        public static PhoneHost Start(string appDataFolder = null, string apiBaseUrl = null)
        {
            NotRunning();
            var saved = new[] { "APP_DATA", "API_BASE_URL" }.ToDictionary(k => k, Environment.GetEnvironmentVariable);
            apiBaseUrl ??= saved["API_BASE_URL"];
            var server = string.IsNullOrEmpty(apiBaseUrl) ? StandInServer.Start("http://127.0.0.1:0") : null;
            Environment.SetEnvironmentVariable("API_BASE_URL", server?.Urls.First() ?? apiBaseUrl);
            if (appDataFolder != null) Environment.SetEnvironmentVariable("APP_DATA", appDataFolder);
            return Launch(() => new App(new PhoneInitializer()), () =>
            {
                server?.StopAsync().GetAwaiter().GetResult();
                (server as IDisposable)?.Dispose();
                foreach (var (key, value) in saved) Environment.SetEnvironmentVariable(key, value);
            });
        }
    }

    // What the phone project registers in the container.
    sealed class PhoneInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IFileService, FileService>();
            containerRegistry.RegisterSingleton<IOrientationHandler, OrientationHandler>();
        }
    }

    // Saves files into the app's data folder.
    sealed class FileService : IFileService
    {
        public async Task<string> DownloadAndSave(string url)
        {
            using var http = new HttpClient();
            var bytes = await http.GetByteArrayAsync(url);
            var name = Path.GetFileName(new Uri(url).LocalPath);
            return DownloadAndSaveFromByte(bytes, Path.GetFileNameWithoutExtension(name), Path.GetExtension(name));
        }

        public string DownloadAndSaveFromByte(byte[] bytes, string name, string extension = "")
        {
            if (!string.IsNullOrEmpty(extension) && !extension.StartsWith('.')) extension = "." + extension;
            var path = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, name + extension);
            File.WriteAllBytes(path, bytes);
            Console.WriteLine($"[phone] saved {path}");
            return path;
        }
    }

    sealed class OrientationHandler : IOrientationHandler
    {
        public void ForceLandscape() => Console.WriteLine("[phone] orientation: landscape");
        public void ForcePortrait() => Console.WriteLine("[phone] orientation: portrait");
    }
}
