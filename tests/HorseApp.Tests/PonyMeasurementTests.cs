/*
 * Drives the pony measurement flow for one seeded horse and checks what the test store keeps. The
 * UI tests send commands through AppDriver, and one test calls PonyMeasurementHelper directly.
 * KeepingSeed wraps each test that changes data: it snapshots the horse and the session list, runs
 * the test, and restores them even when the test fails. LastMeasurement reads back the newest
 * stored measurement for the horse. Every read or write of the store happens under
 * TestEnvironment.Store.Lock.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using DorlaDex;
using HorseApp.Host;
using ObdeTix.Helpers;
using Xunit;

namespace HorseApp.Tests
{
    // Pony measurement from a horse's profile (Horse health → Pony measurement): the height and the checks against the
    // session's limits, the summary, the submission with its certificate, and what the server keeps.
    public class PonyMeasurementTests
    {
        /// <summary>
        /// Uid of the seeded horse; it finds the horse in the store and matches measurements by
        /// horse_uid.
        /// </summary>
        const int Shetland = 2003;

        /// <summary>
        /// Logs in with the vet account and its act-as-vet button, then searches and opens the
        /// horse's health page; "wait Shetland Sam" holds until the search result is shown, so the
        /// tap after it finds the horse.
        /// </summary>
        static AppDriver OpenPonyMeasurement()
        {
            var app = TestEnvironment.LogIn("10000002", "vet12345", "actAsVetButton");
            foreach (var command in new[] { "tap tab_horsesearch_selector", "tap searchHorseButton", "type HorseSearchBar Shetland",
                                            "wait Shetland Sam", "tap Shetland Sam", "tap Horse health" })
                app.Run(command);
            return app;
        }

        static JsonObject Horse() => TestEnvironment.Store.Horse(Shetland);

        /// <summary>Runs the test, then puts back what a measurement changes on the seeded horse and the session list.</summary>
        static async Task KeepingSeed(Func<Task> test)
        {
            JsonNode horse, sessions;
            // The snapshot is deep-cloned under the lock, so the restore puts back the values from
            // before the test, not nodes the test went on to change.
            lock (TestEnvironment.Store.Lock) (horse, sessions) = (Horse().DeepClone(), TestEnvironment.Store["pony_measurement_sessions"].DeepClone());
            try { await test(); }
            finally
            {
                lock (TestEnvironment.Store.Lock)
                {
                    // Only these two keys of the horse are put back; a key that was absent before
                    // is set to null.
                    foreach (var key in new[] { "is_pony", "last_measurement_date" }) Horse()[key] = horse[key]?.DeepClone();
                    // The session list is replaced whole, which undoes the tests that empty it or
                    // swap in another session.
                    TestEnvironment.Store.Root["pony_measurement_sessions"] = sessions;
                }
            }
        }

        static JsonObject LastMeasurement()
        {
            lock (TestEnvironment.Store.Lock)
                return (JsonObject)TestEnvironment.Store["pony_measurements"].LastOrDefault(m => (int)m["horse_uid"] == Shetland)?.DeepClone();
        }

        [Fact]
        public Task MeasuredInPonyIsSubmittedWithItsStickerAndCertificate() => KeepingSeed(() =>
        {
            var picture = TestEnvironment.PictureFile();
            var app = OpenPonyMeasurement();
            app.Run("tap Pony measurement");
            // 147.0 → 142.3 with the units and tenths buttons.
            for (int i = 0; i < 5; i++) app.Run("tap MinusButton #3");
            for (int i = 0; i < 3; i++) app.Run("tap PlusButton #4");
            // The first CONFIRM is refused because the sticker number and the photo are still
            // missing.
            Assert.Contains("[dialog] Please fill in all mandatory fields", app.Run("tap CONFIRM"));
            app.Run("tap OK");
            // The barcode is only read when the QR button is tapped; the next line checks that it
            // reaches the entry.
            app.Run("barcode PS-2026-0142");
            Assert.Contains("#StickerSerialNumberEntry Entry \"PS-2026-0142\"", app.Run("tap StickerSerialNumberQRButton"));
            app.Run($"photo {picture}");
            app.Run("tap TAKE A PHOTO");
            app.Run("wait button_crop");
            var page = app.Run("tap button_crop");
            Assert.DoesNotContain("TAKE A PHOTO", page);
            // The pattern accepts 01 to 59 seconds: the timer has started and has not yet passed a
            // minute.
            Assert.Matches("Measurement started 00:(0[1-9]|[1-5][0-9]) ago", page);
            app.Run("tap DNASampledSwitch");

            var summary = app.Run("tap CONFIRM");
            Assert.Contains("[page] PonyMeasurementSummaryPage", summary);
            Assert.Contains("#SubtitleLabel Label \"142.3 cm\"", summary);
            Assert.Contains("DATA SUBMITTED", app.Run("tap YES #4"));
            // The submit page keeps Back from going to the summary again.
            Assert.Contains("[page] PonyMeasurementSubmitPage", app.Run("back"));

            var measurement = LastMeasurement();
            Assert.Equal(142.3, (double)measurement["height"]);
            Assert.True((bool)measurement["is_shoed"] && (bool)measurement["dna_sampled"] && !(bool)measurement["x_ray_requested"]);
            Assert.Equal("PS-2026-0142", (string)measurement["sticker_number"]);
            Assert.NotNull(measurement["certificate"]);
            lock (TestEnvironment.Store.Lock) Assert.Equal((string)measurement["date"], (string)Horse()["last_measurement_date"]);
            Assert.Contains("[page] HorseProfilePage", app.Run("tap Back to horse profile"));
            return Task.CompletedTask;
        });

        [Fact]
        public void HeightDigitsShowEveryHeightTheyMake()
        {
            for (int tenthsOfCm = 1000; tenthsOfCm < 2500; tenthsOfCm++)
            {
                // Splits tenths of a cm into hundreds, tens, units and tenths. For example, 1423
                // becomes (1,4,2,3), which is 142.3 cm; the digits must survive a trip to a height
                // and back, for every value from 100.0 to 249.9.
                var digits = (tenthsOfCm / 1000, tenthsOfCm / 100 % 10, tenthsOfCm / 10 % 10, tenthsOfCm % 10);
                Assert.Equal(digits, PonyMeasurementHelper.GetUnitsFromHeight(PonyMeasurementHelper.GetHeightFromUnits(digits.Item1, digits.Item2, digits.Item3, digits.Item4)));
            }
        }

        [Fact]
        public Task SessionLimitsDecideMeasuredInAndWhatIsSent() => KeepingSeed(async () =>
        {
            // The login's result is discarded; the helper relies only on its effect.
            _ = TestEnvironment.LogIn("10000002", "vet12345", "actAsVetButton");
            var helper = new PonyMeasurementHelper(null, null);
            // Before any session has been read, 148.6 counts as measured in. Once the session is
            // read, 148.6 unshod is above the 148.0 limit.
            Assert.True(helper.IsMeasuredIn(false, 148.6));
            Assert.True(await helper.PonyMeasurementSessionOngoing());
            // The seeded session: 149.0 cm shod, 148.0 cm not shod, both inclusive.
            Assert.True(helper.IsMeasuredIn(true, 149.0) && helper.IsMeasuredIn(false, 148.0));
            // A tenth over either limit is measured out.
            Assert.False(helper.IsMeasuredIn(true, 149.1) || helper.IsMeasuredIn(false, 148.1));

            // Above the limit the sticker and the certificate stay on the phone.
            var viewHolder = new PoneyMeasurementViewHolder { HorseUid = Shetland, IsShoed = false, Height = 148.6, EADCMPTesting = true,
                                                              StickerSerialNumber = "20260143", PasseportSticker = new byte[] { 1, 2, 3 } };
            var sent = await helper.SendPonyMeasurementAsync(viewHolder);
            Assert.True(sent.Success);
            Assert.False(sent.Result.IsPony);
            var measurement = LastMeasurement();
            Assert.Equal(148.6, (double)measurement["height"]);
            Assert.True((bool)measurement["eadcmp_testing"]);
            Assert.Null(measurement["sticker_number"]);
            Assert.Null(measurement["certificate"]);

            // No session on the server: none is ongoing, and the limits already read stay.
            lock (TestEnvironment.Store.Lock) TestEnvironment.Store.Root["pony_measurement_sessions"] = new JsonArray();
            Assert.False(await helper.PonyMeasurementSessionOngoing());
            Assert.False(helper.IsMeasuredIn(false, 148.6));
        });

        [Fact]
        public Task NoSessionAndARefusedSubmissionLeadBack() => KeepingSeed(() =>
        {
            var app = OpenPonyMeasurement();
            // The sessions are emptied after the health page is open, so the check happens when
            // Pony measurement is tapped.
            lock (TestEnvironment.Store.Lock) TestEnvironment.Store.Root["pony_measurement_sessions"] = new JsonArray();
            Assert.Contains("No measurement session in progress", app.Run("tap Pony measurement"));
            Assert.Contains("[page] HorseProfilePage", app.Run("tap OK"));

            lock (TestEnvironment.Store.Lock)
                TestEnvironment.Store.Root["pony_measurement_sessions"] = new JsonArray(new JsonObject { ["max_height_shoed"] = 149.0, ["max_height_not_shoed"] = 148.0 });
            app.Run("tap Pony measurement");
            // Below the slider's 100 cm the height stays as it was.
            Assert.Contains("#UnitLabel Label \"1\"", app.Run("tap MinusButton #1"));
            // From 147.0, raising the tens digit gives 157.0, which is above both limits.
            app.Run("tap PlusButton #2");
            Assert.Contains("MEASURED OUT", app.Run("screen"));
            app.Run("tap CONFIRM");
            JsonArray roles;
            lock (TestEnvironment.Store.Lock)
            {
                // The vet's roles are kept and narrowed to canVaccinate so that the server refuses
                // the submission; the finally block restores them.
                roles = (JsonArray)TestEnvironment.Store.User(10000002)["roles"]["VET"];
                TestEnvironment.Store.User(10000002)["roles"]["VET"] = new JsonArray("canVaccinate");
            }
            try
            {
                // The server answers once the submit page is up, as a phone's network does.
                using var held = new ManualResetEventSlim();
                // The background task takes the store lock, signals, and holds the lock for 300
                // ms. held.Wait makes sure the lock is taken before YES is tapped, and
                // slowServer.Wait makes sure it is released before the roles are restored.
                var slowServer = Task.Run(() => { lock (TestEnvironment.Store.Lock) { held.Set(); Thread.Sleep(300); } });
                held.Wait();
                var refused = app.Run("tap YES #2");
                slowServer.Wait();
                // The refusal shows its dialog and returns to the summary.
                Assert.Contains("[dialog] You are not authorised to do this.", refused);
                Assert.Contains("[page] PonyMeasurementSummaryPage", refused);
            }
            finally
            {
                lock (TestEnvironment.Store.Lock) TestEnvironment.Store.User(10000002)["roles"]["VET"] = roles;
            }
            app.Run("tap OK");
            // The submit page is gone and Back is no longer held.
            Assert.Contains("[page] PonyMeasurementPage", app.Run("back"));
            return Task.CompletedTask;
        });
    }
}
