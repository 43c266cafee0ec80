/*
 * Checks that the introduction shows only on the first start with a data folder; a second start
 * with the same folder opens the login page directly.
 */
using Xunit;

namespace TelreRen.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartShowsTheIntroductionThenTheLoginPage()
        {
            // The same folder is passed to both starts, so whatever the first start saves is there
            // for the second.
            var folder = Phones.NewFolder();
            using (var phone = Phones.Start(folder))
            {
                Assert.Contains("Your ID cards, always with you", phone.Screen);
                phone.Tap("Get started");
                Assert.Contains("Log in", phone.Screen);
                Assert.Contains("Sign up", phone.Screen);
                Assert.Contains("Forgot your password?", phone.Screen);
            }
            // The first phone is disposed before this one starts, so only one app runs at a time.
            using (var phone = Phones.Start(folder))
            {
                Assert.Contains("== LoginPage ==", phone.Screen);
                Assert.DoesNotContain("Get started", phone.Screen);
            }
        }
    }
}
