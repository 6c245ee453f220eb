/*
 * Checks what the app shows unprompted: global messages and app updates taken from the shared
 * server store, crash-report consent, push notifications and the location reminder. WithServer
 * changes the store's global messages and app update under the store's lock, then restores deep
 * copies, so tests sharing the server see the seeded values again; the last test does the same by
 * hand. Some tests run the host and search its printed output. Others drive the in-process app
 * through TestEnvironment and change platform values it reads, putting them back in finally
 * blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace HorseApp.Tests
{
    // What the app shows by itself: the server's global messages at the start, its app update at home, the crash-report
    // consent, push notifications and the location reminder.
    public class MessagesTests
    {
        /// <summary>
        /// Builds a popup message valid from a day before now to a day after, in the "s" format
        /// without a time zone, with one English translation. Null ok or ignore texts become JSON
        /// nulls.
        /// </summary>
        static JsonObject Message(int id, string type, string text, string ok, string ignore) => new JsonObject
        {
            ["id"] = id, ["valid_from"] = DateTime.UtcNow.AddDays(-1).ToString("s"), ["valid_to"] = DateTime.UtcNow.AddDays(1).ToString("s"),
            ["message_type"] = type, ["ignore_type"] = "default", ["display_type"] = "popups",
            ["translations"] = new JsonArray(new JsonObject { ["message"] = text, ["ok"] = ok, ["ignore"] = ignore, ["language"] = "en" })
        };

        /// <summary>Runs the test with the server's global messages and app update changed, and puts them back after.</summary>
        static void WithServer(Action<JsonObject> change, Action test)
        {
            var store = TestEnvironment.Store;
            JsonNode messages, update;
            lock (store.Lock)
            {
                // Deep copies are taken before the change, so the restore puts back the original
                // values and not the mutated nodes.
                messages = store.Root["global_messages"].DeepClone();
                update = store.Root["app_update"].DeepClone();
                // The change runs while the lock is held; the test runs only after the lock is
                // released.
                change(store.Root);
            }
            try { test(); }
            finally
            {
                lock (store.Lock)
                {
                    store.Root["global_messages"] = messages;
                    store.Root["app_update"] = update;
                }
            }
        }

        [Fact]
        public void InformativeMessagesTakeOkOrIgnoreAndAMaintenanceMessageBlocksTheApp()
        {
            var data = TestEnvironment.NewDataDir();
            WithServer(root =>
            {
                root["global_messages"].AsArray().Add(Message(21, "informative", "Vaccination rules change on 1 January.", "Got it", "Don't show again"));
                root["global_messages"].AsArray().Add(Message(22, "informative", "New readers are supported.", "OK", "Ignore"));
            }, () =>
            {
                // The oldest first; OK closes it for this start, Ignore for good.
                var first = TestEnvironment.RunHost(data, "tap Got it", "tap Ignore");
                Assert.Contains("[popup] AlertPage\n  Label \"Vaccination rules change on 1 January.\"\n  Button \"Got it\"\n  #IgnoreButton Button \"Don't show again\"", first);
                Assert.Contains("[popup] AlertPage\n  Label \"New readers are supported.\"", first);
                // After the Ignore tap, no popup remains on this start.
                Assert.DoesNotContain("[popup]", first.Split("> tap Ignore")[1]);
                var next = TestEnvironment.RunHost(data, "screen");
                // Closed with OK, the first message shows again on the next start; the ignored
                // second message does not.
                Assert.Contains("Vaccination rules change on 1 January.", next);
                Assert.DoesNotContain("New readers are supported.", next);
            });
            WithServer(root =>
            {
                root["global_messages"].AsArray().Add(Message(21, "informative", "Vaccination rules change on 1 January.", "Got it", "Don't show again"));
                root["global_messages"].AsArray().Add(Message(23, "maintenance", "The service is under maintenance until 10:00.", null, null));
            }, () =>
            {
                // Maintenance comes before any informative message, and has no button to leave it by.
                var screen = TestEnvironment.RunHost(TestEnvironment.NewDataDir(), "screen");
                // The popup's label is followed directly by the next command echo, so the popup
                // has no button lines.
                Assert.Contains("[popup] AlertPage\n  Label \"The service is under maintenance until 10:00.\"\n> screen", screen);
                Assert.DoesNotContain("Vaccination rules", screen);
            });
        }

        [Fact]
        public void RequiredUpdateKeepsAskingUntilTheAppIsUpdated()
        {
            WithServer(root =>
            {
                root["app_update"]["app_version"] = "2.0";
                root["app_update"]["min_app_version"] = "1.5";
                root["app_update"]["message"] = new JsonObject { ["en"] = "This version is no longer supported." };
            }, () =>
            {
                // Unlike the optional offer in the last test, the prompt has only an Update
                // button.
                const string prompt = "[dialog] This version is no longer supported. [Update]";
                var s = TestEnvironment.RunHost(TestEnvironment.NewDataDir(), "type rendarioIdTextInput 10000001", "type passwordTextInput athlete1",
                    "tap loginButton", "back", "tap Update", "background").Split("\n> ");
                Assert.Contains(prompt, s[3]);
                // Back does not dismiss the prompt.
                Assert.Contains(prompt, s[4]);
                Assert.Contains("[intent] android.intent.action.VIEW https://store.example/apps/horseapp", s[5]);
                Assert.DoesNotContain(prompt, s[5]);
                // Back from the store without updating: asked again, once.
                Assert.Single(s[6].Split('\n'), line => line == prompt);
            });
        }

        [Fact]
        public async System.Threading.Tasks.Task AStoredUpdateToAnOlderVersionIsDroppedOnceTheAppIsNewer()
        {
            // The update stored while the app was on 1.8 asked for 1.9; the app is now 1.10 and the server out of reach.
            _ = TestEnvironment.App;
            // The app's stored copy of the last update response, written as if an earlier start
            // had saved it.
            var stored = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LastAppUpdateResponseFromApi.txt");
            File.WriteAllText(stored, "{\"app_version\": \"1.9\", \"build_version\": \"1\", \"update_available\": \"required\", \"message\": {\"en\": \"Update to 1.9.\"}}");
            var version = Android.Content.PM.PackageManager.VersionName;
            // 1.10 is newer than 1.9 when the parts are compared as numbers (10 > 9), though not
            // when they are compared as text.
            Android.Content.PM.PackageManager.VersionName = "1.10";
            try
            {
                Xamarin.Essentials.Platform.Init((Android.App.Application)Android.App.Application.Context);
                int port;
                // A freed port where nothing listens, so the request fails and only the stored
                // response is left to decide.
                using (var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0)) { closed.Start(); port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port; }
                PribeNia.Essentials.AppUpdate.AppUpdateController.Init($"http://127.0.0.1:{port}/mobile/app_update");
                var update = await PribeNia.Essentials.AppUpdate.AppUpdateController.RetrieveAppUpdateInfo();
                // The stored 1.9 update no longer applies, and its file has been deleted.
                Assert.False(update.UpdateAvailable);
                Assert.False(File.Exists(stored));
            }
            finally
            {
                // The version name is restored and the same initialization is run again, so later
                // tests see the app as before.
                Android.Content.PM.PackageManager.VersionName = version;
                Xamarin.Essentials.Platform.Init((Android.App.Application)Android.App.Application.Context);
                VallaVel.ObdeTix_Application.Instance.ConfigService.InitializeAppUpdateBundle();
            }
        }

        [Fact]
        public void UnsentCrashReportsAreSentOrDeletedAsTheUserAnswers()
        {
            // Each answer runs on its own data directory holding the same two unsent reports.
            foreach (var (answer, done) in new[] { ("Yes", "sent"), ("No", "deleted") })
            {
                var data = TestEnvironment.NewDataDir();
                Directory.CreateDirectory(data);
                // There are two entries, hence "2 crash reports" in the expected line.
                File.WriteAllText(Path.Combine(data, "crashlytics_unsent.json"), "[\"NullReferenceException: a scan went wrong\", \"TimeoutException: the reader stopped\"]");
                // Logged out, the app starts on the login screen, which checks for them.
                _ = TestEnvironment.App;
                DalviZo.User.Instance.Logout();
                var app = TestEnvironment.StartApp(data);
                Assert.Contains("[dialog] The app closed unexpectedly last time. Send the crash report? [Yes] [No]", app.Run("wait Send the crash report?"));
                Assert.Contains($"[crashlytics] 2 crash reports {done}", app.Run("tap " + answer));
                // A new start on the same directory no longer asks, because the reports were
                // handled either way.
                Assert.DoesNotContain("crash report", TestEnvironment.StartApp(data).Screen());
            }
        }

        [Fact]
        public void PushOfAScannedHorseOpensItsProfileOrSaysWhatWentWrong()
        {
            var app = TestEnvironment.LogIn("10000001", "athlete1");
            // A push naming horse 2002 appears as a notification with its title and body, and
            // tapping it opens that horse's profile.
            var pushed = app.Run("push {\"data\": {\"type\": \"horse_scanned\", \"horse\": \"2002\"}, \"notification\": {\"title\": \"Bella Luna was scanned\", \"body\": \"At Soers\"}}");
            Assert.Contains("[notification] Bella Luna was scanned | At Soers", pushed);
            app.Run("tap Bella Luna was scanned");
            var profile = app.Run("wait Horse details");
            Assert.Contains("[toolbar] \"Bella Luna\"", profile);
            Assert.Contains("[page] HorseProfilePage", profile);

            // The test expects this horse id to end in the generic error dialog.
            app.Run("push {\"data\": {\"type\": \"horse_scanned\", \"horse\": \"2999\"}, \"notification\": {\"title\": \"A horse was scanned\"}}");
            app.Run("tap A horse was scanned");
            Assert.Contains("[dialog] An error occurred [OK]", app.Run("wait An error occurred"));
        }

        [Fact]
        public void HomeRemindsThatLocationAccessIsOffAndOpensTheSettings()
        {
            // Adding the permission's name makes location access read as refused. The list is
            // cleared in finally so that other tests log in with access granted.
            Xamarin.Essentials.Permissions.Refused.Add(nameof(Xamarin.Essentials.Permissions.LocationWhenInUse));
            try
            {
                var app = TestEnvironment.LogIn("10000001", "athlete1");
                Assert.Contains("[dialog] Please enable location access for this app. [OK] [Settings]", app.Screen());
                Assert.Contains("[device] open app settings", app.Run("tap Settings"));
            }
            finally { Xamarin.Essentials.Permissions.Refused.Clear(); }
            // With the list cleared, a new login shows no reminder.
            Assert.DoesNotContain("location access", TestEnvironment.LogIn("10000001", "athlete1").Screen());
        }

        [Fact]
        public void MessageTickedNotToShowAgainStaysAwayAndANewVersionIsOfferedAtHome()
        {
            var store = TestEnvironment.Store;
            JsonNode message, version;
            lock (store.Lock)
            {
                // ignore_type "checkbox" shows a checkbox in place of an Ignore button.
                message = new JsonObject
                {
                    ["id"] = 7, ["valid_from"] = DateTime.UtcNow.AddDays(-1).ToString("s"), ["valid_to"] = DateTime.UtcNow.AddDays(1).ToString("s"),
                    ["message_type"] = "informative", ["ignore_type"] = "checkbox", ["display_type"] = "popups",
                    ["translations"] = new JsonArray(new JsonObject { ["message"] = "The shows of next week move to the new venue.", ["ok"] = "OK", ["ignore"] = "Do not show again", ["language"] = "en" })
                };
                // The same node object is passed to Remove later, so exactly this message is taken
                // out again.
                store["global_messages"].Add(message);
                // Only app_version changes, so the update is offered with an Ignore button beside
                // Update.
                version = store.Root["app_update"]["app_version"].DeepClone();
                store.Root["app_update"]["app_version"] = "2.0";
            }
            try
            {
                var data = TestEnvironment.NewDataDir();
                // The box is ticked and then OK is tapped; the same directory is used for the next
                // run.
                var first = TestEnvironment.RunHost(data, "tap Do not show again", "tap OK");
                Assert.Contains("[popup] AlertPage\n  Label \"The shows of next week move to the new venue.\"\n  CheckBox [ ]", first);
                Assert.Contains("CheckBox [x]", first);

                // On the second start, the ticked message stays away. After login the new version
                // is offered, and Update opens the store link.
                var next = TestEnvironment.RunHost(data, "type rendarioIdTextInput 10000001", "type passwordTextInput athlete1", "tap Log in", "tap Update");
                Assert.DoesNotContain("AlertPage", next);
                Assert.Contains("[dialog] A new version of the app is available. [Update] [Ignore]", next);
                Assert.Contains("[intent] android.intent.action.VIEW https://store.example/apps/horseapp", next);
            }
            finally
            {
                lock (store.Lock)
                {
                    store["global_messages"].Remove(message);
                    store.Root["app_update"]["app_version"] = version;
                }
            }
        }
    }
}
