/*
 * Covers app start and login: maintenance at start and on resume, an update prompt for a newer
 * store version, a password login that remembers a masked user name, login errors, fingerprint
 * login at the next start, and a token that expires mid-session. Two tests run their own
 * StandInServer on a loopback address with port 0 and read the address back from server.Urls. This
 * lets them restart it in maintenance mode or give it a three-second token lifetime, and each
 * stops its server in finally. Others steer the phone through STORE_VERSION or BIOMETRY, set by
 * With.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TelreRen.Host;
using TelreRen.Server;
using Xunit;

namespace TelreRen.Tests
{
    public class AuthTests
    {
        /// <summary>
        /// Runs the body with an environment variable set, then restores it.
        /// </summary>
        static void With(string name, string value, Action body)
        {
            // The old value is saved rather than assumed null, so a variable that was set before
            // the test is put back as it was.
            var saved = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
            try { body(); }
            finally { Environment.SetEnvironmentVariable(name, saved); }
        }

        [Fact]
        public async Task MaintenanceOnStartAndOnResumeOpensTheMaintenancePage()
        {
            // The third argument is the maintenance flag, off here; it is turned on when the
            // server is restarted below.
            var server = StandInServer.Start("http://127.0.0.1:0", null, false);
            var url = server.Urls.First();
            var folder = Phones.NewFolder();
            try
            {
                using (var phone = PhoneHost.Start(folder, url))
                {
                    // A fresh folder starts on the Get started screen while the server is not in
                    // maintenance.
                    Assert.Contains("Get started", phone.Screen);
                    // The phone sleeps before the server is swapped, and the new server listens on
                    // the same url the phone was started with, so Resume meets a server in
                    // maintenance.
                    phone.Sleep();
                    await server.StopAsync();
                    server = StandInServer.Start(url, null, true);
                    phone.Resume();
                    phone.WaitFor("We'll be back soon");
                }
                App.AppStatus = default;   // a new process on a phone
                using (var phone = PhoneHost.Start(folder, url))
                    phone.WaitFor("We'll be back soon");
            }
            finally
            {
                // Reset again in finally, so the static status this test leaves cannot reach other
                // tests in the same process.
                App.AppStatus = default;
                await server.StopAsync();
            }
        }

        [Fact]
        public void ANewerStoreVersionAsksToUpdateAndOpensTheStore()
        {
            // The store version is given as 2.0.0, newer than the app's, so the start shows the
            // update dialog.
            With("STORE_VERSION", "2.0.0", () =>
            {
                using var phone = Phones.Start();
                phone.WaitFor("Update available");
                phone.Answer("Update");
                Assert.Contains("[phone] open the app's store page", phone.DeviceLog);
            });
            // Once With restores the variable, a start shows no dialog at all.
            using (var phone = Phones.Start())
                Assert.Null(phone.Dialog);
        }

        [Fact]
        public void LogInLandsOnHomeAndRemembersTheMaskedUserName()
        {
            var folder = Phones.NewFolder();
            using (var phone = Phones.AtLogin(folder))
            {
                phone.LogIn(Phones.Classicare, Phones.ClassicarePassword);
                phone.WaitFor("Member cards");
                Assert.Contains("Home (current)", phone.Screen);
            }
            // A second phone on the same folder: the login page shows the remembered user name
            // masked to three characters and four stars, so only the password is typed.
            using (var phone = Phones.AtLogin(folder))
            {
                Assert.Contains("entry (Username): raf****", phone.Screen);
                phone.Type("Password", Phones.ClassicarePassword);
                phone.Tap("Log in");
                phone.WaitFor("Member cards");
            }
        }

        [Fact]
        public void LogInErrorsShowRequiredMessagesAndTheServerMessage()
        {
            using var phone = Phones.AtLogin();
            // Log in with both fields empty shows both required messages on the screen.
            phone.Tap("Log in");
            Assert.Contains("Username is required.", phone.Screen);
            Assert.Contains("Password is required.", phone.Screen);
            // A wrong password brings the server's message, and the dialog text contains Unable to
            // log in.
            phone.LogIn(Phones.Classicare, "wrong");
            phone.WaitFor("The user name or password is incorrect.");
            Assert.Contains("Unable to log in", phone.Dialog);
        }

        [Fact]
        public void FingerprintLogsInAtTheNextStartOnlyAfterASuccessfulScan() => With("BIOMETRY", "fingerprint", () =>
        {
            // Every phone shares this folder, so the starts after the first see the fingerprint
            // login that the first one turned on.
            var folder = Phones.NewFolder();
            using (var phone = Phones.AtLogin(folder))
            {
                phone.LogIn(Phones.Classicare, Phones.ClassicarePassword);
                // With a fingerprint available, a password login is followed by the Touch ID
                // prompt; a successful scan goes on to home.
                phone.WaitFor("Log in with Touch ID");
                phone.Answer("Succeeded");
                phone.WaitFor("Member cards");
            }
            using (var phone = Phones.Start(folder))
            {
                // A failed scan at the next start leaves the user on the login page.
                phone.WaitFor("Log in with Touch ID");
                phone.Answer("Failed");
                Assert.Contains("== LoginPage ==", phone.Screen);
            }
            using (var phone = Phones.Start(folder))
            {
                // The third start still prompts, so a failed scan does not turn fingerprint login
                // off.
                phone.WaitFor("Log in with Touch ID");
                phone.Answer("Succeeded");
                phone.WaitFor("Member cards");
            }
        });

        [Fact]
        public async Task AnExpiredTokenEndsTheSessionAtTheNextCall()
        {
            // Tokens from this server live three seconds.
            var server = StandInServer.Start("http://127.0.0.1:0", TimeSpan.FromSeconds(3), false);
            var folder = Phones.NewFolder();
            try
            {
                using var phone = PhoneHost.Start(folder, server.Urls.First());
                phone.Tap("Get started");
                phone.LogIn(Phones.Classicare, Phones.ClassicarePassword);
                phone.WaitFor("Member cards");
                // Start dismisses the welcome popup that a fresh folder shows.
                phone.Tap("Start");
                // 3.5 seconds outlasts the 3-second lifetime, so the token has expired by the next
                // call.
                await Task.Delay(TimeSpan.FromSeconds(3.5));
                // Opening Claims makes that call; the refusal shows, and the token saved in
                // preferences.json is emptied.
                phone.Tab("Claims");
                phone.WaitFor("Authorization has been denied");
                Assert.Contains("\"TokenKey\": \"\"", File.ReadAllText(Path.Combine(folder, "preferences.json")));
            }
            finally
            {
                await server.StopAsync();
            }
        }
    }
}
