/*
 * Tests the providers tab: filters picked on separate picker pages, the search results and their
 * paging, the provider detail, sharing and calling, and favourites. Providers logs in and waits
 * for the tab's default network type. Pick opens an option's picker, taps an item and checks that
 * the app is back on the main page. Chosen reads the value shown under an option's label.
 * PagesAsked listens to HttpClient's diagnostic events to record which result pages the app
 * requests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Web;
using TelreRen.Host;
using Xunit;

namespace TelreRen.Tests
{
    public class ProvidersTests
    {
        /// <summary>
        /// With api null, Phones.Home leaves the host's default server in place.
        /// </summary>
        static PhoneHost Providers(string api = null)
        {
            var phone = Phones.Home(api: api);
            phone.Tab("Providers");
            phone.WaitFor("Special networks");
            return phone;
        }

        /// <summary>
        /// The closing assertion fails if the picker stays open after the tap.
        /// </summary>
        static void Pick(PhoneHost phone, string option, string item)
        {
            phone.Tap(option);
            phone.Tap(item);
            Assert.Contains("== Providers (ProvidersPage) ==", phone.Screen);
        }

        /// <summary>
        /// Takes the line after the first occurrence of the label and trims it. For example,
        /// "Category\n   ❯\n" gives "❯", the mark of an unset choice. A label missing from the
        /// screen throws IndexOutOfRangeException.
        /// </summary>
        static string Chosen(PhoneHost phone, string option) =>
            phone.Screen.Split(option + "\n")[1].Split('\n')[0].Trim();

        [Fact]
        public void SearchWithTheChosenFiltersShowsTheServersMatches()
        {
            using var phone = Providers();
            Pick(phone, "Category", "Specialists");
            Pick(phone, "Specialty", "Dermatology");
            phone.Tap("Town");
            Assert.DoesNotContain("Aguamar", phone.Screen);   // only towns with a dermatologist of the network
            phone.Tap("Villa Serena");
            phone.Type("Provider name", "colon");
            phone.Tap("Search");
            Assert.Contains("Beatriz Colón Saez", phone.Screen);
            // The results header shows the match count.
            Assert.Contains("1 Providers", phone.Screen);

            // Back returns to the filters with the earlier choices still set. A search with no
            // match stays on that page and shows an alert.
            phone.Back();
            phone.Type("Provider name", "Nobody");
            phone.Tap("Search");
            Assert.Contains("No providers match your search.", phone.Dialog);
            phone.Answer("OK");

            // Clear all after another network: the next choice still holds and narrows the rest.
            Pick(phone, "Network type", "Pharmacies");
            phone.Tap("Clear all");
            // Clear all restores the default network type and unsets Category.
            Assert.Equal("Special networks", Chosen(phone, "Network type"));
            Assert.Equal("❯", Chosen(phone, "Category"));
            Pick(phone, "Category", "Primary care");
            Assert.Equal("Primary care", Chosen(phone, "Category"));
            phone.Tap("Specialty");
            Assert.Contains("Pediatrics", phone.Screen);
            // With Category set to primary care, the Specialty list holds only that category's
            // specialties.
            Assert.DoesNotContain("Cardiology", phone.Screen);
        }

        [Fact]
        public void ThePickerReturnsTheTappedItemAndCancelClosesIt()
        {
            using var phone = Providers();
            phone.Tap("Network type");
            Assert.Contains("Select Network type", phone.Screen);
            phone.Tap("Cancel");
            // Cancel closes the picker and leaves the value unchanged.
            Assert.Equal("Special networks", Chosen(phone, "Network type"));

            Pick(phone, "Network type", "Pharmacies");
            Assert.Equal("Pharmacies", Chosen(phone, "Network type"));
            phone.Tap("Category");
            Assert.DoesNotContain("Primary care", phone.Screen);
            // The Category choices depend on the network type picked.
            Assert.Contains("Pharmacies", phone.Screen);

            // The same choice again keeps the later ones; another one drops them from the towns too.
            phone.Tap("Cancel");
            Pick(phone, "Network type", "Special networks");
            Pick(phone, "Category", "Specialists");
            Pick(phone, "Specialty", "Dermatology");
            Pick(phone, "Category", "Specialists");
            Assert.Equal("Dermatology", Chosen(phone, "Specialty"));
            Pick(phone, "Category", "Primary care");
            // Picking a different category resets Specialty. The Town list then widens again, as
            // the assertion on Town below checks.
            Assert.Equal("❯", Chosen(phone, "Specialty"));
            phone.Tap("Town");
            Assert.Contains("Aguamar", phone.Screen);
        }

        [Fact]
        public void ReachingTheLastRowLoadsTheNextPage()
        {
            using var phone = Providers();
            Pick(phone, "Network type", "Providers");
            // Created after login and just before the search, so only the search's own requests
            // are recorded. Disposing it unsubscribes.
            using var asked = new PagesAsked();
            phone.Tap("Search");
            Assert.Contains("21 Providers", phone.Screen);
            Assert.Contains("Tomás Irizarry Pol", phone.Screen);   // the 21st: page 2 of 20 a page
            Assert.Null(phone.Dialog);
            // 21 matches at 20 a page need pages 1 and 2. Reaching the last row must not request a
            // third page.
            Assert.Equal(new[] { "1", "2" }, asked.Pages);   // none past the last page
        }

        // The pages of the provider search that the app asks the server for (HttpClient's diagnostic events).
        sealed class PagesAsked : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
        {
            /// <summary>
            /// Also serves as the lock for both lists, because events can arrive on other threads
            /// while Dispose runs.
            /// </summary>
            public readonly List<string> Pages = new();
            readonly List<IDisposable> _subscriptions = new();

            public PagesAsked() => _subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this));

            public void OnNext(DiagnosticListener listener)
            {
                // Subscribes only to HttpClient's handler listener. Every other listener is
                // ignored.
                if (listener.Name == "HttpHandlerDiagnosticListener") lock (Pages) _subscriptions.Add(listener.Subscribe(this));
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                // The event payload's type is not known here, so its Request property is read by
                // reflection. Only request starts to a path ending in /GetGeneralInfo count. A
                // request without a page parameter adds null.
                if (e.Key.EndsWith("HttpRequestOut.Start") && e.Value.GetType().GetProperty("Request")?.GetValue(e.Value) is HttpRequestMessage r
                    && r.RequestUri.AbsolutePath.EndsWith("/GetGeneralInfo"))
                    lock (Pages) Pages.Add(HttpUtility.ParseQueryString(r.RequestUri.Query)["page"]);
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
            /// <summary>
            /// Unsubscribes from both the listener feed and the HTTP listener so later tests add
            /// nothing to Pages.
            /// </summary>
            public void Dispose() { lock (Pages) _subscriptions.ForEach(s => s.Dispose()); }
        }

        [Fact]
        public void TheDetailShowsTheServersProviderAndAnUnknownOneGoesBack()
        {
            using var server = Phones.Server(out var store);
            using var phone = Providers(server.Urls.First());
            phone.Tap("Search");
            phone.Tap("Luis Ferrer Alba");
            var screen = phone.Screen;
            // The trailing newline after ic_favorite makes sure the button is the unfilled one and
            // not ic_favorite_filled.
            foreach (var shown in new[] { "Luis Ferrer Alba", "Internal medicine", "Calle Sol 88, Edificio Médico, Piso 2, Villa Serena, 00922",
                         "787-555-0103", "Friday:\n07:30 - 12:00", "Cultural competency training", "image button: ic_favorite\n" })
                Assert.Contains(shown, screen);

            phone.Back();
            // Removes the provider that the next tapped row opens. The app must then show an alert
            // and stay on the results page.
            store.D.Providers.RemoveAll(p => p.Id == "10006");
            phone.Tap("Beatriz Colón Saez");
            Assert.Contains("Provider not found.", phone.Dialog);
            Assert.Contains("ProvidersResultPage", phone.Screen);
        }

        [Fact]
        public void ShareWritesTheContactCardAndCallDials()
        {
            using var phone = Providers();
            phone.Tap("Search");
            phone.Tap("Luis Ferrer Alba");
            phone.Tap("ic_share");
            var card = Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, "Luis Ferrer Alba.vcf");
            Assert.Contains($"[phone] share the file {card}", phone.DeviceLog);
            // The card keeps the number with its hyphens, while the dial below uses digits only.
            Assert.Contains("TEL;type=WORK;type=VOICE;type=pref:787-555-0103", File.ReadAllText(card));
            phone.Tap("ic_call");
            Assert.Contains("[phone] dial 7875550103", phone.DeviceLog);
        }

        [Fact]
        public void AddingAndRemovingAFavouriteFollowsTheServerAndTheHomeList()
        {
            using var phone = Providers();
            phone.Tap("Search");
            phone.Tap("Luis Ferrer Alba");
            phone.Tap("ic_favorite");
            Assert.Contains("Add to favorite providers?", phone.Screen);
            // The confirmation is drawn on the page itself, so it is read from Screen and not from
            // Dialog.
            Assert.Contains("button: Cancel\n", phone.Screen);
            phone.Tap("Add");
            Assert.Contains("image button: ic_favorite_filled", phone.Screen);
            phone.Tab("Home");
            phone.Tap("Favorite providers");
            Assert.Contains("Luis Ferrer Alba", phone.Screen);

            // The tab keeps its navigation stack, so coming back lands on the same detail page.
            phone.Tab("Providers");
            phone.Tap("ic_favorite_filled");
            Assert.Contains("Remove from favorite providers?", phone.Screen);
            phone.Tap("Remove");
            Assert.Contains("image button: ic_favorite\n", phone.Screen);
            phone.Tab("Home");
            // The other favourite is still listed, so removal drops only this provider.
            Assert.Contains("Carmen Rivas Olmo", phone.Screen);
            Assert.DoesNotContain("Luis Ferrer Alba", phone.Screen);
        }
    }
}
