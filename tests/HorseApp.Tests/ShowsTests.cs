/*
 * Tests horse movements at shows by running the app from its start and comparing the scans written
 * to the shared store. The device location is set through driver commands before a show is picked.
 * A venue position passes the GPS check for Grand Parquet, a distant one gets a warning, and a
 * null location gets a not-found dialog. Some tests change store records before acting and restore
 * them in finally blocks. Dispose clears the cached scan location after every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using DalviZo.Services;
using DorlaDex.Interfaces;
using HorseApp.Host;
using Xamarin.Forms;
using Xunit;

namespace HorseApp.Tests
{
    // Horses checked in and out of shows from the app's start: by the vet from the horse's profile, by the OC member from
    // the show picker with its GPS check (unable to scan, single and bulk check-out), and the show reports.
    public class ShowsTests : IDisposable
    {
        /// <summary>
        /// Driver commands that set the device position: Venue passes Grand Parquet's GPS check,
        /// while Paris gets the position warning.
        /// </summary>
        const string Venue = "location 48.4051 2.6990", Paris = "location 48.8566 2.3522";

        /// <summary>The scans' location, cached in memory for this process, goes with the app as a new start would drop it.</summary>
        public void Dispose() => (DalviZo.Config.LastLocationRequestDate, DalviZo.Config.LastScanLocation) = (null, null);

        /// <summary>
        /// The int? casts give null for a missing horse_uid or show_uid, so a scan without them is
        /// skipped instead of failing the filter; the matches are returned as deep copies.
        /// </summary>
        static JsonObject[] Scans(int horseUid, int showUid)
        {
            lock (TestEnvironment.Store.Lock)
                return TestEnvironment.Store["scans"].OfType<JsonObject>()
                    .Where(s => (int?)s["horse_uid"] == horseUid && (int?)s["show_uid"] == showUid).Select(s => (JsonObject)s.DeepClone()).ToArray();
        }

        /// <summary>The OC member on the picker of the current shows, at the place given.</summary>
        static AppDriver OcOnShowPicker(string location)
        {
            var app = TestEnvironment.LogIn("10000003", "oc123456", "actAsOCButton");
            // The position is set before the picker opens, so the show's GPS check sees it.
            app.Run(location);
            Assert.Contains("Grand Parquet Fontainebleau (FRA)", app.Run("tap Examination on arrival"));
            return app;
        }

        /// <summary>The OC member at Grand Parquet, on its bulk check-out list (opened from the unable-to-scan page).</summary>
        static AppDriver OcOnBulkCheckOut()
        {
            var app = OcOnShowPicker(Venue);
            // At the venue the check passes straight through to the show's page.
            Assert.Contains("[page] VetExamDetailsPage", app.Run("tap Grand Parquet Fontainebleau (FRA)"));
            app.Run("tap Other");
            Assert.Contains("[page] BulkCheckOutPage", app.Run("tap BULK CHECK-OUT"));
            return app;
        }

        [Fact]
        public void VetChecksAHorseInAndOutOfAShowSeenInItsRecords()
        {
            var app = TestEnvironment.LogIn("10000002", "vet12345", "actAsVetButton");
            // The position is set before any show is picked for check-in.
            app.Run(Venue);
            app.Run("tap tab_horsesearch_selector");
            app.Run("tap searchHorseButton");
            app.Run("type HorseSearchBar Shetland");
            app.Run("wait 105XY03");
            app.Run("tap 105XY03");
            app.Run("tap Horse movement");
            app.Run("tap Horse check-in");
            Assert.Contains("Select the show for check-in", app.Run("tap I am at a show"));
            Assert.Contains("[dialog] Select this show | Paddock Hall Namur (BEL) [Yes] [No]", app.Run("tap Paddock Hall Namur (BEL)"));
            Assert.Contains("[dialog] Check-in successful", app.Run("tap Yes"));
            var records = app.Run("tap OK");
            Assert.Contains("[page] HorseRecordsPage", records);
            Assert.Contains("[Self check-in]", records);

            app.Run("back");
            Assert.Contains("Select the show for check-out", app.Run("tap Horse check-out"));
            app.Run("tap Paddock Hall Namur (BEL)");
            Assert.Contains("[dialog] Check-out successful", app.Run("tap Yes"));
            Assert.Contains("[Check-out]", app.Run("tap OK"));
            // Sorting makes the check independent of the order in which the scans are stored.
            Assert.Equal(new[] { "check_out", "self_check_in" }, Scans(2003, 3005).Select(s => (string)s["movement_type"]).OrderBy(t => t));
        }

        [Fact]
        public void OcMemberFarFromTheVenueIsWarnedThenChecksOutAHorseWithNoMicrochip()
        {
            var app = OcOnShowPicker(Paris);
            Assert.Contains("Your position does not match Grand Parquet", app.Run("tap Grand Parquet Fontainebleau (FRA)"));
            Assert.Contains("[page] ShowsPage", app.Run("tap Cancel"));
            // With the location allowed but not found, the user is told so.
            Xamarin.Essentials.Geolocation.DeviceLocation = null;
            var notFound = app.Run("tap Grand Parquet Fontainebleau (FRA)");
            Assert.Contains("[dialog] Your position could not be found.", notFound);
            // The loading indicator must be gone once the dialog shows.
            Assert.DoesNotContain("[loading]", notFound);
            app.Run("tap OK");
            // The position is given back so the next pick has a location again.
            app.Run(Paris);
            // A show without venue coordinates lets the user through wherever they are.
            var details = app.Run("tap Paddock Hall Namur (BEL)");
            Assert.Contains("[page] VetExamDetailsPage", details);
            Assert.DoesNotContain("[loading]", details);

            app.Run("tap No microchip");
            app.Run("type searchBar Rosalind");
            app.Run("wait 105XY06");
            Assert.Contains("Check out from Paddock Hall", app.Run("tap 105XY06"));
            Assert.Contains("[dialog] Check-out successful", app.Run("tap Check out from Paddock Hall"));
            var scan = Assert.Single(Scans(2006, 3005));
            // The scan records the OC check-out, the no-microchip reason and that the horse was
            // found by search.
            Assert.Equal(("oc_check_out", "no_microchip", "search"), ((string)scan["movement_type"], (string)scan["unable_to_scan_reason"], (string)scan["location_method"]));
        }

        [Fact]
        public void OcMemberChecksTheTickedHorsesOutTogether()
        {
            var app = OcOnBulkCheckOut();
            app.Run("tap Quintus du Bois");
            app.Run("tap Bella Luna");
            var popup = app.Run("tap Check out from Grand Parquet");
            Assert.Contains("Quintus du Bois - 105XY01", popup);
            Assert.Contains("Bella Luna - 105XY02", popup);
            var after = app.Run("tap Check out");
            Assert.Contains("[dialog] Check-out successful", after);
            Assert.Contains("Label \"Quintus du Bois\" | Label \"105XY01\" | Label \"(Checked out on", after);
            Assert.Contains("Label \"Bella Luna\" | Label \"105XY02\" | Label \"(Checked out on", after);
            // Each ticked horse gets its own oc_check_out scan at Grand Parquet.
            Assert.All(new[] { 2001, 2002 }, uid => Assert.Contains(Scans(uid, 3001), s => (string)s["movement_type"] == "oc_check_out"));
        }

        [Fact]
        public void ABulkCheckOutListsTheHorsesTheServerRefusedAndChecksOutTheOthers()
        {
            // A self check-in of Shetland Sam at Grand Parquet puts that horse on the bulk
            // check-out list.
            lock (TestEnvironment.Store.Lock)
                TestEnvironment.Store["scans"].Add(new JsonObject
                {
                    ["scan_uid"] = TestEnvironment.Store.NextId(), ["horse_uid"] = 2003, ["show_uid"] = 3001, ["movement_type"] = "self_check_in",
                    ["scan_date_time_utc"] = HorseApp.Server.Store.Time(DateTime.UtcNow)
                });
            var app = OcOnBulkCheckOut();
            app.Run("tap Golden Arrow");
            app.Run("tap Shetland Sam");
            app.Run("tap Check out from Grand Parquet");
            // Golden Arrow is removed only after the popup has listed it, so the server refuses
            // just that horse.
            JsonNode gone;
            lock (TestEnvironment.Store.Lock)
            {
                gone = TestEnvironment.Store.Horse(2004);
                TestEnvironment.Store["horses"].Remove(gone);
            }
            try
            {
                var after = app.Run("tap Check out");
                Assert.Contains("The following horses could not be checked out:", after);
                Assert.Contains("Golden Arrow - 105XY04", after);
                Assert.DoesNotContain("Shetland Sam - 105XY03", after);
                Assert.Contains(Scans(2003, 3001), s => (string)s["movement_type"] == "oc_check_out");
            }
            finally
            {
                // The horse is put back even if an assertion fails, so other tests still find it.
                lock (TestEnvironment.Store.Lock) TestEnvironment.Store["horses"].Add(gone);
            }
        }

        [Fact]
        public void OcMemberSendsTheShowReportByEmailAndDownloadsIt()
        {
            var app = OcOnShowPicker(Venue);
            app.Run("tap Grand Parquet Fontainebleau (FRA)");
            Assert.Contains("Entry \"olivia.baker@example.org\"", app.Run("tap ico_download_rounded"));
            // The type command targets the entry by its current text and replaces it with an
            // address that has no @.
            var wrong = app.Run("type olivia.baker@example.org olivia.baker.example.org");
            Assert.Contains("The e-mail address is not valid", wrong);
            // The send button stays disabled while the address is not valid.
            Assert.Contains("Button \"Send the file by e-mail\" (disabled)", wrong);
            app.Run("type olivia.baker.example.org show.office@example.org");
            app.Run("tap CSV");
            Assert.Contains("[dialog] Report sent to show.office@example.org", app.Run("tap Send the file by e-mail"));
            app.Run("tap OK");
            lock (TestEnvironment.Store.Lock)
                Assert.Contains(TestEnvironment.Store["mails"].OfType<JsonObject>(), m => (string)m["to"] == "show.office@example.org" && (string)m["attachment_type"] == "text/csv");

            app.Run("tap ico_download_rounded");
            app.Run("tap Download the file to the phone");
            Assert.Contains("[dialog] Download complete [Open]", app.Run("wait Download complete"));
            Assert.Contains("[device] share", app.Run("tap Open"));
            // The download goes to the app's files/Download folder with a name that starts from
            // the show, and the file must begin like a PDF.
            var file = Assert.Single(Directory.GetFiles(Path.Combine(app.DataDir, "files", "Download"), "grand-parquet-FRA-*.pdf"));
            Assert.StartsWith("%PDF", File.ReadAllText(file));
        }

        [Fact]
        public async Task AReportDownloadIsNotCompletedByAnotherDownloadsBroadcast()
        {
            // Only the login and the show picker are needed; the download below is started
            // directly through the service.
            _ = OcOnShowPicker(Venue);
            var fileThereWhenCompleted = new TaskCompletionSource<bool>();
            // The stray broadcast and the download start in the same posted callback, so the
            // broadcast is already pending when the download begins.
            new Handler().Post(() =>
            {
                // Another download's completion is on its way when the report's download starts.
                Android.App.Application.Context.SendBroadcast(new Intent(DownloadManager.ActionDownloadComplete).PutExtra(DownloadManager.ExtraDownloadId, -7L));
                // The result counts only if its state is Completed and the file exists, so a
                // completion triggered by the stray broadcast with id -7 would fail the test.
                DependencyService.Get<ISaveFileService>().DownloadShowReportFile(3001, "report-" + Guid.NewGuid().ToString("N") + ".pdf", "application/pdf", "application/pdf")
                    .ContinueWith(t => fileThereWhenCompleted.SetResult(t.Result.State == DownloadFileState.Completed && File.Exists(t.Result.FilePath)), TaskContinuationOptions.ExecuteSynchronously);
            });
            Assert.True(await fileThereWhenCompleted.Task.WaitAsync(TimeSpan.FromSeconds(20)));

            // The report of a show the server does not know fails.
            var refused = new TaskCompletionSource<DownloadFileState>();
            // The server knows no show 3999, so its report download ends in the Failed state.
            new Handler().Post(() => DependencyService.Get<ISaveFileService>().DownloadShowReportFile(3999, "report-" + Guid.NewGuid().ToString("N") + ".pdf", "application/pdf", "application/pdf")
                .ContinueWith(t => refused.SetResult(t.Result.State), TaskContinuationOptions.ExecuteSynchronously));
            Assert.Equal(DownloadFileState.Failed, await refused.Task.WaitAsync(TimeSpan.FromSeconds(20)));
        }
    }
}
