// Runs the calls PribeNia.Essentials offers its callers, through the library's own code on the stand-ins of stubs/: Bridge against the
// server stand-in (fetch all and one with its cache, create, update, upload, a request queued offline and sent after a restart), the API login page and the social
// sign-in buttons, the camera preview and the crop page. Start the server stand-in first (README, "PribeNia.Essentials example").
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Newtonsoft.Json;
using PribeNia.Essentials.Auth;
using PribeNia.Essentials.Bridge;
using PribeNia.Essentials.CameraPreview;
using PribeNia.Essentials.Photo;
using Plugin.Connectivity;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PribeNia.Example
{
    /// <summary>A show of the HorseApp API: all of them, and one by its id.</summary>
    [Serializable, FetchAll(Route = "/shows"), FetchOne(Route = "/shows/{0}", PayloadIsResource = true)]
    public class Show : IdentifiableResource
    {
        [JsonProperty("show_uid")] public override string Id { get; set; }
        [JsonProperty("show_code")] public string Code { get; set; }
        [JsonProperty("venue_name")] public string Venue { get; set; }
    }

    /// <summary>A day of Nordic Star's temperature diary: the diary (newest day first), a new day, the same day again with its other half.</summary>
    [Serializable, FetchAll(Route = "/horse/2005/temperatures"), FetchOne(Route = "/horse/2005/temperatures"),
     Create(Route = "/horse/2005/temperature"), Update(Route = "/horse/2005/temperature", Method = "POST")]
    public class TemperatureDay : IdentifiableResource
    {
        [JsonProperty("temperature_statement_uid")] public override string Id { get; set; }
        [JsonProperty("date")] public DateTime Date { get; set; }
        [JsonProperty("temperature_am")] public HalfDay Am { get; set; }
        [JsonProperty("temperature_pm")] public HalfDay Pm { get; set; }
        public override string ToString() => $"{Date:yyyy-MM-dd} AM {Am?.Value.ToString() ?? "-"} PM {Pm?.Value.ToString() ?? "-"}";
    }

    [Serializable]
    public class HalfDay
    {
        [JsonProperty("value")] public double Value { get; set; }
    }

    public static class Program
    {
        static TextWriter output;

        static void Say(string line) { output.WriteLine(line); output.Flush(); }

        public static int Main(string[] args)
        {
            if (args.Length == 4 && args[0] == "--queue-offline") return QueueOffline(args[1], args[2], args[3]);
            string server = "http://127.0.0.1:5080", data = Path.Combine(Path.GetTempPath(), "pribenia-example"), image = null, login = "10000002", password = "vet12345";
            for (int i = 0; i + 1 < args.Length; i += 2)
                switch (args[i])
                {
                    case "--server": server = args[i + 1].TrimEnd('/'); break;
                    case "--data": data = args[i + 1]; break;
                    case "--image": image = args[i + 1]; break;
                    case "--login": login = args[i + 1]; break;
                    case "--password": password = args[i + 1]; break;
                }
            if (image == null || !File.Exists(image))
            {
                Console.Error.WriteLine("usage: PribeNia.Example --image FILE [--server URL] [--data DIR] [--login ID --password PASSWORD]");
                return 2;
            }
            Directory.CreateDirectory(data);
            System.Environment.SetEnvironmentVariable("HORSEAPP_DATA_DIR", data);
            Android.Content.Context.DataDirPath = data;
            // What the library logs goes to stderr; what came back of each call to stdout.
            output = Console.Out;
            Console.SetOut(Console.Error);

            // Android's main thread, and an activity the library's Android calls use.
            new Thread(() => Looper.MainLooper.Loop()) { IsBackground = true, Name = "main" }.Start();
            while (Looper.MainLooper.Thread == null) Thread.Sleep(1);
            var activity = new Android.App.Activity();
            using (var ready = new ManualResetEventSlim())
            {
                new Handler(Looper.MainLooper).Post(() =>
                {
                    Forms.Init(activity, null);
                    Essentials.Platform.CurrentPlatform.Init(activity, null);
                    ready.Set();
                });
                ready.Wait();
            }

            var token = OnMain(() => LoginPage(server, login, password));
            OnMain(() => SocialSignIn(server));
            OnMain(() => FetchAndSend(server, data, token));
            OnMain(() => Camera(activity, image));
            OnMain(() => Crop(image, data));
            return 0;
        }

        static T OnMain<T>(Func<Task<T>> work) => Device.InvokeOnMainThreadAsync(work).GetAwaiter().GetResult();
        static void OnMain(Func<Task> work) => Device.InvokeOnMainThreadAsync(work).GetAwaiter().GetResult();

        /// <summary>The API login page's model: a wrong password, then the right one; the token it stores is what Bridge uses.</summary>
        static async Task<string> LoginPage(string server, string login, string password)
        {
            Say("== Login page (API) ==");
            var results = new List<(bool success, NetworkAuthDataModel data)>();
            var vm = new SocialLoginPageViewModel("example", true, server, "/login", "{\"rendarioId\": \"login_to_replace\", \"password\": \"password_to_replace\"}",
                server + "/auth", onResultAction: (success, d) => results.Add((success, d)));
            // The page shown, as the app shows its Forms pages: the main page of its application.
            Xamarin.Forms.Platform.Android.PageExtensions.CreateSupportFragment(new ContentPage { Title = vm.PageTitle, BindingContext = vm }, Forms.Context);
            foreach (var attempt in new[] { password + "x", password })
            {
                vm.UserLogin = login;
                vm.UserPassword = attempt;
                vm.SubmitButtonCommand.Execute(null);
                while (results.Count == 0 || (results.Count == 1 && attempt == password)) await Task.Delay(50);
                var (success, d) = results.Last();
                Say($"{login} / {new string('*', attempt.Length)}: success {success}, HTTP {(int?)d.APIHttpResult?.HttpResponse?.StatusCode}"
                    + (success ? $", stored {await Xamarin.Essentials.SecureStorage.GetAsync("AuthType")} {d.IdOrJWT?.Substring(0, 20)}…" : ""));
            }
            return results.Last().data.IdOrJWT?.Replace("Bearer ", "");
        }

        /// <summary>The social sign-in buttons, each on the model of its provider, tapped; the sign-in stand-ins sign nobody in.</summary>
        static async Task SocialSignIn(string server)
        {
            Say("== Social sign-in ==");
            var vm = (SocialLoginPageViewModel)Application.Current.MainPage.BindingContext;
            foreach (var provider in new BaseAuthModel[] { new GoogleAuthModel(), new AppleAuthModel(), new MicrosoftAuthModel() })
            {
                var view = new SocialButtonContentView { BindingContext = provider, SocialCommand = vm.OnLoginCommand };
                int seen = Xamarin.Essentials.DeviceActions.Log.Count;
                ((IButtonController)view.Content).SendClicked();
                await Task.Delay(200);
                var said = Xamarin.Essentials.DeviceActions.Log.Skip(seen).ToList();
                Android.App.Dialog dialog;
                lock (Android.App.Dialog.Showing) dialog = Android.App.Dialog.Showing.LastOrDefault();
                if (dialog is Android.App.AlertDialog alert)
                {
                    said.Add($"alert \"{alert.Title}: {alert.Message}\"");
                    alert.Click(alert.Buttons.First().which);
                }
                Say($"{((Button)view.Content).Text}: {string.Join("; ", said)}");
            }
        }

        /// <summary>Bridge on the server stand-in: fetch all and one, its cache on disk read back by a new Bridge offline, create, update,
        /// upload, and a create queued by a run of this program that stops while offline, sent by a new Bridge once online.</summary>
        static async Task FetchAndSend(string server, string data, string token)
        {
            Say("== Bridge ==");
            var cache = Path.Combine(data, "bridge");
            if (Directory.Exists(cache)) Directory.Delete(cache, true);
            var bridge = new Bridge(server, cache, "example", token);
            var all = await bridge.FetchAll<Show>();
            Say($"fetch all shows: success {all.Success}, from cache {all.FromCache}: {string.Join(", ", all.Resources?.Select(s => s.Code) ?? new string[0])}");
            var one = await bridge.FetchOne<Show>(all.Resources?.Last().Id);
            Say($"fetch show {one.Resource?.Id}: success {one.Success}, {one.Resource?.Code} at {one.Resource?.Venue}");
            var cacheFile = Path.Combine(cache, "Bridge_Cache_example.bin");
            Say($"cache file: {(File.Exists(cacheFile) ? new FileInfo(cacheFile).Length + " bytes" : "none")}");

            CrossConnectivity.Current.IsConnected = false;
            var again = await new Bridge(server, cache, "example", token).FetchAll<Show>();
            Say($"a new Bridge, offline: success {again.Success}, from cache {again.FromCache}: {string.Join(", ", again.Resources?.Select(s => s.Code) ?? new string[0])}");
            CrossConnectivity.Current.IsConnected = true;

            var today = DateTime.Today;
            var created = await bridge.Create(new TemperatureDay { Date = today, Am = new HalfDay { Value = 37.6 } });
            Say($"create today's AM 37.6: success {created.Success}, HTTP {(int?)created.ActualResult?.HttpResponse?.StatusCode}");
            var day = (await bridge.FetchOne<TemperatureDay>("newest")).Resource;
            day.Pm = new HalfDay { Value = 38.1 };
            var updated = await bridge.Update(day);
            Say($"update with PM 38.1: success {updated.Success}; the diary: {(await bridge.FetchOne<TemperatureDay>(day.Id)).Resource}");

            var scan = Path.Combine(data, "pcr-test.jpg");
            using (var bitmap = new SKBitmap(40, 60)) using (var file = File.Create(scan)) bitmap.Encode(file, SKEncodedImageFormat.Jpeg, 80);
            var uploaded = await bridge.UploadFile("/horse/2005/pcr_test/documents", scan, "file", "image/jpeg", new List<(string, string)> { ("testDate", today.ToString("yyyy-MM-dd")) });
            Say($"upload a PCR test page: success {uploaded.Success}, HTTP {(int?)uploaded.ActualResult?.HttpResponse?.StatusCode}");

            // This program once more, offline: it queues a day and stops before the connection returns.
            var self = new ProcessStartInfo(System.Environment.ProcessPath) { RedirectStandardOutput = true };
            if (Path.GetFileNameWithoutExtension(System.Environment.ProcessPath) == "dotnet") self.ArgumentList.Add(typeof(Program).Assembly.Location);
            foreach (var a in new[] { "--queue-offline", server, cache, token }) self.ArgumentList.Add(a);
            using (var run = Process.Start(self))
            {
                Say(run.StandardOutput.ReadToEnd().TrimEnd());
                run.WaitForExit();
            }
            var restarted = new Bridge(server, cache, "example", token);
            await Task.Delay(1000);
            restarted.InvalidateCacheForAllResourcesOfType(typeof(TemperatureDay));
            var diary = await restarted.FetchAll<TemperatureDay>();
            Say($"started again online, a new Bridge on the same folder: the diary: {string.Join("; ", diary.Resources?.Select(d => d.ToString()) ?? new string[0])}");
        }

        /// <summary>A run that is offline: yesterday's AM 37.2 is queued in the cache folder, and the run ends.</summary>
        static int QueueOffline(string server, string cache, string token)
        {
            output = Console.Out;
            Console.SetOut(Console.Error);
            CrossConnectivity.Current.IsConnected = false;
            var queued = new Bridge(server, cache, "example", token).Create(new TemperatureDay { Date = DateTime.Today.AddDays(-1), Am = new HalfDay { Value = 37.2 } }).GetAwaiter().GetResult();
            var queueFile = Path.Combine(cache, "Bridge_PendingCreateRequests_example.bin");
            Say($"run again offline, create yesterday's AM 37.2: device offline {queued.DeviceOffline}, queue file {(File.Exists(queueFile) ? new FileInfo(queueFile).Length + " bytes" : "none")}; the run ends");
            return 0;
        }

        /// <summary>The camera preview on the camera stand-in: the preview starts, then a picture is taken.</summary>
        static async Task Camera(Android.App.Activity activity, string image)
        {
            Say("== Camera preview ==");
            Android.Hardware.Camera.PicturePath = image;
            var taken = new TaskCompletionSource<Stream>();
            double height = 0;
            var preview = new CameraPreview
            {
                OnPictureTaken = new Command<Stream>(s => taken.TrySetResult(s)),
                OnHeightCalculated = new Command<double>(h => height = h),
                OnError = new Command(() => taken.TrySetException(new InvalidOperationException("the camera reported an error"))),
            };
            var renderer = new CameraPreviewRenderer(activity);
            renderer.SetElement(preview);
            var native = renderer.Control;
            native.Measure(Android.Views.View.MeasureSpec.MakeMeasureSpec(1080, Android.Views.MeasureSpecMode.Exactly),
                Android.Views.View.MeasureSpec.MakeMeasureSpec(1920, Android.Views.MeasureSpecMode.Exactly));
            native.Layout(0, 0, 1080, 1920);
            Say($"previewing {native.IsPreviewing}, preview height {height:0} dp");
            preview.TakePicture.Execute(null);
            var picture = await taken.Task;
            Say($"picture taken: {picture.Length} bytes");
        }

        /// <summary>The crop page on the image: turned a quarter, a square crop 200 px wide, done.</summary>
        static async Task Crop(string image, string data)
        {
            Say("== Crop page ==");
            var cropped = new TaskCompletionSource<byte[]>();
            var navigation = new NavigationPage(new ContentPage()).Navigation;
            await Photo.EditAsync(navigation, "Crop", File.ReadAllBytes(image), PhotoCropperCanvasView.CropStyle.Square, true, 200, 1f, b => cropped.TrySetResult(b));
            var page = (PhotoCroppingPage)navigation.NavigationStack.Last();
            using (var original = SKBitmap.Decode(image)) Say($"{page.Title}: {Path.GetFileName(image)} {original.Width}x{original.Height}");
            page.FindByName<Slider>("MySlider").Value = 90;
            ((IButtonController)page.FindByName<Button>("CropButton")).SendClicked();
            var bytes = await cropped.Task;
            var file = Path.Combine(data, "cropped.jpg");
            File.WriteAllBytes(file, bytes);
            using var result = SKBitmap.Decode(bytes);
            await Task.Delay(100);
            Say($"turned 90°, cropped: {result.Width}x{result.Height} JPEG in {file}; page popped {!navigation.NavigationStack.Contains(page)}");
        }
    }
}
