/*
 * Tests the claims tab: choosing the member, the period and the claim types, grouped results and
 * claim details, member totals, the out-of-pocket page shown or hidden by account, and sharing the
 * report as a PDF. Dates are typed relative to today, so the server's claims, dated by their age
 * in days, fall inside or outside the period as each test needs. Results logs in and searches the
 * last 60 days for medical and pharmacy claims.
 */
using System;
using System.IO;
using System.Linq;
using TelreRen.Host;
using Xunit;

namespace TelreRen.Tests
{
    public class RecordsTests
    {
        /// <summary>
        /// Formats a date for the date pickers; for example, DaysAgo(60) gives the date 60 days
        /// before today as yyyy-MM-dd.
        /// </summary>
        static string DaysAgo(int days) => DateTime.Today.AddDays(-days).ToString("yyyy-MM-dd");

        /// <summary>
        /// On the claims tab: the period typed into the date pickers, the types other than medical
        /// (which starts checked) tapped on, then Search.
        /// </summary>
        static void Search(PhoneHost phone, int fromDaysAgo, int toDaysAgo, params string[] moreTypes)
        {
            phone.Type("From", DaysAgo(fromDaysAgo));
            phone.Type("To", DaysAgo(toDaysAgo));
            foreach (var type in moreTypes)
                phone.Tap(type);
            phone.Tap("Search");
        }

        static PhoneHost Results(string user = Phones.Classicare, string password = Phones.ClassicarePassword)
        {
            var phone = Phones.Home(user, password);
            phone.Tab("Claims");
            phone.WaitFor("CHOOSE CLAIM TYPE");
            Search(phone, 60, 0, "Pharmacy");
            phone.WaitFor("RecordResultPage");
            return phone;
        }

        [Fact]
        public void SearchShowsTheServersClaimsOfTheChosenMemberPeriodAndTypesElseTheNoClaimsAlert()
        {
            using var phone = Phones.Home();
            phone.Tab("Claims");
            phone.WaitFor("Rafael Ortiz Benítez");
            // Unchecking the only checked type disables Search; the next tap checks it again.
            phone.Tap("Medical");   // no claim type left: no search
            Assert.Contains("button: Search (disabled)", phone.Screen);
            phone.Tap("Medical");
            // Tapping the current member opens a list of members to choose from.
            phone.Tap("Rafael Ortiz Benítez");
            phone.WaitFor("Elena Marrero Díaz");
            phone.Pick("list", "Elena Marrero Díaz");
            phone.WaitFor("CHOOSE CLAIM TYPE");
            Search(phone, 200, 0, "Pharmacy");
            phone.WaitFor("RecordResultPage");
            Assert.Contains("0020087311-02", phone.Screen);
            Assert.Contains("Office visit", phone.Screen);
            Assert.Contains("Prescription drug", phone.Screen);
            Assert.DoesNotContain("Dental", phone.Screen);   // Elena's filling is in the period, but not of a chosen type

            phone.Back();
            // A period ending 13 days ago leaves out the claims that are 12 days old, so the
            // search finds none and shows an alert.
            Search(phone, 200, 13);   // her medical and pharmacy claims are 12 days old
            Assert.Contains("No claims were found for the selected period.", phone.Dialog);
        }

        [Fact]
        public void ResultsAreGroupedByTypeOfServiceAndTappingAClaimRowOpensItsAmounts()
        {
            using var phone = Results();
            var screen = phone.Screen;
            var order = new[] { "-- Medical", "Office visit", "Specialist visit", "Laboratory tests", "-- Pharmacy", "Prescription drug" }
                .Select(text => screen.IndexOf(text)).ToList();
            Assert.DoesNotContain(-1, order);
            Assert.Equal(order.OrderBy(i => i), order);

            phone.Tap("Prescription drug");   // the row itself
            phone.WaitFor("Claim details");
            // The detail shows the provider, the amounts and the claim type.
            foreach (var text in new[] { "Farmacia del Río", "$96.00", "$71.30", "$7.50", "$63.80", "Pharmacy" })
                Assert.Contains(text, phone.Screen);
        }

        [Fact]
        public void MemberTotalsShowTheServersTotalsForTheSearch()
        {
            using var phone = Results();
            phone.Tap("Member totals");
            phone.WaitFor("Total paid");
            foreach (var text in new[] { "$671.00", "$456.30", "$0.00", "$24.00", "$27.50", "$404.80" })
                Assert.Contains(text, phone.Screen);
        }

        [Fact]
        public void MoopShowsForClassicareOnRecordsAndResultsAndIsHiddenForComercial()
        {
            using (var phone = Results())
            {
                // From the results, the out-of-pocket page shows the maximums of the search.
                phone.Tap("Out of pocket");
                phone.WaitFor("MoopPage");
                Assert.Contains("/ $3,400.00", phone.Screen);
                Assert.Contains("/ $5,000.00", phone.Screen);
                phone.Back();
                // Two Backs leave the out-of-pocket page and then the results, returning to the
                // claims tab, whose own toolbar item opens the page with a different maximum.
                phone.Back();
                phone.Tap("Out of pocket");   // the toolbar item of the claims tab
                phone.WaitFor("MoopPage");
                Assert.Contains("/ $500.00", phone.Screen);
            }
            using (var phone = Phones.Home(Phones.Comercial, Phones.ComercialPassword))
            {
                phone.Tab("Claims");
                phone.WaitFor("CHOOSE CLAIM TYPE");
                // For this account the item is absent from both the claims tab and the results.
                Assert.DoesNotContain("Out of pocket", phone.Screen);
                Search(phone, 60, 0);
                phone.WaitFor("RecordResultPage");
                Assert.Contains("Member totals", phone.Screen);
                Assert.DoesNotContain("Out of pocket", phone.Screen);
            }
        }

        [Fact]
        public void ShareSavesTheServersReportAsAPdfAndHandsItToTheShareSheet()
        {
            using var phone = Results();
            phone.Tap("ic_share");
            // Single requires exactly one save line. The path is whatever follows the "[phone]
            // saved " prefix.
            var saved = phone.DeviceLog.Split('\n').Single(l => l.StartsWith("[phone] saved ")).Trim()["[phone] saved ".Length..];
            Assert.Equal("Claims.pdf", Path.GetFileName(saved));
            Assert.Contains($"[phone] share the file {saved}", phone.DeviceLog);
            // Read as text, which is enough to check the PDF header and the plain strings inside
            // it.
            var pdf = File.ReadAllText(saved);
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("Rafael Ortiz", pdf);
            Assert.Contains($"Period: {DateTime.Today.AddDays(-60):MM/dd/yyyy}", pdf);
        }
    }
}
