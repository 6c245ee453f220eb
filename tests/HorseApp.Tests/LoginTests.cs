/*
 * Drives the app through its login flow. Most tests run the host process with a data directory and
 * a list of commands, then split its printed output into one screen per command; one test drives
 * the in-process app directly. Tests that need a value known only mid-run, such as an e-mailed 2FA
 * code, start the host with Live and write stdin in batches while polling the shared server store
 * for that value. The session tests read and rewrite the JWT the app keeps under the data
 * directory, so several Run calls on one directory behave as successive starts of the app.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.WebUtilities;
using Xunit;

namespace HorseApp.Tests
{
    // Logging in from the app's start in the host, on the seeded users: the login checks, home, roles and 2FA, the drawer.
    public class LoginTests
    {
        /// <summary>
        /// Typing commands for seeded user 10000001. Callers append their own taps, so the same
        /// pair serves logins with and without the stay-logged-in switch.
        /// </summary>
        static readonly string[] Athlete = { "type rendarioIdTextInput 10000001", "type passwordTextInput athlete1" };

        /// <summary>The screen at the start, then the screen after each command.</summary>
        static string[] Screens(string output) =>
            ("\n" + output).Split("\n> ").Select((s, i) => (i == 0 ? s : s.Substring(s.IndexOf('\n') + 1)).Trim()).ToArray();

        /// <summary>
        /// Index 0 of the result is the start screen and index i is the screen after command i, so
        /// tests address screens by command position.
        /// </summary>
        static string[] Run(string data, params string[] commands)
        {
            var screens = Screens(TestEnvironment.RunHost(data, commands));
            // A host that stopped early or printed an extra prompt gives a count other than
            // commands plus one, and the failure message then shows every screen it did print.
            Assert.True(screens.Length == commands.Length + 1, string.Join("\n> ", screens));
            return screens;
        }

        /// <summary>The host reading its commands from stdin, as a user types them while the test watches the server.</summary>
        static Process Live(string data, string server = null)
        {
            // Standard input is redirected so that commands can be written while the host runs;
            // redirecting requires UseShellExecute to be false.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            // The server defaults to the test environment's, but a caller may pass an address
            // where nothing listens.
            foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--server", server ?? TestEnvironment.ServerUrl, "--data", data })
                start.ArgumentList.Add(a);
            var host = Process.Start(start);
            // Standard error is read and discarded so that a full error pipe cannot block the host
            // while the test reads only standard output.
            host.ErrorDataReceived += (s, e) => { };
            host.BeginErrorReadLine();
            return host;
        }

        static string[] Finish(Process host)
        {
            // Closing standard input ends the commands, and the host's output only ends after
            // that, so this must come before ReadToEnd.
            host.StandardInput.Close();
            var output = host.StandardOutput.ReadToEnd();
            // Kill(true) ends the whole process tree if the host has not exited within 60 seconds
            // after its output closed.
            if (!host.WaitForExit(60000)) host.Kill(true);
            return Screens(output);
        }

        static string CodeFor(int rendarioId)
        {
            // The store is read under its lock because the server writes the same tree. The result
            // is null while no code is held for that id.
            lock (TestEnvironment.Store.Lock) return (string)TestEnvironment.Store.Root["two_fa_codes"]?[rendarioId.ToString()];
        }

        /// <summary>The code the server e-mailed to the user (it keeps it until verified), once it is not the one used before.</summary>
        static string EmailedCode(int rendarioId, string usedBefore = null)
        {
            // Polls every 100 ms for up to 30 seconds. Passing the code already used makes a
            // second request wait until the server holds a different one, instead of returning the
            // first code still present.
            for (var end = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < end; Thread.Sleep(100))
                if (CodeFor(rendarioId) is string code && code != usedBefore) return code;
            throw new TimeoutException("no 2FA code was requested");
        }

        /// <summary>
        /// The app's stored preferences inside the data directory; the JWT is kept there only when
        /// the stay-logged-in switch was on.
        /// </summary>
        static string StoredJwtFile(string data) => Path.Combine(data, "shared_prefs", "ObdeTix.json");

        static JsonObject StoredJwtPayload(string data)
        {
            // The JWT is null when the preferences file does not exist or has no JWT entry.
            var jwt = File.Exists(StoredJwtFile(data)) ? (string)JsonNode.Parse(File.ReadAllText(StoredJwtFile(data)))["JWT"] : null;
            // The payload is the second dot-separated segment, which holds Base64Url-encoded JSON.
            return jwt == null ? null : JsonNode.Parse(Base64UrlTextEncoder.Decode(jwt.Split('.')[1])).AsObject();
        }

        /// <summary>Changes the claims of the JWT the app kept (it is unsigned, as the server's are).</summary>
        static void ChangeStoredJwt(string data, Action<JsonObject> change)
        {
            var prefs = JsonNode.Parse(File.ReadAllText(StoredJwtFile(data))).AsObject();
            var parts = ((string)prefs["JWT"]).Split('.');
            var payload = JsonNode.Parse(Base64UrlTextEncoder.Decode(parts[1])).AsObject();
            change(payload);
            // Only the payload segment is replaced; the first and third segments are written back
            // unchanged.
            parts[1] = Base64UrlTextEncoder.Encode(Encoding.UTF8.GetBytes(payload.ToJsonString()));
            prefs["JWT"] = string.Join(".", parts);
            File.WriteAllText(StoredJwtFile(data), prefs.ToJsonString());
        }

        [Fact]
        public void LoginChecksShowWhatIsWrong()
        {
            // Four attempts, each but the last dismissed with OK so that the next starts on the
            // login screen: empty fields, a wrong password, then seeded users 10000005 and
            // 10000006. Screens 1, 5, 9 and 13 follow the four loginButton taps.
            var s = Run(TestEnvironment.NewDataDir(), "tap loginButton", "tap OK",
                "type rendarioIdTextInput 10000002", "type passwordTextInput wrong", "tap loginButton", "tap OK",
                "type rendarioIdTextInput 10000005", "type passwordTextInput expired1", "tap loginButton", "tap OK",
                "type rendarioIdTextInput 10000006", "type passwordTextInput expired2", "tap loginButton");
            Assert.Contains("[dialog] Please enter your RENDARIO ID and your password.", s[1]);
            Assert.Contains("[dialog] The RENDARIO ID and password do not match.", s[5]);
            // The expected date comes from the same store entry the server reads, formatted in
            // en-US so that the month name matches.
            var from = HorseApp.Server.Store.Date(TestEnvironment.Store.User(10000005)["allow_login_date"]).Value;
            Assert.Contains($"[dialog] Your account is not active. You can log in again from {from.ToString("d MMMM yyyy", CultureInfo.GetCultureInfo("en-US"))}.", s[9]);
            Assert.Contains("[dialog] Your account has expired.", s[13]);
            // Every dialog appears over the login screen; no attempt leaves it.
            Assert.All(s, screen => Assert.StartsWith("[activity] LoginActivity", screen));

            // Any other error: the server cannot be reached.
            int port;
            // Binding port 0 gets a free port from the system, and disposing the listener leaves
            // nothing listening there, so the host's login request is refused.
            using (var closed = new TcpListener(IPAddress.Loopback, 0)) { closed.Start(); port = ((IPEndPoint)closed.LocalEndpoint).Port; }
            var host = Live(TestEnvironment.NewDataDir(), $"http://127.0.0.1:{port}");
            // All commands go in one write, one per line. Nothing is needed mid-run here; Live is
            // used only to pass the other server address.
            host.StandardInput.WriteLine(string.Join("\n", Athlete.Append("tap loginButton")));
            Assert.Contains("[dialog] The login failed. Please try again later.", Finish(host).Last());
        }

        [Fact]
        public void OneRoleGoesHomeWithItsTabsAndIsNotKeptWithTheSwitchOff()
        {
            var data = TestEnvironment.NewDataDir();
            // Screen 3 follows loginButton, 4 the recent horses tab, 5 the my horses tab, and 6
            // appears once the horse's name is shown.
            var s = Run(data, Athlete.Concat(new[] { "tap loginButton", "tap tab_recenthorse_selector", "tap tab_myhorses_selector", "wait Quintus du Bois" }).ToArray());
            Assert.StartsWith("[activity] HorseDetailsAndDocumentListActivity", s[3]);
            Assert.Contains("[toolbar] \"RENDARIO HorseApp\"", s[3]);
            Assert.Contains("#roleBarView View bg=#FF4A90E2", s[3]);
            // The star marks the selected tab, so home opens on horse search.
            Assert.Contains("TabLayout [*tab_horsesearch_selector] [tab_recenthorse_selector] [tab_myhorses_selector]", s[3]);
            Assert.Contains("#scanMicrochipButton Button \"Scan a microchip\"", s[3]);
            Assert.Contains("[page] RecentHorsesPage", s[4]);
            Assert.Contains("[page] MyHorsesPage", s[6]);
            Assert.Contains("Label \"Quintus du Bois\" | Label \"105XY01\"", s[6]);
            Assert.Contains("Label \"Bella Luna\" | Label \"105XY02\"", s[6]);
            Assert.DoesNotContain("Shetland Sam", s[6]);

            // Two horses looked up, then the older one opened again from the recent horses tab: back there, it comes first.
            string[] Consult(string name, string sex) => new[] { "tap tab_horsesearch_selector", "tap Search a horse", $"type HorseSearchBar {name.Split(' ')[0]}", $"wait {sex}", $"tap {name}", "back", "back" };
            // The 3 login commands plus 14 lookup commands produce screens 0 to 17 before the
            // recent tab. Skipping 18 makes recent[0] the recent tab, recent[1] the reopened horse
            // and recent[2] the tab after back.
            var recent = Run(data, Athlete.Append("tap loginButton").Concat(Consult("Quintus du Bois", "Gelding")).Concat(Consult("Bella Luna", "Mare"))
                .Concat(new[] { "tap tab_recenthorse_selector", "tap Quintus du Bois", "back" }).ToArray()).Skip(18).ToArray();
            // (?s) lets "." match across lines, so these assertions check the order of the two
            // names on the page, most recent first.
            Assert.Matches("(?s)RecentHorsesPage.*Bella Luna.*Quintus du Bois", recent[0]);
            Assert.Matches("(?s)RecentHorsesPage.*Quintus du Bois.*Bella Luna", recent[2]);

            // The switch was off: nothing was kept, the next start asks again.
            Assert.Null(StoredJwtPayload(data));
            // A second run on the same directory is a fresh start.
            Assert.StartsWith("[activity] LoginActivity", Run(data, "screen")[1]);
        }

        [Fact]
        public void ExpiredStoredSessionLogsInAgainWithTheStoredPasswordOrLogsOut()
        {
            var data = TestEnvironment.NewDataDir();
            // With the switch on, the login keeps the JWT in the data directory for the next
            // start.
            Run(data, Athlete.Concat(new[] { "tap stayLoggedInSwitch", "tap loginButton" }).ToArray());
            // An exp of 1000 seconds after the Unix epoch is long past, so the next start finds
            // the session expired.
            ChangeStoredJwt(data, p => p["exp"] = 1000);
            Assert.StartsWith("[activity] HorseDetailsAndDocumentListActivity", Run(data, "screen")[1]);
            // The start still lands on the home screen, and the stored exp is now in the future: a
            // new token replaced the expired one.
            Assert.True((long)StoredJwtPayload(data)["exp"] > DateTimeOffset.UtcNow.ToUnixTimeSeconds());

            // The stored password does not log this id in: the session is dropped.
            ChangeStoredJwt(data, p => { p["exp"] = 1000; p["request"]["rendarioId"] = 10000006; });
            Assert.StartsWith("[activity] LoginActivity", Run(data, "screen")[1]);
            Assert.Null(StoredJwtPayload(data));
        }

        [Fact]
        public void SeveralRolesChooseOneAfterTheEmailedCodeAndSwitchFromTheDrawer()
        {
            // Live is needed because the 2FA code exists only after the host has processed the
            // login and role commands; the code is read from the server store and written in a
            // later batch.
            var host = Live(TestEnvironment.NewDataDir());
            // Screen 3, after loginButton, shows the role choice, and screen 4 follows the choice
            // of OC member.
            host.StandardInput.WriteLine("type rendarioIdTextInput 10000004\ntype passwordTextInput multi123\ntap loginButton\ntap actAsOCButton");
            var code = EmailedCode(10000004);
            // A wrong code is entered first, so screen 6 is the error dialog and 7 follows its OK.
            // The real code then makes screen 9 the home screen in that role.
            host.StandardInput.WriteLine($"type twoFactorCodeInput 000000\ntap twoFactorVerifyButton\ntap OK\ntype twoFactorCodeInput {code}\ntap twoFactorVerifyButton");
            // Screen 10 is the drawer, 11 the role choice again, and 12 the code input for the
            // veterinarian role.
            host.StandardInput.WriteLine("tap nav\ntap Switch role\ntap actAsVetButton");
            // Passing the first code makes the poll wait until the server holds a new code for the
            // second role.
            host.StandardInput.WriteLine($"type twoFactorCodeInput {EmailedCode(10000004, code)}\ntap twoFactorVerifyButton");
            var s = Finish(host);

            Assert.StartsWith("[activity] ActAsActivity", s[3]);
            foreach (var role in new[] { "Veterinarian", "OC member", "RENDARIO official", "Athlete / owner" }) Assert.Contains($"Button \"{role}\"", s[3]);
            Assert.Contains("A verification code has been sent to your e-mail address.", s[4]);
            Assert.Contains("[dialog] The verification code is not valid.", s[6]);
            Assert.StartsWith("[activity] HorseDetailsAndDocumentListActivity", s[9]);
            Assert.Contains("#roleBarView View bg=#FFFF0000", s[9]);
            Assert.Contains("TabLayout [*ShowActionIcon_android] [tab_horsesearch_selector]", s[9]);
            Assert.Contains("[page] ShowActionsPage", s[9]);
            Assert.Contains("#titleView AutoResizeTextView \"Dubois Marc\"", s[10]);
            Assert.StartsWith("[activity] ActAsActivity", s[11]);
            Assert.Contains("#twoFactorCodeInput", s[12]);
            Assert.Contains("#roleBarView View bg=#FFA4C136", s[14]);
            // Once verified, the code is no longer held for the user.
            Assert.Null(CodeFor(10000004));
        }

        [Fact]
        public void ReturnFromBackgroundAsksForTheRoleAndCodeAgainOnceTheSessionIsOver()
        {
            // In this process the app's user may be logged in by an earlier test: start from the login screen.
            _ = TestEnvironment.App;
            DalviZo.User.Instance.Logout();
            var app = TestEnvironment.StartApp();
            foreach (var command in new[] { "type rendarioIdTextInput 10000004", "type passwordTextInput multi123", "tap loginButton", "tap actAsOCButton" })
                app.Run(command);
            app.Run($"type twoFactorCodeInput {EmailedCode(10000004)}");
            Assert.StartsWith("[activity] HorseDetailsAndDocumentListActivity", app.Run("tap twoFactorVerifyButton"));

            // A plain trip to the background and back keeps the home screen while the 2FA session
            // lasts.
            Assert.StartsWith("[activity] HorseDetailsAndDocumentListActivity", app.Background());
            // Away for longer than the 2FA session: the clock of the last backgrounding is put back while away.
            var backgroundedAt = typeof(DalviZo.UserService).GetField("AppLastBackgroundedAtDateTimeUTC", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // The callback runs while the app is away. It sets the last background time one minute
            // further back than the 2FA session duration, so on return the session counts as over.
            var screen = app.Background(() => backgroundedAt.SetValue(VallaVel.ObdeTix_Application.Instance.MyUserService,
                DateTime.UtcNow - DalviZo.Config.User2FASessionDuration - TimeSpan.FromMinutes(1)));
            Assert.StartsWith("[activity] ActAsActivity", screen);
        }

        [Fact]
        public void DrawerOpensProfileHelpReaderSettingsAndLogsOut()
        {
            var data = TestEnvironment.NewDataDir();
            // A random token in format "N" (32 hex digits) can be told apart from any other test's
            // entries in the shared store.
            var token = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(data);
            // Written before the first start so that the app uses this token as its device token.
            File.WriteAllText(Path.Combine(data, "preferences.json"), new JsonObject { ["DeviceTokenKey"] = token }.ToJsonString());
            // Screen 5 is the drawer, 6 the profile, 9 help, 12 settings, 13 the readers page, and
            // 17 settings after the sound checkbox tap.
            var s = Run(data, Athlete.Concat(new[] { "tap stayLoggedInSwitch", "tap loginButton", "tap nav", "tap My profile", "back",
                "tap nav", "tap Help", "back", "tap nav", "tap Settings", "tap Connect a reader", "back",
                "tap nav", "tap Settings", "tap settingCheckBox" }).ToArray());
            Assert.Contains("[drawer]", s[5]);
            Assert.Contains("[0] #titleView AutoResizeTextView \"Martin Alice\" | #descriptionView AutoResizeTextView \"10000001\"", s[5]);
            Assert.Contains("[6] AutoResizeTextView \"RENDARIO HorseApp 1.0\"", s[5]);
            Assert.StartsWith("[activity] HorseWebviewActivity\n  [toolbar] \"My profile\"", s[6]);
            Assert.Contains("/data/Person/Detail.aspx", s[6]);
            Assert.Contains("alice.martin@example.org", s[6]);
            Assert.StartsWith("[activity] HelpWebviewActivity\n  [toolbar] \"Need help?\"", s[9]);
            Assert.Contains("Logging in", s[9]);
            Assert.Contains("\"    Sound\" | #settingCheckBox CheckBox \"\" [x]", s[12]);
            Assert.Contains("[toolbar] \"Manage external readers\"", s[13]);
            Assert.Contains("[page] ManageExternalReadersPage", s[13]);
            Assert.Contains("\"    Sound\" | #settingCheckBox CheckBox \"\" [ ]", s[17]);
            // Logging in with the switch on registered the token on the server for user 10000001.
            lock (TestEnvironment.Store.Lock)
                Assert.Contains(TestEnvironment.Store["device_tokens"], t => (string)t["token"] == token && (int)t["rendario_id"] == 10000001);

            // The next start: the sound switch stayed off; log out goes back to the login screen and forgets the session.
            s = Run(data, "tap nav", "tap Settings", "tap Log out");
            Assert.Contains("\"    Sound\" | #settingCheckBox CheckBox \"\" [ ]", s[2]);
            Assert.Contains("\"    Vibrations\" | #settingCheckBox CheckBox \"\" [x]", s[2]);
            Assert.StartsWith("[activity] LoginActivity", s[3]);
            Assert.Null(StoredJwtPayload(data));
            // Logging out removed the token from the server store.
            lock (TestEnvironment.Store.Lock)
                Assert.DoesNotContain(TestEnvironment.Store["device_tokens"], t => (string)t["token"] == token);
            Assert.StartsWith("[activity] LoginActivity", Run(data, "screen")[1]);
        }

        [Fact]
        public void ForgotPasswordHelpAndRegisterOpenFromTheLoginScreen()
        {
            // Each Back returns one step: screens 2 and 4 are the login screen again, 7 the
            // warning page, and 8 the login screen.
            var s = Run(TestEnvironment.NewDataDir(), "tap forgotPasswordButton", "back", "tap helpButton", "back",
                "tap registerButton", "tap I am an athlete", "back", "back");
            Assert.StartsWith("[activity] HorseWebviewActivity\n  [toolbar] \"Forgot your password?\"", s[1]);
            Assert.Contains("/data/User/LostPassword.aspx", s[1]);
            Assert.Contains("Lost password", s[1]);
            Assert.StartsWith("[activity] LoginActivity", s[2]);
            Assert.StartsWith("[activity] HelpWebviewActivity\n  [toolbar] \"Need help?\"", s[3]);
            Assert.Contains("Log in with your RENDARIO ID and your password.", s[3]);
            Assert.StartsWith("[activity] LoginActivity", s[4]);
            Assert.StartsWith("[activity] NewAccountContainerFragmentActivity\n  [toolbar] \"New account\"", s[5]);
            Assert.Contains("[page] IntermediateWarningPage", s[5]);
            Assert.Contains("[page] AccountCreationPage", s[6]);
            // One Back leaves one page.
            Assert.Contains("[page] IntermediateWarningPage", s[7]);
            Assert.StartsWith("[activity] LoginActivity", s[8]);
        }
    }
}
