/*
 * Each test drives the app through an AppDriver, whose Run sends one host command (tap, type,
 * wait, back, barcode, screen) and returns the resulting screen as text, which the test checks
 * with substring or regex asserts. Some tests build the app's own classes, HorseSearchHelper or
 * HorseRepository, after logging in, so they use that session. TestEnvironment.Store is the
 * server's data and is shared by all tests: changes to it are made under Store.Lock. A test that
 * alters seeded records puts them back in a finally block, so the others still see the seeded
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using DalviZo;
using HorseApp.Host;
using ObdeTix.Helpers;
using Xunit;

namespace HorseApp.Tests
{
    // Finding a horse and using its profile, from the app's start: search, recent and my horses, the passport barcode,
    // the people associated with a horse, its records on the map, and the suggestion of a change.
    public class HorsesTests
    {
        /// <summary>
        /// The vet's credentials are used twice: by VetOnHorseSelection, and again by the
        /// recent-horses test, which types them into a restarted host.
        /// </summary>
        const string Vet = "10000002", VetPassword = "vet12345";

        /// <summary>
        /// The athlete's id, 10000001, is also the rendario_id that the refused-search test writes
        /// back in its finally block.
        /// </summary>
        static AppDriver Athlete() => TestEnvironment.LogIn("10000001", "athlete1");

        /// <summary>
        /// Logs in as the vet, passing actAsVetButton to LogIn, then opens the horse search tab, so
        /// every caller starts on horse selection.
        /// </summary>
        static AppDriver VetOnHorseSelection()
        {
            var app = TestEnvironment.LogIn(Vet, VetPassword, "actAsVetButton");
            app.Run("tap tab_horsesearch_selector");
            return app;
        }

        /// <summary>The horse's profile, found with the search page.</summary>
        static string OpenBySearch(AppDriver app, string query, string name)
        {
            app.Run("tap Search a horse");
            app.Run($"type HorseSearchBar {query}");
            // Results for a name arrive only after the helper's quiet period, so the row is waited
            // for before it is tapped.
            app.Run($"wait {name}");
            // Returns the profile screen, so a caller can assert on it directly, as the sanctions
            // test does.
            return app.Run($"tap {name}");
        }

        static JsonObject Association(int horseUid, int rendarioId)
        {
            // Gives null when the person has no association with the horse; Dissociate calls this
            // while already holding Store.Lock, which works because C# locks are re-entrant.
            lock (TestEnvironment.Store.Lock)
                return TestEnvironment.Store["associations"].OfType<JsonObject>()
                    .FirstOrDefault(a => (int)a["horse_uid"] == horseUid && (int)a["person_rendario_id"] == rendarioId);
        }

        static void Dissociate(int horseUid, int rendarioId)
        {
            lock (TestEnvironment.Store.Lock) TestEnvironment.Store["associations"].Remove(Association(horseUid, rendarioId));
        }

        [Fact]
        public void SearchFindsByNameAndIdFromThreeCharacters()
        {
            var app = Athlete();
            app.Run("tap Search a horse");
            // Two characters start no search, so the ListView has no first row.
            Assert.DoesNotContain("ListView\n      [0]", app.Run("type HorseSearchBar Qu"));
            // A complete id is searched at once: its row is already on the screen returned by the
            // type command, with no wait.
            Assert.Contains("[0] Label \"Bella Luna\" | Label \"105XY02\"", app.Run("type HorseSearchBar 105XY02"));
            app.Run("type HorseSearchBar quintus");
            // The lower-case query still finds the horse, so name matching ignores case.
            Assert.Contains("[0] Label \"Quintus du Bois\" | Label \"105XY01\"", app.Run("wait Quintus du Bois"));
            app.Run("type HorseSearchBar Zorro");
            var none = app.Run("wait No horse found");
            // The earlier result must have gone, not just the no-result label appeared.
            Assert.DoesNotContain("Quintus du Bois", none);
            // Searching by id again refills the list, so that the row can be tapped.
            app.Run("type HorseSearchBar 105XY01");
            Assert.Contains("[page] HorseProfilePage", app.Run("tap Quintus du Bois"));
        }

        /// <summary>Records what the helper asks its delegate.</summary>
        sealed class SearchDelegate : IHorseSearchHelperDelegate
        {
            /// <summary>
            /// One entry per finished search, holding its horse names joined by commas, or
            /// "failed". The list is locked because callbacks may come from a timer thread.
            /// </summary>
            public readonly List<string> Found = new List<string>();
            /// <summary>
            /// Counted with Interlocked for the same reason; the test reads it from its own thread.
            /// </summary>
            public int Started;
            public void OnSearchWillBegin() => Interlocked.Increment(ref Started);
            public void OnSearchFinished(List<Horse> horses) { lock (Found) Found.Add(string.Join(",", horses.Select(h => h.Name))); }
            public void OnSearchFailed(string errorDetails) { lock (Found) Found.Add("failed"); }
        }

        [Fact]
        public void SearchWaitsForACompleteIdAndTwoSecondsOfQuietForAName()
        {
            Athlete();
            var found = new SearchDelegate();
            var helper = new HorseSearchHelper(new HorseService(new HorseRepository()), found);
            // Neither these partial ids nor these names reach a search: the exact list asserted at
            // the end contains no result for any of them.
            foreach (var partial in new[] { "10", " 10 ", "105XY0", "Bel", "ABC123" })
                helper.OnSearchTextChanged(partial);
            helper.OnSearchTextChanged("105XY01");
            // The complete id began its search during the call itself, and none of the five texts
            // before it began one.
            Assert.Equal(1, found.Started);
            helper.OnSearchTextChanged("Bella");
            Thread.Sleep(1000);
            // A key typed within the two seconds starts them again: only the last text is searched.
            helper.OnSearchTextChanged("Bella Lu");
            Thread.Sleep(1500);
            // By now 2.5 s have passed since "Bella" and 1.5 s since "Bella Lu". Had the first
            // timer not been restarted, it would have fired at 2 s and Started would be 2.
            Assert.Equal(1, found.Started);
            // Polls every 50 ms for up to 10 s until both results are in; a timeout leaves the
            // list short and fails the next assert.
            for (var end = DateTime.UtcNow.AddSeconds(10); found.Found.Count < 2 && DateTime.UtcNow < end;) Thread.Sleep(50);
            Assert.Equal(new[] { "Quintus du Bois", "Bella Luna" }, found.Found);
        }

        [Fact]
        public void ASearchTheServerRefusesShowsAnError()
        {
            var app = Athlete();
            app.Run("tap Search a horse");
            // The server no longer knows the user: it refuses the session.
            var athlete = TestEnvironment.Store.User(10000001);
            // The athlete's record is changed in place, so the server no longer finds the
            // session's user; the finally block restores the id for the other tests.
            lock (TestEnvironment.Store.Lock) athlete["rendario_id"] = 19999999;
            try
            {
                var screen = app.Run("type HorseSearchBar 105XY02");
                Assert.Contains("[dialog] An error occurred [OK]", screen);
                // The failure shows both the error dialog and the empty-result label.
                Assert.Contains("Label \"No horse found\"", screen);
            }
            finally { lock (TestEnvironment.Store.Lock) athlete["rendario_id"] = 10000001; }
        }

        [Fact]
        public void RecentHorsesComeNewestFirstAndStayAcrossStartsWhileAVetHasNoHorseOfHisOwn()
        {
            var app = VetOnHorseSelection();
            foreach (var (id, name) in new[] { ("105XY01", "Quintus du Bois"), ("105XY02", "Bella Luna") })
            {
                OpenBySearch(app, id, name);
                app.Run("back");
                // Two backs lead from the profile to the search page and then to horse selection,
                // ready for the next horse.
                app.Run("back");
            }
            // Bella Luna was opened last, so she comes first.
            Assert.Matches("(?s)RecentHorsesPage.*\\[0\\] Label \"Bella Luna\".*\\[1\\] Label \"Quintus du Bois\"", app.Run("tap tab_recenthorse_selector"));
            var mine = app.Run("tap tab_myhorses_selector");
            Assert.Contains("[page] MyHorsesPage", mine);
            Assert.Contains("Label \"No associated horse\"", mine);

            // The app started again on the same phone: once logged in, the list is still there.
            var again = TestEnvironment.RunHost(app.DataDir, $"type rendarioIdTextInput {Vet}", $"type passwordTextInput {VetPassword}", "tap loginButton",
                "tap actAsVetButton", "tap tab_recenthorse_selector");
            // RunHost starts a fresh host on the same data directory. The pattern starts at the
            // echoed last command, so the list must appear after it.
            Assert.Matches("(?s)> tap tab_recenthorse_selector.*RecentHorsesPage.*\\[0\\] Label \"Bella Luna\".*\\[1\\] Label \"Quintus du Bois\"", again);
        }

        [Fact]
        public void APassportBarcodeOpensItsHorseAndAnUnknownOneSaysSo()
        {
            var app = VetOnHorseSelection();
            Assert.Contains("[camera] scanning a barcode", app.Run("tap Scan a barcode"));
            // The barcode is given to the open camera; the passport code names Bella Luna's id,
            // and her profile opens.
            var profile = app.Run("barcode PASS105XY02");
            Assert.Contains("[page] HorseProfilePage", profile);
            Assert.Contains("[toolbar] \"Bella Luna\"", profile);
            app.Run("back");

            app.Run("tap Scan a barcode");
            Assert.Contains("[dialog] No horse found for this barcode [OK]", app.Run("barcode PASS999ZZ99"));
            app.Run("tap OK");

            // The user backs out of the camera: home as it was.
            app.Run("tap Scan a barcode");
            // Backing out of the open camera leaves the home screen unchanged: no camera, and the
            // scan button still there.
            var home = app.Run("back");
            Assert.DoesNotContain("[camera]", home);
            Assert.Contains("#scanBarcodeButton Button \"Scan a barcode\"", home);
        }

        [Fact]
        public void AUserNotAssociatedIsAskedToAssociateThenGetsThePageAskedFor()
        {
            var app = VetOnHorseSelection();
            try
            {
                OpenBySearch(app, "Quintus", "Quintus du Bois");
                app.Run("tap Horse health");
                Assert.Contains("[dialog] You are not associated with this horse. Associate with it first. [Associate] [Cancel]", app.Run("tap Temperature"));
                // Tapping Temperature was refused for the unassociated vet; accepting the offer
                // leads to the association form.
                var form = app.Run("tap Associate");
                Assert.Contains("[page] MyHorsesPersonsAssociatedAddPage", form);
                Assert.Contains("Label \"Add Quintus du Bois (105XY01) to your horses?\"", form);

                // No relationship yet, then "Other" with too short a text: the swipe stays off.
                Assert.Throws<HostException>(() => app.Run("tap Swipe to confirm"));
                app.Run("type \"Select one option\" Other");
                // "ab" is too short for the Other text, so the swipe stays refused.
                app.Run("type Entry ab");
                Assert.Throws<HostException>(() => app.Run("tap Swipe to confirm"));
                // The entry is now named by its current text, "ab", and its text is replaced with
                // Farrier.
                app.Run("type ab Farrier");
                var asked = app.Run("tap Swipe to confirm");
                // Once confirmed, the app goes on to the Temperature page first asked for.
                Assert.Contains("[page] HorseHealthTemperaturePage", asked);
                Assert.Contains("[dialog] Quintus du Bois (105XY01) has been added to your horses. [OK]", asked);
                // The choice is stored as "other", with the typed text kept in relationship_other.
                Assert.Equal("other", (string)Association(2001, 10000002)["relationship"]);
                Assert.Equal("Farrier", (string)Association(2001, 10000002)["relationship_other"]);
                app.Run("tap OK");
                Assert.Contains("Label \"You are associated with this horse\"", app.Run("back"));
            }
            finally { Dissociate(2001, 10000002); }
        }

        [Fact]
        public void AnAssociatedUserSeesWhoElseIsReportsOneAndRemovesHimself()
        {
            // Seeds the vet's association with Bella Luna (2002) before logging in; its 2024-03-01
            // date is shown as 01/03/2024.
            lock (TestEnvironment.Store.Lock)
                TestEnvironment.Store["associations"].Add(new JsonObject
                {
                    ["association_uid"] = TestEnvironment.Store.NextId(), ["horse_uid"] = 2002, ["person_rendario_id"] = 10000002,
                    ["relationship"] = "veterinarian", ["association_date"] = "2024-03-01T00:00:00"
                });
            var app = VetOnHorseSelection();
            try
            {
                OpenBySearch(app, "105XY02", "Bella Luna");
                var list = app.Run("tap Persons associated");
                Assert.Matches("(?s)\"Dubois Marc\".*\"OWNER\".*\"Leclerc Victor\".*\"VETERINARIAN\".*\"Martin Alice\".*\"ATHLETE\"", list);
                // Leclerc Victor is the vet himself: his own entry shows its date but no Report
                // button.
                var mine = app.Run("tap Leclerc Victor");
                Assert.Contains("Label \"Associated with Bella Luna (105XY02) since 01/03/2024\"", mine);
                Assert.DoesNotContain("Button \"Report\"", mine);

                app.Run("tap Dubois Marc");
                Assert.Contains("Label \"Report the association of Dubois Marc (10000004)\"", app.Run("tap Report"));
                app.Run("type Editor too few");
                // "too few" is too short for a report, so the swipe is refused.
                Assert.Throws<HostException>(() => app.Run("tap Swipe to confirm"));
                // Replaces the short text, named by its content, with a full report.
                app.Run("type \"too few\" Marc sold the horse last year");
                Assert.Contains("[dialog] Your report has been sent. [OK]", app.Run("tap Swipe to confirm"));
                lock (TestEnvironment.Store.Lock)
                    Assert.Equal("Marc sold the horse last year", (string)Association(2002, 10000004)["reports"].AsArray().Last()["message"]);
                app.Run("tap OK");

                app.Run("back");
                // Back on the list, broken_link opens the popup that removes the vet's own
                // association.
                Assert.Contains("[modal] MyHorsesPersonsAssociatedRemovePopup", app.Run("tap broken_link"));
                var profile = app.Run("tap Swipe to confirm");
                Assert.Contains("[dialog] The association has been removed. [OK]", profile);
                Assert.Null(Association(2002, 10000002));
                Assert.DoesNotContain("You are associated with this horse", profile);
            }
            finally
            {
                // Runs even if the test failed before removing it. The second step drops every
                // report on Dubois Marc's association, including any seeded before this test.
                Dissociate(2002, 10000002);
                lock (TestEnvironment.Store.Lock) Association(2002, 10000004).Remove("reports");
            }
        }

        [Fact]
        public void HorseRecordsPinTheCheckedScansOnTheMap()
        {
            // Quintus's seeded scans only: those other tests made are put aside while this one runs.
            List<JsonNode> later;
            lock (TestEnvironment.Store.Lock)
            {
                // Scans with a uid of 100000 or more are treated as made by other tests. They are
                // copied to a list first, so the array is not changed while it is being
                // enumerated.
                later = TestEnvironment.Store["scans"].Where(x => (int)x["horse_uid"] == 2001 && (int)x["scan_uid"] >= 100000).ToList();
                foreach (var x in later) TestEnvironment.Store["scans"].Remove(x);
            }
            try { PinTheCheckedScans(); }
            finally { lock (TestEnvironment.Store.Lock) foreach (var x in later) TestEnvironment.Store["scans"].Add(x); }
        }

        static void PinTheCheckedScans()
        {
            var app = Athlete();
            app.Run("tap tab_myhorses_selector");
            app.Run("tap Quintus du Bois");
            app.Run("tap Horse movement");
            var records = app.Run("tap View locations");
            Assert.Contains("[page] HorseRecordsPage", records);
            // On opening, only the first scan is checked, and the map centres on its single pin
            // with a ±0.05° span.
            Assert.Contains("CustomMap region (48.4052, 2.6987) ±0.05° pins: (48.4052, 2.6987)", records);
            // Dublin is listed second and labelled as an OC check-out.
            Assert.Matches("(?s)\\[0\\] Label \"Fontainebleau, France\".*\\[1\\] Label \"Dublin, Ireland\" \\| Label \"\\[OC check-out\\]", records);

            Assert.Contains("pins: (48.4052, 2.6987) (53.3252, -6.2292)", app.Run("tap Dublin, Ireland"));
            // Unchecked again, the first scan's pin stays.
            Assert.Contains("pins: (48.4052, 2.6987)\n", app.Run("tap Dublin, Ireland"));
            // One pin a scan, the one checked before included; the camera fits them all.
            var all = app.Run("tap Check all");
            Assert.Contains("Button \"Uncheck all\"", all);
            // The centre is the midpoint of the outer pins: latitudes 48.4052 and 53.3252 give
            // 50.8652, and longitudes 2.6987 and −6.2292 give −1.7653. The 4.92° latitude range
            // halves to ±2.46°.
            Assert.Contains("CustomMap region (50.8652, -1.7653) ±2.46° pins: (48.4052, 2.6987) (53.3252, -6.2292) (53.325, -6.229)\n", all);
            Assert.Contains("pins: none", app.Run("tap Uncheck all"));
            // Asked to show all pins while it has none, the map keeps its camera.
            Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => ((DorlaDex.ViewModels.HorseMovements.HorseRecordsPageVM)Xamarin.Forms.Application.Current.MainPage.BindingContext).Map.ShowAllPins()).GetAwaiter().GetResult();
            Assert.Contains("CustomMap region (50.8652, -1.7653) ±2.46° pins: none", app.Run("screen"));
        }

        [Fact]
        public void RequirementsViolationsListEachOffencePeriodWithItsSanctions()
        {
            var app = VetOnHorseSelection();
            Assert.Contains("Label \"EHV-1 requirements violations\"\n    Label \"2\"", OpenBySearch(app, "105XY04", "Golden Arrow"));
            var summary = app.Run("tap Button");
            Assert.Contains("[page] HorseHealthRequirementsSummaryPage", summary);
            // Sanction dates are checked against today's date, in the dd/MM/yyyy form the page
            // shows.
            string Day(int days) => DateTime.Today.AddDays(days).ToString("dd/MM/yyyy");
            // The index [0,0] means the first group's first item; the newer period comes first.
            Assert.Contains($"[group] Offense period {Day(-61)}-{Day(-56)}\n        [0,0] Label \"Badminton Park (GBR)", summary);
            Assert.Contains("Label \"Arrived after the deadline\" | Label \"Temperature not recorded\" | Label \"Level: 1\"", summary);
            Assert.Contains($"[group] Offense period {Day(-121)}-{Day(-115)}\n        [1,0] Label \"RDS Showgrounds (IRL)", summary);

            // A horse without any: the page says so.
            app.Run("back");
            app.Run("back");
            // Three backs lead from the summary, through the profile and the search page, to horse
            // selection.
            app.Run("back");
            OpenBySearch(app, "105XY05", "Nordic Star");
            Assert.Contains("Label \"No sanctions\"", app.Run("tap Button"));

            // Two offence periods without dates: one group, "-", holds both.
            JsonObject[] undated;
            lock (TestEnvironment.Store.Lock)
            {
                // The records are copied because a JsonNode can belong to only one parent, and
                // adding the originals again would throw. Changing the copies also leaves Golden
                // Arrow's (2004) records untouched.
                undated = TestEnvironment.Store["sanctions"].OfType<JsonObject>().Where(x => (int)x["horse_uid"] == 2004).Select(x => (JsonObject)x.DeepClone()).ToArray();
                foreach (var sanction in undated)
                {
                    (sanction["horse_uid"], sanction["offense_block_date_start"], sanction["offense_block_date_end"]) = (2005, null, null);
                    TestEnvironment.Store["sanctions"].Add(sanction);
                }
            }
            try
            {
                // From the summary back to Nordic Star's profile; tapping again reloads the
                // sanctions with the copies included.
                app.Run("back");
                var both = app.Run("tap Button");
                Assert.Contains("[group] Offense period -\n        [0,0] Label \"Badminton Park (GBR)", both);
                // Both undated periods fall into the single "-" group, as items 0 and 1.
                Assert.Contains("[0,1] Label \"RDS Showgrounds (IRL)", both);
            }
            finally
            {
                lock (TestEnvironment.Store.Lock)
                    foreach (var sanction in undated) TestEnvironment.Store["sanctions"].Remove(sanction);
            }
        }

        [Fact]
        public void TransportationsAreCreatedCancelledAndCompletedOnTheServer()
        {
            // Only the login matters here; the repository below uses its session.
            Athlete();
            var repository = new HorseRepository();
            var horse = new Horse { HorseUid = 2005, Name = "Nordic Star" };
            JsonObject[] Stored()
            {
                lock (TestEnvironment.Store.Lock)
                    return TestEnvironment.Store["transportations"].OfType<JsonObject>().Where(t => (int)t["horse_uid"] == 2005).ToArray();
            }
            // True when the request's success callback runs, false when its error one does.
            bool Call(Action<Action, Action> request)
            {
                var done = new System.Threading.Tasks.TaskCompletionSource<bool>();
                request(() => done.TrySetResult(true), () => done.TrySetResult(false));
                // A callback that never comes counts as failure after 10 s. TrySetResult ignores
                // any second callback.
                return done.Task.Wait(10000) && done.Task.Result;
            }

            var trip = new Transportation
            {
                DestinationCountry = "Germany", DestinationCity = "Aachen", Types = new List<string> { "road" }, Comment = "Two horses in the van",
                DepartureDatetimeUtc = new DateTime(2026, 6, 1, 8, 0, 0, DateTimeKind.Utc), ArrivalDatetimeUtc = new DateTime(2026, 6, 1, 18, 0, 0, DateTimeKind.Utc)
            };
            Assert.True(Call((ok, failed) => repository.CreateTransportation(horse, trip, ok, failed)));
            // The server appends, so the last stored transportation for 2005 is the one just
            // created, still "ongoing".
            var created = Stored().Last();
            Assert.Equal("Aachen", (string)created["destinationCity"]);
            Assert.Equal("ongoing", (string)created["status"]);
            // The server's uid is copied into the trip, so that the steps are attached to it.
            trip.TransportationUid = (int)created["transportationUid"];

            foreach (var (type, name) in new[] { (TransportationStepTypeEnum.Departure, "Stockholm stables"), (TransportationStepTypeEnum.Arrival, "Aachen show grounds") })
            {
                var step = new TransportationStep { Type = type, Name = name, Scan = new Scan { Microchip = "752098100998877", GpsLat = 50.79, GpsLng = 6.09, LocationCountry = "Germany", LocationCity = "Aachen" } };
                Assert.True(Call((ok, failed) => repository.CreateTransportationStep(horse, trip, step, ok, failed)));
            }
            // The stored object read earlier now holds both steps, in the order they were sent.
            Assert.Equal(new[] { "Stockholm stables", "Aachen show grounds" }, created["steps"].AsArray().Select(x => (string)x["name"]));
            Assert.Equal("752098100998877", (string)created["steps"][1]["horse_scan"]["microchip"]);
            // After the arrival step, the server marks the trip completed.
            Assert.Equal("completed", (string)created["status"]);

            Assert.True(Call((ok, failed) => repository.CreateTransportation(horse, new Transportation { DestinationCountry = "France", DestinationCity = "Paris" }, ok, failed)));
            var second = new Transportation { TransportationUid = (int)Stored().Last()["transportationUid"] };
            Assert.True(Call((ok, failed) => repository.CancelTransportation(horse, second, ok, failed)));
            Assert.Equal("cancelled", (string)Stored().Last()["status"]);

            // One the server does not know: the error callback.
            Assert.False(Call((ok, failed) => repository.CancelTransportation(horse, new Transportation { TransportationUid = 1 }, ok, failed)));
        }

        [Fact]
        public void SuggestingAChangeOpensTheHorsesDocuments()
        {
            var app = Athlete();
            app.Run("tap tab_myhorses_selector");
            app.Run("tap Quintus du Bois");
            var documents = app.Run("tap Suggest a change to this horse record");
            Assert.Contains("[page] HorseDocumentsPage", documents);
            // The documents page lists the passport with a count of its files.
            Assert.Matches("(?s)Label \"Documents\".*Label \"Passport\".*Label \"2 files\"", documents);
        }
    }
}
