using System;
using System.Diagnostics;
using System.IO;
using HorseApp.Host;
using HorseApp.Server;
using Microsoft.AspNetCore.Builder;

namespace HorseApp.Tests
{
    // One server stand-in for the whole run on a free loopback port; the app started by the host driver, pointed at
    // it by its settings, each time in a clean data folder.
    public static class TestEnvironment
    {
        static readonly Lazy<WebApplication> server = new Lazy<WebApplication>(() => HorseAppServer.Start());

        public static WebApplication Server => server.Value;

        public static string ServerUrl => HorseAppServer.BaseUrl(Server);

        public static Store Store => HorseAppServer.StoreOf(Server);

        /// <summary>A picture on the phone, for the camera or the gallery to give: a 320×240 PNG in a file of its own.</summary>
        public static string PictureFile()
        {
            var file = NewDataDir() + ".png";
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using var bitmap = new SkiaSharp.SKBitmap(320, 240);
            bitmap.Erase(SkiaSharp.SKColors.Beige);
            using var png = bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100);
            File.WriteAllBytes(file, png.ToArray());
            return file;
        }

        public static string NewDataDir() => Path.Combine(Path.GetTempPath(), "horseapp-tests", Guid.NewGuid().ToString("N"));

        static readonly Lazy<AppDriver> app = new Lazy<AppDriver>(() => StartApp());

        /// <summary>An app started once for the tests that only need it running (its Application and preferences).</summary>
        public static AppDriver App => app.Value;

        /// <summary>Android starts the app (ObdeTix_Application, then MainActivity) in this process.</summary>
        public static AppDriver StartApp(string dataDir = null)
        {
            var driver = new AppDriver(dataDir ?? NewDataDir(), ServerUrl);
            driver.Start();
            return driver;
        }

        /// <summary>The app started afresh in this process and logged in from its login screen as a seeded user, acting as the role
        /// whose button ActAsActivity shows (actAsVetButton, actAsOCButton, actAsDefaultButton, …), with the e-mailed code when 2FA asks.</summary>
        public static AppDriver LogIn(string rendarioId, string password, string roleButton = null)
        {
            // In this process the app's user may be logged in by an earlier test: start from the login screen.
            _ = App;
            DalviZo.User.Instance.Logout();
            var app = StartApp();
            app.Run($"type rendarioIdTextInput {rendarioId}");
            app.Run($"type passwordTextInput {password}");
            var screen = app.Run("tap loginButton");
            if (roleButton != null) screen = app.Run("tap " + roleButton);
            if (screen.Contains("#twoFactorCodeInput"))
            {
                string code = null;
                for (var end = DateTime.UtcNow.AddSeconds(30); code == null && DateTime.UtcNow < end; System.Threading.Thread.Sleep(100))
                    lock (Store.Lock) code = (string)Store.Root["two_fa_codes"]?[rendarioId];
                app.Run($"type twoFactorCodeInput {code}");
                screen = app.Run("tap twoFactorVerifyButton");
            }
            if (!screen.StartsWith("[activity] HorseDetailsAndDocumentListActivity")) throw new InvalidOperationException("not logged in:\n" + screen);
            return app;
        }

        /// <summary>The host as its own process, as the README starts it: a new start of the app on the data folder, running the commands.</summary>
        public static string RunHost(string dataDir, params string[] commands)
        {
            var script = Path.Combine(Path.GetTempPath(), "horseapp-tests", Guid.NewGuid().ToString("N") + ".txt");
            Directory.CreateDirectory(Path.GetDirectoryName(script));
            File.WriteAllLines(script, commands);
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--server", ServerUrl, "--data", dataDir, "--script", script })
                start.ArgumentList.Add(a);
            using var host = Process.Start(start);
            host.ErrorDataReceived += (s, e) => { };
            host.BeginErrorReadLine();
            var screen = host.StandardOutput.ReadToEnd();
            if (!host.WaitForExit(120000)) host.Kill(true);
            return screen;
        }
    }
}
