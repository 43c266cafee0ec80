using System.IO;
using Microsoft.AspNetCore.Builder;
using TelreRen.Host;
using TelreRen.Server;
using Xunit;

// Xamarin.Forms state is static: one app at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelreRen.Tests
{
    /// <summary>
    /// Starts the app through the phone host, each test with a new data folder and its own server.
    /// </summary>
    static class Phones
    {
        public const string Classicare = "rafael.ortiz@example.com", ClassicarePassword = "Ortiz#2024";
        public const string Comercial = "maria.soler@example.com", ComercialPassword = "Soler#2024";

        public static string NewFolder() => Directory.CreateTempSubdirectory("telreren-").FullName;

        public static PhoneHost Start(string folder = null, string api = null) => PhoneHost.Start(folder ?? NewFolder(), api);

        /// <summary>
        /// A stand-in server of the test's own, whose data the test changes while the app runs.
        /// </summary>
        public static WebApplication Server(out Store store)
        {
            var server = StandInServer.Start("http://127.0.0.1:0");
            store = (Store)server.Services.GetService(typeof(Store));
            return server;
        }

        /// <summary>
        /// Opens the login page, past the introduction of a first start.
        /// </summary>
        public static PhoneHost AtLogin(string folder = null, string api = null)
        {
            var phone = Start(folder, api);
            if (phone.Screen.Contains("Get started"))
                phone.Tap("Get started");
            phone.WaitFor("Log in");
            return phone;
        }

        public static void LogIn(this PhoneHost phone, string user, string password)
        {
            phone.Type("Username", user);
            phone.Type("Password", password);
            phone.Tap("Log in");
        }

        /// <summary>
        /// Logs in and closes the one-time welcome popup on the home tab.
        /// </summary>
        public static PhoneHost Home(string user = Classicare, string password = ClassicarePassword, string api = null)
        {
            var phone = AtLogin(null, api);
            phone.LogIn(user, password);
            phone.WaitFor("Member cards");
            if (phone.Screen.Contains("Welcome to"))
                phone.Tap("Start");
            return phone;
        }
    }
}
