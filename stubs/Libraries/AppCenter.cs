// Stand-in for Microsoft.AppCenter (+ Analytics, Crashes): there is no AppCenter service here, so start,
// events and the user id go nowhere; tracked errors are written as one line to standard error.
namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) { }
        public static void SetUserId(string userId) { }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) { }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            Console.Error.WriteLine($"[error] {exception?.GetType().FullName}: {exception?.Message?.ReplaceLineEndings(" ")}");
    }
}
