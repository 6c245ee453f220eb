/*
 * Drives the app as the seeded vet through a microchip read into a horse's vaccinations, then
 * checks the server's store for what the app sent. The tests cover new and history doses with
 * photos, drafts and their deletion, a dose out of course order, the course cache and the choice
 * of the next course. OpenHorseHealth registers one reader, logs in, scans the chip and opens
 * Horse health. Doses reads one horse's vaccinations under the store lock as copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using DalviZo;
using DalviZo.Services;
using DorlaDex.Interfaces;
using DorlaDex.Views;
using HorseApp.Host;
using HorseApp.Server;
using ObdeTix.Helpers;
using Xamarin.Forms;
using Xunit;

namespace HorseApp.Tests
{
    // A vet's vaccinations from the app's start: the horse scanned with a reader, then Horse health → Vaccinations.
    // Each test takes its own horse of the seed, as the server is shared by the whole run.
    public class VaccinationsTests
    {
        /// <summary>A picture on the phone, for the camera or the gallery to give.</summary>
        static readonly string Picture = TestEnvironment.PictureFile();

        /// <summary>The vet logged in, the horse's chip read with a paired reader, its Horse health actions open.</summary>
        static AppDriver OpenHorseHealth(string chip)
        {
            // Clearing first leaves exactly this one reader registered for the scan.
            JavaLibraries.Readers.Clear();
            AppDriver.AddReader("OMNIMAX R1", "00:11:22:33:44:61", "OMNIMAXSDK");
            var app = TestEnvironment.LogIn("10000002", "vet12345", "actAsVetButton");
            app.Run("location 59.3293 18.0686");
            app.Run("tap tab_horsesearch_selector");
            // When the first scan shows the external readers screen, the second Connect button
            // connects the added reader, and back plus a new tap start the scan again.
            if (app.Run("tap scanMicrochipButton").Contains("Manage external readers"))
                foreach (var c in new[] { "tap Connect #2", "back", "tap scanMicrochipButton" }) app.Run(c);
            // The reader delivers this chip number, which opens that horse.
            app.Run("reader " + chip);
            app.Run("tap Horse health");
            return app;
        }

        static string Run(AppDriver app, params string[] commands)
        {
            // Only the dump after the last command is returned, or null when no command is given.
            string screen = null;
            foreach (var c in commands) screen = app.Run(c);
            return screen;
        }

        static List<JsonObject> Doses(int horseUid)
        {
            // Non-object entries are skipped, and each match is deep-cloned under the lock so the
            // list can be read after the lock is released.
            lock (TestEnvironment.Store.Lock)
                return TestEnvironment.Store.Root["vaccinations"].AsArray().OfType<JsonObject>()
                    .Where(v => (int)v["horse_uid"] == horseUid).Select(v => (JsonObject)v.DeepClone()).ToList();
        }

        /// <summary>
        /// The quoted slashes stay literal whatever date separator the culture uses.
        /// </summary>
        static string Day(DateTime date) => date.ToString("dd'/'MM'/'yyyy");

        /// <summary>
        /// Counts the photo parts of a dose's document, or 0 when the document or its parts are
        /// absent.
        /// </summary>
        static int Parts(JsonObject dose) => dose["horse_document"]?["parts"]?.AsArray().Count ?? 0;

        /// <summary>
        /// Walks the element and then all its logical descendants, depth first.
        /// </summary>
        static IEnumerable<Element> Tree(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Tree));

        [Fact]
        public void HorseWithNoVaccinationShowsItsDetailsLoadingThenNoVaccination()
        {
            var app = OpenHorseHealth("826097000111222");
            // The server holds its answers while the page opens.
            app.SettleLimit = TimeSpan.FromSeconds(1);
            string loading;
            // The server waits on this same lock, so holding it keeps the page loading. The
            // one-second settle limit lets the tap return without waiting for answers.
            Monitor.Enter(TestEnvironment.Store.Lock);
            try
            {
                loading = app.Run("tap Vaccinations");
                // The tree is read on the main thread. A skeleton view without a details view
                // marks the loading state.
                var views = Device.InvokeOnMainThreadAsync(() => Tree(Application.Current.MainPage).ToList()).GetAwaiter().GetResult();
                Assert.DoesNotContain(views, v => v is HorseDetailsView);
                Assert.Contains(views, v => v is SkeletonView);
            }
            finally { Monitor.Exit(TestEnvironment.Store.Lock); }
            // The lock has been released, so the normal ten-second limit applies again.
            app.SettleLimit = TimeSpan.FromSeconds(10);
            Assert.DoesNotContain("No vaccination", loading);

            // Once the server answers, the horse's details and the empty list appear.
            var loaded = app.Run("wait No vaccination");
            Assert.Contains("Label \"Shetland Sam\"", loaded);
            Assert.Contains("Label \"No vaccination\"", loaded);
        }

        [Fact]
        public void NewDoseWithAPhotoIsSubmittedAndListed()
        {
            var app = OpenHorseHealth("752098100998877");
            var form = Run(app, "tap Vaccinations", "tap ADD NEW", "tap Next");
            Assert.Contains("ExtendedButton \"Primary course - first dose\"", form);
            Assert.Contains("[dialog] Select a brand [EquiFlu Plus] [Flu-Guard T] [Other] [Cancel]", app.Run("tap Select a brand"));
            app.Run("tap Other");
            // The other brand and the batch number left empty.
            Assert.Contains("[dialog] Please fill in all mandatory fields [OK]", app.Run("tap Save"));
            // The refused Save stored nothing for this horse.
            Assert.Empty(Doses(2005));

            // The photo command readies the picture for the camera. TAKE A PHOTO then shows it for
            // confirmation, and Use lists it as photo_1.jpg.
            Run(app, "tap OK", "type \"Enter the brand\" Equimune", "type \"Select a batch number\" EQ-2291", "photo " + Picture, "tap TAKE A PHOTO", "wait Use");
            Assert.Contains("Label \"photo_1.jpg\"", app.Run("tap Use"));
            var list = app.Run("tap Submit");

            Assert.Contains("[page] HorseVaccinationsPage", list);
            Assert.Contains($"Label \"Primary course - first dose\"\n    Label \"{Day(DateTime.Today)}\"", list);
            var dose = Assert.Single(Doses(2005));
            // Submitting stores one pending, non-history dose with the typed brand and batch, one
            // photo part, and today's date.
            Assert.Equal(("pending", "Equimune", "EQ-2291", false, 1), ((string)dose["status"], (string)dose["vaccine_brand_other_name"],
                (string)dose["batch_number"], (bool)dose["is_history"], Parts(dose)));
            Assert.Equal(DateTime.Today, Store.Date(dose["administration_date"])?.Date);
        }

        [Fact]
        public void HistoryDoseNeedsAPhotoAndKeepsItsDate()
        {
            // A date 500 days back is used for the history dose.
            var given = DateTime.Today.AddDays(-500);
            var app = OpenHorseHealth("250259800216710");
            Run(app, "tap Vaccinations", "tap UPDATE HISTORY", "tap Next", "tap Select a course", "tap Primary course - first dose",
                "tap Select a brand", "tap EquiFlu Plus", "type \"Select a batch number\" EQ-0415");
            // Tapping the date entry opens a date dialog; the typed date and OK set it.
            Assert.Contains("[dialog] ", app.Run("tap Entry"));
            Run(app, $"type date {given:yyyy-MM-dd}", "tap OK");
            // Everything but a photo is filled in, and Submit is still refused.
            Assert.Contains("[dialog] Please fill in all mandatory fields [OK]", app.Run("tap Submit"));

            // The same picture comes through the gallery path this time.
            Run(app, "tap OK", "photo " + Picture, "tap CHOOSE FROM ALBUM", "wait Use", "tap Use");
            var list = app.Run("tap Submit");

            Assert.Contains($"Label \"{Day(given)}\"", list);
            var dose = Doses(2001).Single(d => (string)d["batch_number"] == "EQ-0415");
            // The stored dose keeps the chosen date, not today's.
            Assert.Equal(("pending", true, 1, given), ((string)dose["status"], (bool)dose["is_history"], Parts(dose), Store.Date(dose["administration_date"])));
            // Opening the listed dose shows it as a history update.
            Assert.Contains("InlineEntry WithoutUnderlineEntry \"History update\"", app.Run($"tap {Day(given)}"));
        }

        [Fact]
        public void DraftLosesItsPhotoGetsAnotherAndIsSubmitted()
        {
            var app = OpenHorseHealth("372141400554433");
            // This horse's seeded draft opens from its Influenza entry, with its status field
            // disabled.
            var draft = Run(app, "tap Vaccinations", "tap Influenza");
            Assert.Contains("InlineEntry WithoutUnderlineEntry \"Draft\" (disabled)", draft);
            // ico_expired opens the status popup, and OK closes it.
            Assert.Contains("[modal] VaccinationStatusPopupPage", app.Run("tap ico_expired"));
            Assert.DoesNotContain("[modal]", app.Run("tap OK"));

            // Removing the draft's only photo brings back the take-a-photo button and empties the
            // stored document's parts at once, before any submit.
            Assert.Contains("TAKE A PHOTO", app.Run("tap ico_minus"));
            Assert.Equal(0, Parts(Doses(2006).Single()));
            // Two pictures are added, photo_1 and photo_2. The remove button of the second then
            // drops photo_2 before Submit.
            Run(app, "photo " + Picture, "tap TAKE A PHOTO", "wait Use", "tap Use", "tap Add more", "photo " + Picture, "tap Take a photo", "wait Use");
            Assert.Contains("Label \"photo_2.jpg\"", app.Run("tap Use"));
            Assert.DoesNotContain("photo_2.jpg", app.Run("tap ico_minus #2"));
            app.Run("tap Submit");

            var dose = Doses(2006).Single();
            Assert.Equal(("pending", "photo_1.jpg"), ((string)dose["status"], (string)dose["horse_document"]["parts"][0]["doc_name"]));
            // Only the first new photo reaches the store, and the submitted draft is now pending.
            Assert.Equal(1, Parts(dose));
        }

        [Fact]
        public void DraftIsDeletedOnlyOnceConfirmed()
        {
            var app = OpenHorseHealth("276098100123456");
            // Save rather than Submit stores the dose as a draft, and tapping Influenza reopens
            // it.
            Run(app, "tap Vaccinations", "tap ADD NEW", "tap Next", "tap Select a brand", "tap EquiFlu Plus", "type \"Select a batch number\" EQ-0612", "tap Save", "tap Influenza");
            Assert.Equal("draft", (string)Doses(2004).Single()["status"]);

            // Delete asks first: No keeps the draft in the store, and Yes removes it and shows the
            // empty list.
            Assert.Contains("[dialog] Delete draft | Do you want to delete this draft? [Yes] [No]", app.Run("tap Delete"));
            app.Run("tap No");
            Assert.Single(Doses(2004));
            app.Run("tap Delete");
            Assert.Contains("Label \"No vaccination\"", app.Run("tap Yes"));
            Assert.Empty(Doses(2004));
        }

        [Fact]
        public async Task CancelledCropGivesNoPicture()
        {
            var app = OpenHorseHealth("826097000111222");
            app.Run("photo " + Picture);
            // The camera call starts on the main thread and is not awaited yet, so the crop screen
            // can be cancelled through the driver meanwhile. WaitAsync throws if the task has not
            // finished with null within ten seconds.
            var pick = Device.InvokeOnMainThreadAsync(() => DependencyService.Get<INativeFeaturesService>().GetImageFromCamera());
            app.Run("wait Use");
            app.Run("tap Cancel");
            Assert.Null(await pick.WaitAsync(TimeSpan.FromSeconds(10)));
        }

        // A dose out of the course order: the server keeps it for review and answers so; the user is told, and the list shows it.
        [Fact]
        public void DoseOutOfCourseOrderIsReportedAndListed()
        {
            var app = OpenHorseHealth("528210002233445");
            Run(app, "tap Vaccinations", "tap UPDATE HISTORY", "tap Next", "tap Select a course", "tap First booster",
                "tap Select a brand", "tap Flu-Guard T", "type \"Select a batch number\" FG-0001", "photo " + Picture, "tap TAKE A PHOTO", "wait Use", "tap Use");
            // All fields and a photo are given, so this dialog comes from the server's answer, not
            // from a missing field.
            Assert.Contains("[dialog] This vaccination does not follow the previous course; it will be reviewed. [OK]", app.Run("tap Submit"));

            var list = app.Run("tap OK");
            Assert.Contains("[page] HorseVaccinationsPage", list);
            Assert.Contains("Label \"First booster\"", list);
            // The predicate checks that exactly one of the horse's doses has this batch.
            Assert.Single(Doses(2002), d => (string)d["batch_number"] == "FG-0001");
        }

        [Fact]
        public async Task CoursesComeFromTheCacheUntilItIsCleared()
        {
            // The service's calls need a logged-in vet, and clearing the cache first makes the
            // first read come from the server.
            TestEnvironment.LogIn("10000002", "vet12345", "actAsVetButton");
            var service = new HorseVaccinationService();
            HorseVaccinationService.ClearVaccineCoursesFromSecureStorage();
            // The node is renamed in place, and the service sees the change on its next server
            // read.
            var course = TestEnvironment.Store.Root["vaccines"][0]["courses"][0];
            Assert.Equal("Primary course - first dose", (await service.GetVaccineCoursesAsync(VaccineHelper.Influenza)).Result.Item1[0].Name);
            try
            {
                lock (TestEnvironment.Store.Lock) course["vaccine_course_name"] = "Primary course - dose 1";
                // The server's name has changed, but the cached name still comes back until the
                // cache is cleared.
                Assert.Equal("Primary course - first dose", (await service.GetVaccineCoursesAsync(VaccineHelper.Influenza)).Result.Item1[0].Name);
                HorseVaccinationService.ClearVaccineCoursesFromSecureStorage();
                Assert.Equal("Primary course - dose 1", (await service.GetVaccineCoursesAsync(VaccineHelper.Influenza)).Result.Item1[0].Name);
            }
            finally
            {
                // Renaming back and clearing the cache again leave both as the other tests expect
                // them.
                lock (TestEnvironment.Store.Lock) course["vaccine_course_name"] = "Primary course - first dose";
                HorseVaccinationService.ClearVaccineCoursesFromSecureStorage();
            }
        }

        // The course a new dose is given: the first without a previous one, the one that follows the latest, the latest
        // again when none follows.
        [Fact]
        public void NextCourseFollowsTheLatest()
        {
            // Each previous course is a separate object that holds only a Uid, so the lookup has
            // to match by Uid, not by reference.
            var first = new VaccineCourse { Uid = 11 };
            var second = new VaccineCourse { Uid = 12, PreviousVaccineCourse = new VaccineCourse { Uid = 11 } };
            var booster = new VaccineCourse { Uid = 14, PreviousVaccineCourse = new VaccineCourse { Uid = 12 } };
            var courses = new List<VaccineCourse> { first, second, booster };

            // A null latest gives the course without a previous one (11). Latest 11 gives the
            // course whose previous is 11 (12). Latest 14 has no follower, so 14 itself comes
            // back. An empty list gives null.
            Assert.Same(first, VaccineCourse.GetNextVaccineCourse(null, courses));
            Assert.Same(second, VaccineCourse.GetNextVaccineCourse(new VaccineCourse { Uid = 11 }, courses));
            Assert.Same(booster, VaccineCourse.GetNextVaccineCourse(booster, courses));
            Assert.Null(VaccineCourse.GetNextVaccineCourse(first, new List<VaccineCourse>()));
        }
    }
}
