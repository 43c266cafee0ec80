/*
 * Drives the hospitals tab through PhoneHost, checking the city list and its search, recovery
 * after a failed load, the distance sort, the dialog shown when location is refused, and the
 * detail page's call, share, directions and map actions. Each test logs in through Phones.Home on
 * a new data folder. The phone's location comes from the process-wide DEVICE_LOCATION variable,
 * which Hospitals sets before the app starts. A test that sets it must clear it afterwards, and
 * tests never run in parallel, so it cannot leak into a concurrent test.
 */
using System;
using System.IO;
using System.Linq;
using TelreRen.Host;
using Xunit;

namespace TelreRen.Tests
{
    public class HospitalsTests
    {
        // Logs in and opens the hospitals tab, the phone at location ("lat,lon"; null: refused).
        static PhoneHost Hospitals(string location = null)
        {
            // A non-null value stays set for every later test in the process unless the caller
            // clears it, as the distance test does in its finally block.
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", location);
            var phone = Phones.Home();
            phone.Tab("Hospitals");
            return phone;
        }

        [Fact]
        public void TheCityTabListsTheHospitalsByCityAndTheSearchFiltersThem()
        {
            using var phone = Hospitals();
            phone.WaitFor("-- Aguamar");   // without tapping "By city"
            // The screen dump puts each city as a "-- " header line and its rows below it,
            // indented two spaces with a tap index in brackets. The regex checks that shape
            // without fixing the index.
            Assert.Matches(@"-- Villa Serena\n  \[\d+\] row: Hospital General Villa Serena", phone.Screen);
            // The upper-case query still matches, so the search ignores case; cities with no match
            // lose their header too.
            phone.Type("Search hospitals", "MONTE");
            Assert.Contains("Hospital Monteclaro", phone.Screen);
            Assert.DoesNotContain("Aguamar", phone.Screen);
            phone.Tap("Hospital Monteclaro");
            Assert.Contains("== < Details (HospitalsDetailPage) ==", phone.Screen);
            // The address line joins street, building, town and postal code with commas.
            Assert.Contains("Avenida Central 700, Torre B, Monteclaro, 00934", phone.Screen);
        }

        [Fact]
        public void AFailedCityLoadShowsTheErrorUntilALaterLoadSucceeds()
        {
            using var server = Phones.Server(out var store);
            // The test owns this server's store, so changing the list here changes what the
            // running app gets back.
            store.D.Hospitals.Add(default);   // the server fails on the list
            using var phone = Phones.Home(api: server.Urls.First());
            phone.Tab("Hospitals");
            phone.WaitFor("We couldn't load the hospitals.");

            // Removing the added entry restores the list. Leaving the tab and coming back must
            // reload it, so the error does not stick once a load succeeds.
            store.D.Hospitals.RemoveAt(store.D.Hospitals.Count - 1);
            phone.Tab("Home");
            phone.Tab("Hospitals");
            phone.WaitFor("-- Aguamar");
            Assert.DoesNotContain("We couldn't load the hospitals.", phone.Screen);
        }

        [Fact]
        public void TheDistanceTabSortsByDistanceFromThePhone()
        {
            try
            {
                using var phone = Hospitals("18.4655,-66.1057");
                phone.Tap("By distance");
                var screen = phone.Screen;
                // Each distance row holds the name, then town • street, then the distance in miles
                // with one decimal.
                Assert.Contains("Centro Médico Aguamar\n      Aguamar • Calle Marina 100\n      3.1 mi", screen);
                Assert.True(screen.IndexOf("Hospital San Telmo") < screen.IndexOf("Hospital Monteclaro"));
                // Comparing positions in the screen text checks the sort order rather than only
                // that the rows are present.
                Assert.True(screen.IndexOf("40.0 mi") < screen.IndexOf("45.8 mi"));
            }
            finally { Environment.SetEnvironmentVariable("DEVICE_LOCATION", null); }
        }

        [Fact]
        public void WithLocationRefusedTheConfirmOffersTheSettingsOrTheCityTab()
        {
            using var phone = Hospitals();
            phone.Tap("By distance");
            Assert.Contains("Allow access to your location", phone.Dialog);
            phone.Answer("Open settings");
            // The host records device actions as "[phone] ..." lines in DeviceLog instead of
            // performing them.
            Assert.Contains("[phone] open the app's settings", phone.DeviceLog);

            phone.Tap("By city");
            phone.Tap("By distance");
            // Going back to the city tab and retrying shows the dialog again. Cancel leaves the
            // city list on screen.
            phone.Answer("Cancel");
            Assert.Contains("-- Aguamar", phone.Screen);
        }

        [Fact]
        public void TheDetailCallsSharesTakesThereAndOpensTheMap()
        {
            using var phone = Hospitals();
            phone.Tap("Hospital Monteclaro");
            phone.Tap("ic_call");
            // The number is dialled as digits only.
            Assert.Contains("[phone] dial 7875550203", phone.DeviceLog);
            phone.Tap("ic_share");
            var card = Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, "Hospital Monteclaro.vcf");
            Assert.Contains($"[phone] share the file {card}", phone.DeviceLog);
            // The card is written to the cache folder and named after the hospital. In vCard ADR
            // order the fields are PO box (empty), extended address, street, locality, region,
            // postal code and country (empty).
            Assert.Contains("ADR;type=WORK;type=pref:;Torre B;Avenida Central 700;Monteclaro;PR;00934;", File.ReadAllText(card));
            phone.Tap("Take me there");
            Assert.Contains("[phone] open the map at 18.2208,-66.5901 (Hospital Monteclaro)", phone.DeviceLog);

            // Tap with a number uses the bracketed index of the screen dump.
            phone.Tap(2);   // the map
            Assert.Contains("== < Hospital Monteclaro (FullMapPage) ==", phone.Screen);
        }
    }
}
