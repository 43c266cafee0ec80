/*
 * Checks what the home page offers after login: the dashboard and its one-time welcome popup,
 * member cards and the card detail, the wallet balance and its transactions, the nurse line and
 * telehealth options, the coverage certificate, favorite providers and settings. Device actions
 * the app asks for, such as saving, sharing, opening links, composing mail and turning the screen,
 * are read back from phone.DeviceLog, and LastSaved takes the file path from the newest saved
 * line. One test edits the Store behind a server from Phones.Server before the phone starts, so
 * its added transaction is part of the data the app loads.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using TelreRen.Host;
using TelreRen.Server;
using Xunit;

namespace TelreRen.Tests
{
    public class HomeTests
    {
        // The path of the last file the app saved through IFileService.
        static string LastSaved(PhoneHost phone) =>
            phone.DeviceLog.Split('\n').Last(l => l.StartsWith("[phone] saved ")).Substring("[phone] saved ".Length).Trim();

        [Fact]
        public void DashboardShowsBalanceAndOptionsPerTheServersLinksAndTheWelcomePopupOnlyOnce()
        {
            var folder = Phones.NewFolder();
            using (var phone = Phones.AtLogin(folder))
            {
                phone.LogIn(Phones.Classicare, Phones.ClassicarePassword);
                phone.WaitFor("Member cards");
                // A first login on a fresh folder shows the welcome popup over the dashboard.
                Assert.Contains("Welcome to MyBRANELOR", phone.Screen);
                phone.Tap("Start");
                Assert.DoesNotContain("Welcome to", phone.Screen);
                // The balance, the certificate, favorites and both care options show on this
                // account's dashboard.
                foreach (var text in new[] { "$84.51", "Coverage certificate", "Favorite providers", "Nurse Line 24/7", "Telehealth" })
                    Assert.Contains(text, phone.Screen);
                Assert.DoesNotContain("Telecare", phone.Screen);   // rafael's contract has no Telecare link
            }
            // On the same folder again the popup does not return, so having seen it is stored with
            // the folder's data.
            using (var phone = Phones.AtLogin(folder))
            {
                phone.LogIn(Phones.Classicare, Phones.ClassicarePassword);
                phone.WaitFor("Member cards");
                Assert.DoesNotContain("Welcome to", phone.Screen);
            }
        }

        [Fact]
        public void MemberCardsShowOneCardPerFamilyMemberAndStoreTheFirstMembersNumber()
        {
            var folder = Phones.NewFolder();
            using var phone = Phones.AtLogin(folder);
            phone.LogIn(Phones.Comercial, Phones.ComercialPassword);
            phone.WaitFor("Member cards");
            // Singleline lets the dot span line breaks, so the group holds everything between the
            // heading and the "Tap a card" hint.
            var cards = Regex.Match(phone.Screen, "Member cards\n(.*)Tap a card", RegexOptions.Singleline).Groups[1].Value;
            Assert.Equal(3, Regex.Matches(cards, @"tap: image").Count);   // the shared back is not a card
            // Three dots, with the first one filled.
            Assert.Contains("● ○ ○", cards);
            var preferences = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "preferences.json")));
            // The contract number key holds the first member's number, suffix included.
            Assert.Equal("0010023456-01", (string)preferences["ContractNumberKey"]);
        }

        [Fact]
        public void CardDetailOpensInLandscapeFlipsSharesTheShownSideAndClosesToPortrait()
        {
            using var phone = Phones.Home();
            // The log length is kept so the orientation assert looks only at entries added after
            // the tap.
            var log = phone.DeviceLog.Length;
            phone.Tap(2);   // the first card
            phone.WaitFor("CardDetailPage");
            Assert.Contains("[phone] orientation: landscape", phone.DeviceLog.Substring(log));
            phone.Tap("ic_share");
            // The front file's bytes are kept to compare with the back after the flip.
            var front = File.ReadAllBytes(LastSaved(phone));
            // The shared image is named after the card holder and saved as .jpg.
            Assert.EndsWith("ID card Rafael Ortiz Benítez.jpg", LastSaved(phone));
            Assert.Contains("[phone] share the file " + LastSaved(phone), phone.DeviceLog);
            // rotate_icon flips the card, so the next share sends the back.
            phone.Tap("rotate_icon");
            phone.Tap("ic_share");
            Assert.NotEqual(front, File.ReadAllBytes(LastSaved(phone)));   // the back was shared
            // Taken again before closing, so the portrait line must come from the close and not
            // from earlier entries.
            log = phone.DeviceLog.Length;
            phone.Tap("ic_close");
            phone.WaitFor("HomePage");
            Assert.Contains("[phone] orientation: portrait", phone.DeviceLog.Substring(log));
        }

        [Fact]
        public void TePagaOpensTheTransactionsOrForAnUnavailableWalletOffersCallAndMail()
        {
            using (var phone = Phones.Home())
            {
                // Tapping the balance opens the transactions; credits show with a plus sign and
                // debits with a minus.
                phone.Tap("$84.51");
                phone.WaitFor("Quarterly benefit load");
                Assert.Contains("+$150.00", phone.Screen);
                Assert.Contains("-$8.99", phone.Screen);
                phone.Tap("contact customer service");
                Assert.Contains("[phone] compose an email to tepaga@branelor.example, subject: Question about my TePaga account", phone.DeviceLog);
            }
            using (var phone = Phones.Home(Phones.Comercial, Phones.ComercialPassword))
            {
                // This account's wallet is unavailable, so its balance shows the unavailable text,
                // and tapping it offers a call or an email.
                phone.Tap("Temporarily unavailable");
                phone.Answer("Call 1-800-555-0100");
                Assert.Contains("[phone] open tel:1-800-555-0100", phone.DeviceLog);
                // The choice is offered again on each tap; the email option composes a message
                // about the balance.
                phone.Tap("Temporarily unavailable");
                phone.Answer("Email service@insurer.example");
                Assert.Contains("[phone] compose an email to tepaga@branelor.example, subject: Issue with my TePaga balance", phone.DeviceLog);
            }
        }

        [Fact]
        public void TePagaShowsEachTransactionDateMonthFirst()
        {
            // The server and its Store come from Phones.Server, so the data can be changed before
            // the app loads it.
            using var server = Phones.Server(out var store);
            var wallet = store.D.Users.First(u => u.Email == Phones.Classicare).Wallet;
            var day = new DateTime(DateTime.Today.Year - 1, 1, 5);   // a one-digit month and day
            // DaysAgo is the whole days from day to today, so the date shown comes back to 5
            // January of last year; with today in early March that is about 430 days.
            wallet.Transactions.Add(new Trx { Id = "T1", Type = "CREDIT", DaysAgo = (DateTime.Today - day).Days, Time = "09:00", Description = "Adjustment", Auth = "B1" });
            using var phone = Phones.Home(api: server.Urls.First());
            phone.Tap("$84.51");
            phone.WaitFor("Adjustment");
            // Month and day are padded to two digits, month first, and the newline makes sure the
            // year ends the line.
            Assert.Contains($"01/05/{day.Year}\n", phone.Screen);
        }

        [Fact]
        public void MedilineaTelehealthAndTelecareCallTheirNumbersOrContinueOnline()
        {
            using var phone = Phones.Home(Phones.Comercial, Phones.ComercialPassword);
            phone.Tap("Nurse Line 24/7");
            // The dotted number in the nurse line dialog is opened as a tel: link with only its
            // digits, while Telecare's call is logged as a dial with its dashes kept.
            phone.Answer("Call 1.800.555.0150");
            Assert.Contains("[phone] open tel:18005550150", phone.DeviceLog);
            phone.Tap("Telehealth");
            phone.Answer("Continue online");
            // The online option opens a link that carries the member number.
            Assert.Contains("[phone] open https://care.example.org/md?member=0010023456-01", phone.DeviceLog);
            phone.Tap("Telecare");
            phone.Answer("Call 1-800-555-0152");
            Assert.Contains("[phone] dial 1-800-555-0152", phone.DeviceLog);
            phone.Tap("Telecare");
            phone.Answer("Continue online");
            Assert.Contains("[phone] open https://care.example.org/telecare?member=0010023456-01", phone.DeviceLog);
        }

        [Fact]
        public void CoverageCertificateIsSavedAsPdfShownAndShared()
        {
            using var phone = Phones.Home();
            phone.Tap("Coverage certificate");
            phone.WaitFor("CoverageCertificationPage");
            // The path comes from the log's last saved line, so the certificate was saved to a
            // file before it was shown.
            var path = LastSaved(phone);
            Assert.EndsWith("Coverage certificate Rafael Ortiz Benítez.pdf", path);
            // The saved file starts with the PDF header.
            Assert.StartsWith("%PDF", File.ReadAllText(path));
            // The certificate page shows that same file as its web page.
            Assert.Contains("web page: " + path, phone.Screen);
            phone.Tap("ic_share");
            Assert.Contains("[phone] share the file " + path, phone.DeviceLog);
        }

        [Fact]
        public void FavoritesListOpensTheProviderAndDeleteRemovesItOnTheServer()
        {
            using var phone = Phones.Home();
            phone.Tap("Favorite providers");
            phone.WaitFor("Carmen Rivas Olmo");
            // Tapping the name opens the provider's detail page with its phone number.
            phone.Tap("Carmen Rivas Olmo");
            phone.WaitFor("ProviderDetailPage");
            Assert.Contains("787-555-0101", phone.Screen);
            phone.Back();
            phone.WaitFor("Carmen Rivas Olmo");
            // Delete empties the list at once.
            phone.Tap("Delete");
            phone.WaitFor("You haven't added any favorite providers yet.");
            phone.Back();
            phone.Tap("Favorite providers");   // loaded again from the server
            // The empty message after reloading shows the delete reached the server.
            phone.WaitFor("You haven't added any favorite providers yet.");
            Assert.DoesNotContain("Carmen Rivas Olmo", phone.Screen);
        }

        [Fact]
        public void SettingsOpensFromTheToolbarAndClosesBackHome()
        {
            using var phone = Phones.Home();
            phone.Tap("Settings");
            // The "Change security questions" line shows the settings page is open.
            phone.WaitFor("Change security questions");
            phone.Tap("ic_close");
            phone.WaitFor("HomePage");
            // ic_close returns home and leaves no settings page on the screen.
            Assert.DoesNotContain("SettingsPage", phone.Screen);
        }
    }
}
