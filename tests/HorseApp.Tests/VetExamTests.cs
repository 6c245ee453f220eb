using System;
using System.Linq;
using System.Text.Json.Nodes;
using HorseApp.Host;
using Xunit;

namespace HorseApp.Tests
{
    // The seeded vet's examination on arrival (a show, a horse by reader or unable to scan, the exam sent and listed) and a
    // horse's PCR tests, from the app's start in-process. The server's state is shared by all tests: each exam uses its own horse.
    [Collection(nameof(ReaderTests))]
    public class VetExamTests : IDisposable
    {
        const string Vet = "10000002";

        /// <summary>The location the app keeps for its scans is process-wide: the next tests find their own.</summary>
        public void Dispose()
        {
            DalviZo.Config.LastLocationRequestDate = null;
            DalviZo.Config.LastScanLocation = null;
        }

        /// <summary>The vet, logged in where the show is, opens it for the examination on arrival.</summary>
        static AppDriver OpenShow(string show, double lat, double lng)
        {
            var app = TestEnvironment.LogIn(Vet, "vet12345", "actAsVetButton");
            app.Run($"location {lat} {lng}");
            app.Run("tap Examination on arrival");
            Assert.Contains("[page] VetExamDetailsPage", app.Run("tap " + show));
            return app;
        }

        /// <summary>At the show without PCR test, the vet scans a chip with the reader; with no reader used yet, the scan first
        /// opens the readers page, where the vet connects one. Returns the app and the screen after the read.</summary>
        static (AppDriver, string) ReadChipAtGrandParquet(string chip)
        {
            var app = OpenShow("Grand Parquet Fontainebleau (FRA)", 48.405, 2.699);
            JavaLibraries.Readers.Clear();
            AppDriver.AddReader("OMNIMAX E1", "00:11:22:33:44:E1", "OMNIMAXSDK");
            Assert.Contains("[page] ManageExternalReadersPage", app.Run("tap SCAN A MICROCHIP"));
            app.Run("tap Connect #2"); // the OmniMax, second of the readers listed
            Assert.Contains("Label \"Connected\"", app.Run("back"));
            app.Run("tap SCAN A MICROCHIP");
            return (app, app.Run("reader " + chip));
        }

        /// <summary>The vet's latest scan of the horse at the show.</summary>
        static JsonObject LastScan(int horse, int show)
        {
            lock (TestEnvironment.Store.Lock)
                return TestEnvironment.Store["scans"].OfType<JsonObject>()
                    .Where(s => (int)s["horse_uid"] == horse && (int?)s["show_uid"] == show && (string)s["person_feiid"] == Vet)
                    .OrderBy(s => (int)s["scan_uid"]).LastOrDefault()?.DeepClone().AsObject();
        }

        static int PcrTestCount(int horse)
        {
            lock (TestEnvironment.Store.Lock) return TestEnvironment.Store["pcr_tests"].OfType<JsonObject>().Count(t => (int)t["horse_uid"] == horse);
        }

        static string Yesterday => DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");

        /// <summary>The picture taken with the camera, or picked in the gallery, and used as it is framed.</summary>
        static void AddPicture(AppDriver app, string how)
        {
            app.Run("photo " + TestEnvironment.PictureFile());
            app.Run("tap " + how);
            app.Run("wait button_crop");
            app.Run("tap button_crop");
        }

        /// <summary>The vet searches a horse and taps it by its RENDARIO ID in the results. Returns the screen after the tap.</summary>
        static string PickHorse(AppDriver app, string searchBar, string query, string rendarioId)
        {
            app.Run($"type {searchBar} {query}");
            app.Run("wait " + rendarioId);
            return app.Run("tap " + rendarioId);
        }

        [Fact]
        public void ExamOfAHorseReadByTheReaderIsSentAndListed()
        {
            var (app, exam) = ReadChipAtGrandParquet("250259800216710");
            Assert.Contains("[page] VetExamHorseDetailsPage", exam);
            Assert.Contains("Label \"Quintus du Bois\"", exam);
            Assert.DoesNotContain("Label \"PCR test\"", exam);

            app.Run("tap Switch");
            app.Run("tap +");
            Assert.Contains("[modal] RequirementsViolationsPopupPage", app.Run("tap Submit"));
            Assert.Contains("[page] VetExamDetailsPage", app.Run("tap OK"));
            var list = app.Run("tap ico_view");
            Assert.Contains("Label \"Quintus du Bois\" | Label \"105XY01\" | Label \"ISOLATED\" | Label \"PCR\" | Label \"TEMP\" | Label \"N/A\" | Label \"38.5 °C\"", list);
            var filtered = app.Run("type \"Horse name or RENDARIO ID\" 105xy02");
            Assert.Contains("Label \"Bella Luna\"", filtered);
            Assert.DoesNotContain("Quintus du Bois", filtered);

            var scan = LastScan(2001, 3001);
            Assert.Equal("examination_on_arrival", (string)scan["movement_type"]);
            Assert.Equal(38.5, (double)scan["temperature"]);
            Assert.True((bool)scan["isolation"]);
        }

        // At a show that requires a PCR test, a horse with none: the isolation answer is required, and the vet's "Yes" is sent
        // with the test's pictures.
        [Fact]
        public void ExamOfAHorseUnableToScanSendsItsPcrTestAndIsolation()
        {
            var app = OpenShow("Soers Aachen (GER)", 50.7943, 6.0944);
            Assert.Contains("[page] VetExamUnableToScanPage", app.Run("tap No microchip"));
            var exam = PickHorse(app, "searchBar", "Nordic", "105XY05");
            Assert.Contains("[page] VetExamHorseDetailsPage", exam);
            Assert.Contains("Label \"PCR test\"\n    Label \"Missing\"", exam);
            Assert.Contains("[dialog] The isolation reason is required", app.Run("tap Submit"));
            app.Run("tap OK");

            AddPicture(app, "Take a photo");
            app.Run($"type DatePicker {Yesterday}");
            app.Run("type TimePicker 08:15");
            var answered = app.Run("type Select Yes");
            Assert.Contains("Label \"Document_1.jpeg\"", answered);
            Assert.Contains("[modal] RequirementsViolationsPopupPage", app.Run("tap Submit"));
            app.Run("tap OK");

            var scan = LastScan(2005, 3002);
            Assert.Equal("search", (string)scan["location_method"]);
            Assert.True((bool)scan["isolation"]);
            Assert.Equal(1, PcrTestCount(2005));
        }

        [Fact]
        public void PcrTestsOfAHorseAreListedOpenedAndUploaded()
        {
            var app = TestEnvironment.LogIn(Vet, "vet12345", "actAsVetButton");
            app.Run("tap tab_horsesearch_selector");
            app.Run("tap searchHorseButton");
            PickHorse(app, "HorseSearchBar", "Bella", "105XY02");
            app.Run("tap Horse health");
            var tests = app.Run("tap EHV-1 PCR test");
            Assert.Contains("[page] AutoPCRTestHorseDetailsPage", tests);
            Assert.Contains("Label \"pcr.png\"\n    Label \"VALIDATED\"", tests);
            Assert.Contains("[toolbar] \"pcr.png\"", app.Run("tap ico_download"));
            app.Run("back");

            app.Run("tap Upload a new PCR test");
            Assert.Contains("[dialog] No documents", app.Run("tap Submit"));
            app.Run("tap OK");
            AddPicture(app, "Choose from library");
            // Three pages, the second taken off and another added: the names follow the numbers.
            foreach (var how in new[] { "Take a photo", "Choose from library" })
            {
                app.Run("tap ico_plus");
                AddPicture(app, how);
            }
            app.Run("tap ico_minus #2");
            app.Run("tap ico_plus");
            AddPicture(app, "Take a photo");
            app.Run($"type DatePicker {Yesterday}");
            var uploaded = app.Run("tap Submit");
            Assert.Contains("[dialog] The PCR test has been submitted.", uploaded);
            Assert.Matches("(?s)AutoPCRTestHorseDetailsPage.*Document_1.jpeg.*MISSING.*pcr.png.*VALIDATED", uploaded);
            Assert.Equal(2, PcrTestCount(2002));
            lock (TestEnvironment.Store.Lock)
                Assert.Equal(new[] { "Document_1.jpeg", "Document_2.jpeg", "Document_3.jpeg" }, TestEnvironment.Store["pcr_tests"].OfType<JsonObject>()
                    .Last(t => (int)t["horse_uid"] == 2002)["parts"].AsArray().Select(p => (string)p["doc_name"]));
        }

        // A scanned horse without a temperature shows no number, in °C as in °F.
        [Fact]
        public void AScannedHorseWithoutATemperatureShowsNoNumberInEitherUnit()
        {
            var none = new DorlaDex.ViewModels.ScannedHorseViewModel(new DalviZo.Scan { Horse = new DalviZo.Horse() });
            Assert.Equal((" °C", " °F"), (none.TemperatureCelsius, none.TemperatureFahrenheit));
            var taken = new DorlaDex.ViewModels.ScannedHorseViewModel(new DalviZo.Scan { Horse = new DalviZo.Horse(), Temperature = 37.6 });
            Assert.Equal(("37.6 °C", "99.7 °F"), (taken.TemperatureCelsius, taken.TemperatureFahrenheit));
        }

        // Before an exam is sent at a PCR-required show: a test's pictures need its date, a horse left out of isolation needs a
        // reason, and the reason "Other" needs a comment; the reason goes as its key and as the text the vet read.
        [Fact]
        public void PcrExamAsksForTheDateTheReasonAndTheComment()
        {
            var app = OpenShow("Soers Aachen (GER)", 50.7943, 6.0944);
            app.Run("tap Other");
            PickHorse(app, "searchBar", "Rosalind", "105XY06");
            AddPicture(app, "Take a photo");
            Assert.Contains("[dialog] The document date is required", app.Run("tap Submit"));
            app.Run("tap OK");
            app.Run($"type DatePicker {Yesterday}");
            app.Run("type Select No");
            Assert.Contains("[dialog] Please indicate the reason", app.Run("tap Submit"));
            app.Run("tap OK");
            app.Run("type \"Select the reason\" Other");
            Assert.Contains("[dialog] Additional comments are required", app.Run("tap Submit"));
            app.Run("tap OK");
            app.Run("type Editor Stabled alone since arrival");
            app.Run("tap Submit");

            var scan = LastScan(2006, 3002);
            Assert.False((bool)scan["isolation"]);
            Assert.Equal("other", (string)scan["isolation_reason"]);
            Assert.Equal("Other", (string)scan["isolation_reason_conso"]);
            Assert.Equal("Stabled alone since arrival", (string)scan["isolation_additionnal_comment"]);
        }

        // A chip that no horse has is told and examines nothing; a horse already examined at the show is examined again only if
        // the vet says so.
        [Fact]
        public void UnknownChipAndHorseAlreadyExaminedAreNotExamined()
        {
            var (app, unknown) = ReadChipAtGrandParquet("999000000000001");
            Assert.Contains("[page] VetExamDetailsPage", unknown);
            Assert.Contains("[snackbar] No horse matches this microchip.", unknown);

            app.Run("tap Unable to find the microchip");
            var before = LastScan(2002, 3001);
            Assert.Contains("[dialog] Bella Luna (105XY02) | This horse was already examined by Leclerc Victor on", PickHorse(app, "searchBar", "Bella", "105XY02"));
            Assert.Contains("[page] VetExamUnableToScanPage", app.Run("tap No"));
            Assert.Equal((int)before["scan_uid"], (int)LastScan(2002, 3001)["scan_uid"]);
            app.Run("tap Bella Luna");
            Assert.Contains("[page] VetExamHorseDetailsPage", app.Run("tap Yes"));
            Assert.Equal("unable_to_find_microchip", (string)LastScan(2002, 3001)["unable_to_scan_reason"]);
        }
    }
}
