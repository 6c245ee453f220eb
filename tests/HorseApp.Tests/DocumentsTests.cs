/*
 * Exercises a horse's document pages end to end. Each test logs in as an athlete, opens the
 * horse's documents through OpenDocuments, and checks the screen text against changes it makes to
 * the server's store. WithDocument saves a document's parts, applies a change, and puts the parts
 * back after the test body even when it fails. Other tests remove and reinsert store entries in
 * try/finally blocks the same way. Changes to the store are made under its lock, and ShownPicture
 * reads the top activity's image view to tell which bitmap is displayed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Android.Graphics.Drawables;
using Android.Widget;
using HorseApp.Host;
using SkiaSharp;
using Xunit;

namespace HorseApp.Tests
{
    // A horse's documents from the app's start: the native view of one document, a page opened from the server, a page added.
    public class DocumentsTests
    {
        /// <summary>
        /// Uids of the seeded documents the tests change. The passport's two parts are edited in
        /// place, and the recording certificate starts with no parts.
        /// </summary>
        const int Passport = 4001, RecordingCertificate = 4003;

        /// <summary>The athlete's list of documents of Quintus du Bois (a passport of two pages, a recording certificate of none).</summary>
        static AppDriver OpenDocuments()
        {
            var app = TestEnvironment.LogIn("10000001", "athlete1");
            app.Run("tap Search a horse");
            app.Run("type HorseSearchBar Quintus");
            app.Run("wait Quintus du Bois");
            app.Run("tap Quintus du Bois");
            app.Run("tap Suggest a change to this horse record");
            return app;
        }

        /// <summary>
        /// Searches every horse's documents, and First throws if no document has the uid. It
        /// returns the live node rather than a copy, so callers hold the store lock around it.
        /// </summary>
        static JsonObject Document(int uid) =>
            TestEnvironment.Store["horses"].OfType<JsonObject>().SelectMany(h => h["documents"].AsArray().OfType<JsonObject>()).First(d => (int)d["horse_document_uid"] == uid);

        /// <summary>Runs with the server's document changed, and gives the document its pages back after.</summary>
        static void WithDocument(int uid, Action<JsonObject> change, Action run)
        {
            var store = TestEnvironment.Store;
            JsonNode parts;
            lock (store.Lock)
            {
                // The parts are cloned before change runs, so change can edit them in place. Only
                // the parts array is restored after run, even when run throws, so a change has to
                // stay within parts.
                parts = Document(uid)["parts"].DeepClone();
                change(Document(uid));
            }
            try { run(); }
            finally { lock (store.Lock) Document(uid)["parts"] = parts; }
        }

        /// <summary>The picture the photo viewer shows, by its size.</summary>
        static (int, int) ShownPicture()
        {
            // Takes the bitmap from the top activity's photo image view; the cast throws if that
            // view holds a drawable that is not a bitmap. The size identifies the picture: 24 by
            // 16 for the served sample PNG.
            var bitmap = ((BitmapDrawable)Android.App.Activity.Top.FindViewById<ImageView>(VallaVel.Resource.Id.photoImageView).Drawable).Bitmap;
            return (bitmap.Width, bitmap.Height);
        }

        [Fact]
        public void TheDocumentViewShowsTheHorseAndEachPageAndAPullBringsTheReviewersRefusal()
        {
            var app = OpenDocuments();
            var screen = app.Run("tap 2 files");
            Assert.Contains("#horse_document_detail_list ListView (5 rows)", screen);
            Assert.Contains("[1] #rendarioId TextView \"105XY01\" | #sex TextView \"Gelding\"", screen);
            Assert.Contains("[2] #title TextView \"PASSPORT\" | #tvHorseOwnerTitle TextView \"2 / 2\"", screen);
            Assert.Contains("[3] #textView_horse_document_DocType TextView \"Identification\" | #textView_horse_document_filename TextView \"identity.png\" | #DisclosureIndicator", screen);
            Assert.Contains("[4] #textView_horse_document_DocType TextView \"Diagram\" | #textView_horse_document_filename TextView \"diagram.pdf\" | #DisclosureIndicator", screen);

            WithDocument(Passport, d =>
            {
                var diagram = d["parts"][1];
                diagram["status"] = "refused";
                diagram["comment"] = "The diagram is cut off";
            }, () =>
            {
                // The count is pages not refused over all pages. Refusing the diagram on the
                // server turns 2 / 2 into 1 / 2 only after this pull to refresh.
                screen = app.Run("tap refreshSwipe");
                Assert.Contains("#tvHorseOwnerTitle TextView \"1 / 2\"", screen);
                Assert.Contains("\"diagram.pdf\" | #textView_horse_document_status TextView \"Refused\"", screen);
                // A refused page adds an "Add a page" row in fifth place. Tapping the refused page
                // shows the reviewer's comment instead of opening the file.
                Assert.Contains("[5] #textView_horse_document_DocType TextView \"Add a page\"", screen);

                screen = app.Run("tap diagram.pdf");
                Assert.Contains("[dialog] The diagram is cut off\n\nThis document was refused. Please add a new file. [OK]", screen);
            });
        }

        [Fact]
        public void APageOpensAsAPictureOrAPdfDownloadedOnceThenFromThePhone()
        {
            var app = OpenDocuments();
            app.Run("tap 2 files");
            var screen = app.Run("tap identity.png");
            Assert.StartsWith("[activity] PhotoViewerActivity\n  [toolbar] \"Identification\"", screen);
            Assert.Equal((24, 16), ShownPicture());
            byte[] served;
            // The served file's bytes are decoded under the lock, so they cannot change while
            // being read.
            lock (TestEnvironment.Store.Lock) served = Convert.FromBase64String((string)TestEnvironment.Store.Root["files"]["sample_png"]["data"]);
            // The data manager's bytes for part 5001's address equal the served file. The later
            // step, where the server loses the picture, relies on this phone copy.
            Assert.Equal(served, DalviZo.DataManager.Instance.GetFile(TestEnvironment.ServerUrl + "/mobile-api/documents/part/5001"));
            app.Run("back");

            screen = app.Run("tap diagram.pdf");
            Assert.StartsWith("[activity] DocumentActivity", screen);
            // The PDF opens in a document activity that shows its page text with the page number
            // out of the total.
            Assert.Contains("TextView \"Page 1/1: Horse document - sample page\"", screen);
            app.Run("back");

            // The server has lost the picture: the phone shows its own copy.
            var files = TestEnvironment.Store.Root["files"].AsObject();
            JsonNode picture;
            // The picture is removed under the lock and put back in finally, so the shared store
            // keeps it even if an assert fails.
            lock (TestEnvironment.Store.Lock) { picture = files["sample_png"]; files.Remove("sample_png"); }
            try
            {
                Assert.StartsWith("[activity] PhotoViewerActivity", app.Run("tap identity.png"));
                Assert.Equal((24, 16), ShownPicture());
            }
            finally { lock (TestEnvironment.Store.Lock) files["sample_png"] = picture; }
        }

        [Fact]
        public void AFirstPageIsCroppedUploadedWithItsProgressAndShownWithTheNewCount()
        {
            var picture = TestEnvironment.PictureFile();
            // The empty change only saves the certificate's empty parts, so the part this test
            // uploads is removed again afterwards.
            WithDocument(RecordingCertificate, d => { }, () =>
            {
                var app = OpenDocuments();
                app.Run("tap 2 files");
                app.Run("back");
                var screen = app.Run("tap Recording certificate");
                Assert.Contains("[2] #title TextView \"RECORDING CERTIFICATE\" | #tvHorseOwnerTitle TextView \"0 / 1\"", screen);
                Assert.Contains("[3] #textView_horse_document_DocType TextView \"Add a page\"", screen);
                // "Add a page" first asks for the page type and then for the source. The photo
                // command sets the picture the camera returns.
                Assert.Contains("[sheet] [Identification] [Cancel]", app.Run("tap Add a page"));
                Assert.Contains("[sheet] [Take a picture] [Choose from library] [Cancel]", app.Run("tap Identification"));
                app.Run("photo " + picture);
                app.Run("tap Take a picture");
                app.Run("wait button_crop");
                // Turned upright, the top left corner moved in: the page is what lies inside the corners.
                app.Run("tap rotate_image_button");
                app.Run("drag image_area 0 0 440 520");
                Assert.Contains("#confirmationUseButton Button \"Use this picture\"", app.Run("tap button_crop"));

                // The server holds its answer: the page is on its way, all of it sent.
                string sending;
                // Holding the store lock keeps the server from answering, so the row stays at
                // "Uploading... 100%" long enough to be read. The one-second settle limit keeps
                // Run from waiting long on the held request. The ten-second limit is restored
                // before the answer is awaited.
                app.SettleLimit = TimeSpan.FromSeconds(1);
                lock (TestEnvironment.Store.Lock)
                {
                    app.Run("tap Use this picture");
                    sending = app.Run("wait Uploading... 100%");
                }
                app.SettleLimit = TimeSpan.FromSeconds(10);
                Assert.Contains("[3] #textView_horse_document_DocType TextView \"Identification\" | #textView_horse_document_filename TextView \"\" | #textView_horse_document_status TextView \"Uploading... 100%\"", sending);

                // Once the lock is released, the upload completes. The row then shows the server's
                // file name REC_ID.png, the count becomes 1 / 1, and the "Add a page" row is gone.
                screen = app.Run("wait REC_ID.png");
                Assert.Contains("#tvHorseOwnerTitle TextView \"1 / 1\"", screen);
                Assert.Contains("[3] #textView_horse_document_DocType TextView \"Identification\" | #textView_horse_document_filename TextView \"REC_ID.png\" | #DisclosureIndicator", screen);
                Assert.DoesNotContain("Add a page", screen);
                lock (TestEnvironment.Store.Lock)
                {
                    // The single stored part has type code ID and is pending review. Its file
                    // decodes to 1000 by 1400 pixels: the rotated, cropped page.
                    var part = Document(RecordingCertificate)["parts"].AsArray().Single();
                    Assert.Equal("ID", (string)part["gender_code"]);
                    Assert.Equal("pending", (string)part["status"]);
                    using var uploaded = SKBitmap.Decode(Convert.FromBase64String((string)TestEnvironment.Store.Root["files"][(string)part["file"]]["data"]));
                    Assert.Equal((1000, 1400), (uploaded.Width, uploaded.Height));
                }
            });
        }

        [Fact]
        public void ARefusedCameraOpensNoPickerAndAFailedUploadLeavesThePageToAdd()
        {
            var picture = TestEnvironment.PictureFile();
            // The refused list is shared static state. Both finally blocks clear it, so later
            // tests can use the camera.
            Xamarin.Essentials.Permissions.Refused.Add("Camera");
            WithDocument(RecordingCertificate, d => { }, () =>
            {
                try
                {
                    var app = OpenDocuments();
                    app.Run("tap Recording certificate");
                    app.Run("tap Add a page");
                    app.Run("tap Identification");
                    app.Run("photo " + picture);
                    var screen = app.Run("tap Take a picture");
                    // A refused permission keeps the user on the document list with a snackbar
                    // instead of opening the crop activity.
                    Assert.StartsWith("[activity] HorseDetailsAndDocumentListActivity", screen);
                    Assert.Contains("[snackbar] The app has no permission to use the camera. [OK]", screen);

                    // Allowed at last, from the snackbar: the camera opens.
                    Xamarin.Essentials.Permissions.Refused.Clear();
                    // The refusal is cleared before OK, so the snackbar's OK asks again and this
                    // time opens the crop activity.
                    Assert.StartsWith("[activity] CropImageActivity", app.Run("tap OK"));
                    app.Run("wait button_crop");
                    app.Run("tap button_crop");

                    // The document is gone from the server meanwhile.
                    var documents = TestEnvironment.Store["horses"].OfType<JsonObject>().First(h => (int)h["horse_uid"] == 2001)["documents"].AsArray();
                    JsonNode document;
                    // Horse 2001's second document is removed only while "Use this picture" is
                    // tapped, so that upload fails. The document is reinserted at the same index
                    // afterwards.
                    lock (TestEnvironment.Store.Lock) { document = documents[1]; documents.RemoveAt(1); }
                    try { screen = app.Run("tap Use this picture"); }
                    finally { lock (TestEnvironment.Store.Lock) documents.Insert(1, document); }
                    Assert.Contains("[dialog] The file could not be uploaded. [OK]", screen);
                    // After the failed upload, the page row returns to Required with no file name,
                    // ready to be added again.
                    Assert.Contains("\"Identification\" | #textView_horse_document_filename TextView \"\" | #textView_horse_document_status TextView \"Required\"", screen);
                }
                finally { Xamarin.Essentials.Permissions.Refused.Clear(); }
            });
        }

        [Fact]
        public void APageWhoseFileCannotBeHadSaysSo()
        {
            // Adds a validated, accessible JPEG page whose file the server cannot supply.
            // WithDocument removes the page again afterwards.
            WithDocument(Passport, d => d["parts"].AsArray().Add(new JsonObject
            {
                ["horse_document_part_uid"] = 5090, ["gender_code"] = "VACC", ["doc_name"] = "vaccinations.jpg", ["document_extension"] = "JPG",
                ["document_mime_type"] = "image/jpeg", ["status"] = "validated", ["has_access"] = true, ["is_uploaded"] = true, ["file"] = "lost"
            }), () =>
            {
                var app = OpenDocuments();
                app.Run("tap 2 files");
                var screen = app.Run("tap vaccinations.jpg");
                // The failed load leaves the user on the document list with a dialog instead of
                // opening a viewer.
                Assert.StartsWith("[activity] HorseDetailsAndDocumentListActivity", screen);
                Assert.Contains("[dialog] The file could not be loaded. [OK]", screen);
            });
        }
    }
}
