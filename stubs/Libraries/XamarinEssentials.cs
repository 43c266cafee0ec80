// Stand-in for Xamarin.Essentials: the members the app calls. Storage (preferences, secure storage,
// version history) is kept in files in the app's data folder; device actions print "[phone] ...".
using System.Drawing;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        // APP_DATA, else ~/.telreren; read on each access, created when missing.
        public static string AppDataDirectory => Dir(Environment.GetEnvironmentVariable("APP_DATA") is { Length: > 0 } d
            ? d : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".telreren"));

        /// <summary>
        /// Unlike the platform's own cache folder, this lies inside the data folder, so it follows
        /// APP_DATA.
        /// </summary>
        public static string CacheDirectory => Dir(Path.Combine(AppDataDirectory, "cache"));

        internal static string Dir(string path) { Directory.CreateDirectory(path); return path; }
    }

    // A JSON object kept in one file of the data folder.
    internal static class JsonFileStore
    {
        static readonly object Gate = new object();

        public static T Use<T>(string file, Func<JObject, (T result, bool changed)> action)
        {
            lock (Gate)
            {
                var path = Path.Combine(FileSystem.AppDataDirectory, file);
                var obj = File.Exists(path)
                    ? JObject.Load(new JsonTextReader(new StringReader(File.ReadAllText(path))) { DateParseHandling = DateParseHandling.None })
                    : new JObject();
                var (result, changed) = action(obj);
                if (changed) File.WriteAllText(path, obj.ToString());
                return result;
            }
        }
    }

    public static class Preferences
    {
        const string File = "preferences.json";

        public static bool ContainsKey(string key) => JsonFileStore.Use(File, o => (o.ContainsKey(key), false));
        public static void Remove(string key) => JsonFileStore.Use(File, o => (o.Remove(key), true));
        public static void Clear() => JsonFileStore.Use(File, o => { o.RemoveAll(); return (0, true); });

        // A stored value of another type is read in its string form and parsed (the app writes some keys as int and reads them as string).
        public static string Get(string key, string defaultValue) => Read(key, defaultValue, s => s);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue, s => bool.TryParse(s, out var v) ? v : defaultValue);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue, s => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue);

        public static void Set(string key, string value) => Write(key, value == null ? null : new JValue(value));
        public static void Set(string key, bool value) => Write(key, new JValue(value));
        public static void Set(string key, int value) => Write(key, new JValue(value));

        static T Read<T>(string key, T defaultValue, Func<string, T> parse) => JsonFileStore.Use(File, o =>
            (o[key] is JValue v && v.Value != null ? parse(Convert.ToString(v.Value, CultureInfo.InvariantCulture)) : defaultValue, false));

        static void Write(string key, JValue value) => JsonFileStore.Use(File, o =>
        {
            if (value == null) o.Remove(key); else o[key] = value;
            return (0, true);
        });
    }

    /// <summary>
    /// Values are written as plain JSON text in the data folder, not into the platform's protected
    /// key store.
    /// </summary>
    public static class SecureStorage
    {
        const string File = "securestorage.json";

        public static Task<string> GetAsync(string key) => Task.FromResult(JsonFileStore.Use(File, o => ((string)o[key], false)));

        public static Task SetAsync(string key, string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            JsonFileStore.Use(File, o => { o[key] = value; return (0, true); });
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => JsonFileStore.Use(File, o => { var r = o.Remove(key); return (r, r); });
    }

    public static class VersionTracking
    {
        const string VersionsKey = "VersionTracking.Versions", BuildsKey = "VersionTracking.Builds";
        static string _trackedFolder;
        static bool _firstLaunch;

        static Assembly AppAssembly => Xamarin.Forms.Application.Current?.GetType().Assembly;

        /// <summary>
        /// Read from the assembly of the running Forms application (the informational version
        /// before any '+', else the three-part assembly version, else 1.0.0), not from the
        /// installed package's version string as in the library.
        /// </summary>
        public static string CurrentVersion
        {
            get
            {
                var asm = AppAssembly;
                var info = asm?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion?.Split('+')[0];
                return !string.IsNullOrEmpty(info) ? info : asm?.GetName().Version?.ToString(3) ?? "1.0.0";
            }
        }

        /// <summary>
        /// The build is the assembly version's revision when it is above zero, else "1", instead of
        /// the package's build string.
        /// </summary>
        public static string CurrentBuild => AppAssembly?.GetName().Version is { Revision: > 0 } v ? v.Revision.ToString(CultureInfo.InvariantCulture) : "1";

        // True only for the first Track() ever in the current data folder.
        public static bool IsFirstLaunchEver => _trackedFolder == FileSystem.AppDataDirectory ? _firstLaunch : !Preferences.ContainsKey(VersionsKey);

        public static void Track()
        {
            _trackedFolder = FileSystem.AppDataDirectory;
            _firstLaunch = !Preferences.ContainsKey(VersionsKey);
            Append(VersionsKey, CurrentVersion);
            Append(BuildsKey, CurrentBuild);
        }

        static void Append(string key, string value)
        {
            var list = Preferences.Get(key, "").Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();
            if (!list.Contains(value)) list.Add(value);
            Preferences.Set(key, string.Join("|", list));
        }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;
        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        /// <summary>
        /// Always Internet, whatever the machine's actual connection, where the library reports the
        /// current network state.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;

        // The network never changes here, so handlers are not kept.
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
    }

    public static class MainThread
    {
        public static bool IsMainThread => !Xamarin.Forms.Device.IsInvokeRequired;
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }

    internal static class Phone
    {
        public static void Say(FormattableString text) => Console.WriteLine("[phone] " + text.ToString(CultureInfo.InvariantCulture));
    }

    public static class Launcher
    {
        /// <summary>
        /// Always false, for any URI, while the library checks whether some app can handle it.
        /// </summary>
        public static Task<bool> CanOpenAsync(string uri) => Task.FromResult(false);
        public static Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(false);
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));
        public static Task OpenAsync(Uri uri) { Phone.Say($"open {uri}"); return Task.CompletedTask; }
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(double latitude, double longitude, MapLaunchOptions options)
        {
            Phone.Say($"open the map at {latitude},{longitude} ({options?.Name})");
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number)) throw new ArgumentNullException(nameof(number));
            Phone.Say($"dial {number}");
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Phone.Say($"compose an email to {string.Join(", ", message?.To ?? new List<string>())}, subject: {message?.Subject}, body: {message?.Body}");
            return Task.CompletedTask;
        }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) => FullPath = fullPath ?? throw new ArgumentNullException(nameof(fullPath));
        public string FullPath { get; }
        public string FileName => Path.GetFileName(FullPath);
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
        public Rectangle PresentationSourceBounds { get; set; } = Rectangle.Empty;
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            if (request?.File == null) throw new ArgumentException("A file is required.", nameof(request));
            Phone.Say($"share the file {request.File.FullPath} ({request.Title})");
            return Task.CompletedTask;
        }
    }

    public static class AppInfo
    {
        public static void ShowSettingsUI() => Phone.Say($"open the app's settings");
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _name;
        DevicePlatform(string name) => _name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public bool Equals(DevicePlatform other) => string.Equals(_name ?? "Unknown", other._name ?? "Unknown");
        public override bool Equals(object obj) => obj is DevicePlatform p && Equals(p);
        public override int GetHashCode() => (_name ?? "Unknown").GetHashCode();
        public override string ToString() => _name ?? "Unknown";
        public static bool operator ==(DevicePlatform a, DevicePlatform b) => a.Equals(b);
        public static bool operator !=(DevicePlatform a, DevicePlatform b) => !a.Equals(b);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        readonly string _name;
        DeviceIdiom(string name) => _name = name;

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");
        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");
        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");
        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");

        public bool Equals(DeviceIdiom other) => string.Equals(_name ?? "Unknown", other._name ?? "Unknown");
        public override bool Equals(object obj) => obj is DeviceIdiom p && Equals(p);
        public override int GetHashCode() => (_name ?? "Unknown").GetHashCode();
        public override string ToString() => _name ?? "Unknown";
        public static bool operator ==(DeviceIdiom a, DeviceIdiom b) => a.Equals(b);
        public static bool operator !=(DeviceIdiom a, DeviceIdiom b) => !a.Equals(b);
    }

    public static class DeviceInfo
    {
        // Unknown platform: the app's iOS/Android branches take their neutral path (plain file paths, the store URL of the else branch).
        public static DevicePlatform Platform => DevicePlatform.Unknown;
        /// <summary>
        /// Always Phone, where the library reports the device's real idiom.
        /// </summary>
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
    }

    public class Location
    {
        public Location() { }
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; Timestamp = DateTimeOffset.UtcNow; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public class GeolocationRequest
    {
        public GeolocationRequest() { }
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout) { DesiredAccuracy = accuracy; Timeout = timeout; }
        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        // DEVICE_LOCATION = "lat,lon"; unset (or unreadable) means no location and no permission.
        internal static Location DeviceLocation
        {
            get
            {
                var parts = (Environment.GetEnvironmentVariable("DEVICE_LOCATION") ?? "").Split(',');
                return parts.Length == 2
                    && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                    && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon)
                    ? new Location(lat, lon) : null;
            }
        }

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(DeviceLocation);

        /// <summary>
        /// The request's accuracy and timeout are ignored, and a set DEVICE_LOCATION is returned at
        /// once instead of waiting for a fix.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request) =>
            DeviceLocation is { } l ? Task.FromResult(l) : Task.FromException<Location>(new PermissionException("LocationWhenInUse permission was not granted: Denied"));
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();
            /// <summary>
            /// No prompt is shown: asking returns the current status, where the platform would ask
            /// the user.
            /// </summary>
            public virtual Task<PermissionStatus> RequestAsync() => CheckStatusAsync();
        }

        public class LocationWhenInUse : BasePermission
        {
            public override Task<PermissionStatus> CheckStatusAsync() =>
                Task.FromResult(Geolocation.DeviceLocation != null ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().CheckStatusAsync();
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().RequestAsync();
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException() { }
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException() { }
        public FeatureNotEnabledException(string message) : base(message) { }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }
}
