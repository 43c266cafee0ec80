/*
 * Drives the app's account flows on a PhoneHost: two-step sign-up, terms, password reset and
 * change, security questions, the Touch ID switch, support mail, outside links and log out. Each
 * test gets its phone from Phones, directly or through HomeIn and SettingsPage, and acts on it by
 * label or field index with Tap, Type, Pick and Toggle. It then asserts on the text in Screen,
 * Dialog and DeviceLog. Settings and StepBar read app state straight from Application.Current
 * rather than from the screen. Tests that need a fingerprint set BIOMETRY for their later steps
 * and clear it in a finally block, so later tests start without it.
 */
using System;
using Prism;
using TelreRen.Contracts.General;
using TelreRen.Controls;
using TelreRen.Host;
using Xamarin.Forms;
using Xunit;

namespace TelreRen.Tests
{
    public class AccountTests
    {
        // The app's stored settings (what the login page reads on the next start).
        static ISettings Settings => (ISettings)((PrismApplicationBase)Application.Current).Container.Resolve(typeof(ISettings));

        // The step the sign-up page's step bar fills up to.
        static int StepBar => ((NavigationPage)Application.Current.MainPage).CurrentPage.FindByName<StepBarControl>("stepBar").StepSelected;

        // Phones.Home() on a phone that keeps its data in folder.
        static PhoneHost HomeIn(string folder)
        {
            // The folder comes from the caller instead of a fresh one, so a later
            // Phones.Start(folder) reopens the same stored data; the Touch ID test relies on that.
            var phone = Phones.AtLogin(folder);
            phone.LogIn(Phones.Classicare, Phones.ClassicarePassword);
            phone.WaitFor("Member cards");
            // The welcome popup shows only on the first login on a folder, as the dashboard test
            // in HomeTests shows, so Start is tapped only when it is there.
            if (phone.Screen.Contains("Welcome to")) phone.Tap("Start");
            return phone;
        }

        static PhoneHost SettingsPage()
        {
            // A new home phone on each call; the caller owns it and disposes it with using.
            var phone = Phones.Home();
            phone.Tap("Settings");
            return phone;
        }

        [Fact]
        public void SignUpInTwoStepsRegistersAUserWhoCanLogIn()
        {
            using var phone = Phones.AtLogin();
            phone.Tap("Sign up");
            // The first attempt uses a first name that no member with these details has, so Next
            // brings the not-found dialog instead of step 2.
            phone.Type("First name", "Julio");
            phone.Type("Last name", "Méndez Rosa");
            // The birth date entry is reached by its position, 5, in the page's field order rather
            // than by a label.
            phone.Type(5, "1990-06-15");
            phone.Tap("Female");
            phone.Type("Group number", "GR3310");
            phone.Type("Contract number", "0030041590");
            phone.Tap("Next");
            Assert.Contains("We could not find a member with those details.", phone.Dialog);
            phone.Answer("OK");
            // Only the first name changes; the other step-1 entries keep their values, and with
            // the corrected name they match a member, so step 2 opens.
            phone.Type("First name", "Julia");
            phone.Tap("Next");
            Assert.Contains("Confirm email", phone.Screen);
            // StepBar reads 2 on the account step and 1 after Back, so the bar follows navigation
            // both ways.
            Assert.Equal(2, StepBar);
            phone.Tap("Back");
            // The contract number is still shown after Back, so going back keeps the step-1
            // entries.
            Assert.Contains("Contract number): 0030041590", phone.Screen);
            Assert.Equal(1, StepBar);
            phone.Tap("Female");   // a new step 1 view starts on its first gender
            phone.Tap("Next");
            // Terms are opened from step 2 and left with Back, which must return to step 2 because
            // the next lines type into its fields.
            phone.Tap("Terms and conditions");
            Assert.Contains("This app gives members access to their plan information.", phone.Screen);
            phone.Back();
            phone.Type("Email", "julia@example.com");
            phone.Type("Confirm email", "julia@example.com");
            phone.Type("Password", "Julia#2024");
            phone.Type("Confirm password", "Julia#2024");
            // Indices 9, 11 and 13 are question pickers, each chosen by part of the question text,
            // and 10, 12 and 14 are the answer entries after them.
            phone.Pick(9, "first pet");
            phone.Type(10, "Rex");
            phone.Pick(11, "first car");
            phone.Type(12, "Ford");
            phone.Pick(13, "town");
            phone.Type(14, "Ponce");
            phone.Toggle(15);
            phone.Tap("Next");
            Assert.Contains("Your account has been created.", phone.Dialog);
            phone.Answer("Done");
            Assert.Contains("== LoginPage ==", phone.Screen);
            // Sign-up stores the new email as the saved user name with saving switched on; the
            // tuple form checks both values in one assert.
            Assert.Equal(("julia@example.com", true), (Settings.UserName, Settings.SaveUserName));
            // Logging in with the new email and password shows the account exists on the server,
            // not only in the app's settings.
            phone.LogIn("julia@example.com", "Julia#2024");
            phone.WaitFor("Member cards");
        }

        [Fact]
        public void TermsAndConditionsShowFromSettings()
        {
            // The page's class name shows in parentheses on the screen, and the body line shows
            // the terms text loaded.
            using var phone = SettingsPage();
            phone.Tap("Terms and conditions");
            Assert.Contains("Terms and conditions (TermsAndConditionPage)", phone.Screen);
            Assert.Contains("your plan documents govern your benefits.", phone.Screen);
        }

        [Fact]
        public void ForgotPasswordChecksTheEmailThenShowsTheServersAnswer()
        {
            using var phone = Phones.AtLogin();
            phone.Tap("Forgot your password?");
            // An address without @ gets the format message; the well-formed but unknown address
            // below then gets the server's not-found text.
            phone.Type("Email", "nobody");
            phone.Tap("Reset password");
            Assert.Contains("Enter a valid email address.", phone.Screen);
            phone.Type("Email", "nobody@example.com");
            phone.Tap("Reset password");
            Assert.Contains("No account uses that e-mail address.", phone.Screen);
            // Done after a failure leaves the user on the reset page, while Done after success,
            // below, returns to the login page.
            phone.Tap("Done");
            Assert.Contains("(ForgotPasswordPage)", phone.Screen);
            phone.Type("Email", Phones.Comercial);
            phone.Tap("Reset password");
            Assert.Contains($"We sent instructions to reset your password to {Phones.Comercial}.", phone.Screen);
            phone.Tap("Done");
            Assert.Contains("== LoginPage ==", phone.Screen);
        }

        [Fact]
        public void ChangePasswordChecksTheFieldsAndTheNewPasswordLogsIn()
        {
            using var phone = SettingsPage();
            phone.Tap("Change password");
            // Three bad entries at once: a wrong current password, a new one that fails the rules,
            // and a confirmation that differs.
            phone.Type("Current password", "Wrong#2024");
            phone.Type("New password", "short");
            phone.Type("Confirm password", "other");
            phone.Tap("Save");
            // The field messages show on the screen; the wrong current password is reported in a
            // dialog once the new entries pass.
            Assert.Contains("The password doesn't meet the requirements.", phone.Screen);
            Assert.Contains("The passwords don't match.", phone.Screen);
            phone.Type("New password", "Ortiz#2025");
            phone.Type("Confirm password", "Ortiz#2025");
            phone.Tap("Save");
            Assert.Contains("The current password is incorrect.", phone.Dialog);
            phone.Answer("OK");
            // Only the current password is retyped; the new and confirm entries keep their valid
            // values.
            phone.Type("Current password", Phones.ClassicarePassword);
            phone.Tap("Save");
            Assert.Contains("Your password was changed.", phone.Dialog);
            phone.Answer("OK");
            // Logging out and back in with the new password shows the server stored it.
            phone.Tap("Log out");
            phone.LogIn(Phones.Classicare, "Ortiz#2025");
            phone.WaitFor("Member cards");
        }

        [Fact]
        public void SecurityQuestionsShowTheCurrentOnesAndSaveNewAnswers()
        {
            using var phone = SettingsPage();
            phone.Tap("Change security questions");
            // The page opens with the account's saved questions already picked.
            Assert.Contains("question): What was the make of your first car?", phone.Screen);
            Assert.Contains("question): What is the name of your best childhood friend?", phone.Screen);
            // The picker at index 2 gets a new question; 3, 5 and 7 are answer entries, and 5
            // first gets two characters to trip the length rule.
            phone.Pick(2, "mother's maiden name");
            phone.Type(3, "Rivera");
            // Two characters is below the 3-character minimum, so Save shows the length message
            // instead of saving.
            phone.Type(5, "ab");
            phone.Type(7, "Carlos");
            phone.Tap("Save");
            Assert.Contains("Must be 3 to 100 characters long.", phone.Screen);
            // Five characters is in range, so this Save succeeds.
            phone.Type(5, "Pizza");
            phone.Tap("Save");
            Assert.Contains("Your security questions were updated.", phone.Dialog);
            phone.Answer("OK");
            // Reopening the page shows the new question, so it was saved and loaded back.
            phone.Tap("Change security questions");
            Assert.Contains("question): What is your mother's maiden name?", phone.Screen);
        }

        [Fact]
        public void TouchIdSwitchShowsAndSetsTheFingerprintLogin()
        {
            // Both phones share one folder, so the restart sees the switch saved by the first
            // phone.
            var folder = Phones.NewFolder();
            using (var phone = HomeIn(folder))
            {
                phone.Tap("Settings");
                Assert.Contains("switch: off", phone.Screen);
                phone.Toggle("Touch ID");
                // Closing and reopening Settings then shows on, so the switch is stored and not
                // only held by the open page.
                phone.Tap("ic_close");
                phone.Tap("Settings");
                Assert.Contains("switch: on", phone.Screen);
            }
            // BIOMETRY is set only after the first phone is disposed, so only the restart has a
            // fingerprint to offer.
            Environment.SetEnvironmentVariable("BIOMETRY", "fingerprint");
            try
            {
                using var phone = Phones.Start(folder);
                // With the switch on, the restart prompts for a scan; Succeeded lands on home
                // without typing a password.
                phone.WaitFor("Succeeded");
                phone.Answer("Succeeded");
                phone.WaitFor("Member cards");
            }
            finally { Environment.SetEnvironmentVariable("BIOMETRY", null); }
        }

        [Fact]
        public void ContactSupportAndFeedbackComposeTheirMails()
        {
            using var phone = SettingsPage();
            // Both mails are composed before either is checked; DeviceLog keeps every entry, so
            // both lines are found.
            phone.Tap("Contact support");
            phone.Tap("Send feedback");
            Assert.Contains("compose an email to support@branelor.example, subject: MyBRANELOR app support, body: MyBRANELOR app support request", phone.DeviceLog);
            // The feedback check ends at "body:" and so accepts any body, unlike the support
            // check, which requires its body text.
            Assert.Contains("compose an email to feedback@branelor.example, subject: MyBRANELOR app feedback, body:", phone.DeviceLog);
        }

        [Fact]
        public void RateAppPrivacyPolicyAndSocialLinksOpenTheirPages()
        {
            using var phone = SettingsPage();
            // All six items are tapped first, then each expected https address is looked for in
            // the log; the social addresses are matched only up to the host's slash, so any path
            // after it passes.
            foreach (var item in new[] { "Rate the app", "Privacy policy", "ic_facebook", "ic_twitter", "ic_linkedin", "ic_youtube" })
                phone.Tap(item);
            foreach (var url in new[] { "play.google.com/store/apps/details?id=com.example.memberapp", "www.branelor.example/privacy", "www.facebook.com/",
                                        "twitter.com/", "www.linkedin.com/", "www.youtube.com/" })
                Assert.Contains("[phone] open https://" + url, phone.DeviceLog);
        }

        [Fact]
        public void LogOutEndsTheSessionUntilTheNextLogin()
        {
            using var phone = SettingsPage();
            // Touch ID is turned on and a fingerprint made available before logging out, so a scan
            // prompt on the login page would make the assert below fail.
            phone.Toggle("Touch ID");
            Environment.SetEnvironmentVariable("BIOMETRY", "fingerprint");
            try
            {
                phone.Tap("Log out");
                Assert.Contains("== LoginPage ==", phone.Screen);
                Assert.Null(phone.Dialog);   // no fingerprint login
                // After log out the stored token is the empty string, not null.
                Assert.Equal("", Settings.Token);
                // A password login still works once the session has ended.
                phone.LogIn(Phones.Classicare, Phones.ClassicarePassword);
                phone.WaitFor("Member cards");
            }
            finally { Environment.SetEnvironmentVariable("BIOMETRY", null); }
        }
    }
}
