using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PribeNia.Essentials.Bridge;
using PribeNia.Essentials.Photo;
using Plugin.Connectivity;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace HorseApp.Tests
{
    // 001's library calls that the app does not make: Bridge's fetch with its cache, and the crop page.
    public class PribeNiaTests
    {
        [Serializable, FetchAll(Route = "/shows"), FetchOne(Route = "/shows/{0}", PayloadIsResource = true)]
        public class Show : IdentifiableResource
        {
            [JsonProperty("show_uid")] public override string Id { get; set; }
            [JsonProperty("show_code")] public string Code { get; set; }
        }

        [Fact]
        public async Task BridgeFetchesFromTheServerAndANewBridgeReadsItsCacheOffline()
        {
            var token = await Token();
            var cache = TestEnvironment.NewDataDir();

            var online = await new Bridge(TestEnvironment.ServerUrl, cache, "shows", token).FetchAll<Show>();
            Assert.True(online.Success);
            Assert.False(online.FromCache);
            Assert.Contains("CSI3-FRA-01", online.Resources.Select(s => s.Code));
            Assert.True(File.Exists(Path.Combine(cache, "Bridge_Cache_shows.bin")));

            CrossConnectivity.Current.IsConnected = false;
            try
            {
                var bridge = new Bridge(TestEnvironment.ServerUrl, cache, "shows", token);
                var all = await bridge.FetchAll<Show>();
                Assert.True(all.FromCache);
                Assert.Equal(online.Resources.Select(s => s.Code), all.Resources.Select(s => s.Code));
                var one = await bridge.FetchOne<Show>("3001");
                Assert.True(one.FromCache);
                Assert.Equal("CSI3-FRA-01", one.Resource.Code);
            }
            finally { CrossConnectivity.Current.IsConnected = true; }

            // Online, but with the server out of reach: a failed answer.
            int port;
            using (var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0)) { closed.Start(); port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port; }
            Assert.False((await new Bridge($"http://127.0.0.1:{port}", TestEnvironment.NewDataDir(), "shows", token).Get("/shows")).Success);
        }

        /// <summary>A show's position, under the show's "venue_geoloc" key (none for Paddock Hall).</summary>
        [Serializable, FetchAll(Route = "/shows"), FetchOne(Route = "/shows/{0}", ObjectKey = "venue_geoloc")]
        public class Venue : IdentifiableResource
        {
            [JsonProperty("show_uid")] public override string Id { get; set; }
            [JsonProperty("latitude")] public string Latitude { get; set; }
        }

        /// <summary>A list read from a key that Paddock Hall's show does not hold.</summary>
        [Serializable, FetchAll(Route = "/shows/3005", ListKey = "results.shows")]
        public class Listed : IdentifiableResource { }

        /// <summary>The phone's push token: sent, then changed; the server has no call to fetch one.</summary>
        [Serializable, FetchOne(Unsupported = true), Create(Route = "/mobile/token"), Update(Route = "/mobile/token", Method = "POST")]
        public class DeviceToken : IdentifiableResource
        {
            [JsonProperty("code")] public override string Id { get; set; }
            [JsonProperty("token")] public string Token { get; set; }
        }

        /// <summary>A change the server refuses every time.</summary>
        [Serializable, Update(Route = "/mobile/token/0", Method = "POST")]
        public class RefusedToken : DeviceToken { }

        /// <summary>Counts the requests and the uploads it was asked about; a route lookup fails once; uploads are refused.</summary>
        class Watcher : IBridgeDelegate
        {
            public int Requests, UploadsAsked;
            bool routeFailed;
            public Task IsAboutToUseBearerTokenAsync(string token) { Interlocked.Increment(ref Requests); return Task.CompletedTask; }
            public Task<string> RouteForFetchAll(Type resourceType, string suggestedRoute)
            {
                if (routeFailed) return Task.FromResult<string>(null);
                routeFailed = true;
                return Task.FromException<string>(new IOException("route lookup failed"));
            }
            public void CreationDidSucceedForResource(IdentifiableResource resource, Result requestResult) { }
            public void CreationDidFailForResource(IdentifiableResource resource, Result requestResult) { }
            public void FileUploadDidSucceed(FileUploadRequest fileUploadRequest) { }
            public void FileUploadDidFail(FileUploadRequest fileUploadRequest) { }
            public Task<bool?> FileUploadRequestAboutToStart(FileUploadRequest fileUploadRequest) { UploadsAsked++; return Task.FromResult<bool?>(false); }
            public Task<bool?> FileUploadRequestDidSucceed(FileUploadRequest fileUploadRequest, Result result) => Task.FromResult<bool?>(null);
        }

        static async Task<string> Token()
        {
            using var http = new HttpClient();
            var login = await http.PostAsync(TestEnvironment.ServerUrl + "/login", new StringContent("{\"rendarioId\": 10000002, \"password\": \"vet12345\"}", Encoding.UTF8, "application/json"));
            return login.Headers.GetValues("Authorization").Single().Replace("Bearer ", "");
        }

        // Fetching: a record under its single key; a list key the answer lacks is an empty list; a filter on a property
        // that some records leave empty; a fetch that failed is tried again on the next call.
        [Fact]
        public async Task BridgeReadsKeyedAnswersFiltersEmptyPropertiesAndRetriesAFailedFetch()
        {
            var token = await Token();
            var one = await new Bridge(TestEnvironment.ServerUrl, TestEnvironment.NewDataDir(), "venue", token).FetchOne<Venue>("3002");
            Assert.Equal("50.7943", one.Resource.Latitude);

            var listed = await new Bridge(TestEnvironment.ServerUrl, TestEnvironment.NewDataDir(), "listed", token).FetchAll<Listed>();
            Assert.True(listed.Success);
            Assert.Empty(listed.Resources);

            var located = await new Bridge(TestEnvironment.ServerUrl, TestEnvironment.NewDataDir(), "venues", token).FetchAllBy<Venue>(("Latitude", "50.7943"));
            Assert.True(located.Success);
            Assert.Empty(located.Resources);

            var bridge = new Bridge(TestEnvironment.ServerUrl, TestEnvironment.NewDataDir(), "retry", token) { Delegate = new Watcher() };
            await Assert.ThrowsAsync<IOException>(() => bridge.FetchAll<Show>());
            Assert.Contains("CSN2-BEL-01", (await bridge.FetchAll<Show>()).Resources.Select(s => s.Code));
        }

        // Sending: an update of a type with no fetch-one call completes; a change made while its create is being sent
        // is not lost; a refused change and a refused upload are not sent again until the next sync.
        [Fact]
        public async Task BridgeSendsEachChangeOnceAndKeepsWhatFailedForTheNextSync()
        {
            var watcher = new Watcher();
            var bridge = new Bridge(TestEnvironment.ServerUrl, TestEnvironment.NewDataDir(), "tokens", await Token()) { Delegate = watcher };
            Assert.True((await bridge.Update(new DeviceToken { Id = "910001", Token = "phone-1" }).WaitAsync(TimeSpan.FromSeconds(20))).Success);

            var created = bridge.Create(new DeviceToken { Id = "910002", Token = "phone-2" });
            var changed = bridge.Update(new DeviceToken { Id = "910002", Token = "phone-2b" });
            await Task.WhenAll(created, changed).WaitAsync(TimeSpan.FromSeconds(20));
            lock (TestEnvironment.Store.Lock) Assert.Contains(TestEnvironment.Store["device_tokens"], t => (string)t["token"] == "phone-2b");

            Assert.False((await bridge.Update(new RefusedToken { Id = "910003", Token = "phone-3" })).Success);
            var requests = watcher.Requests;
            await Task.Delay(1000);
            Assert.Equal(requests, watcher.Requests);

            var scan = Path.Combine(TestEnvironment.NewDataDir(), "scan.jpg");
            Directory.CreateDirectory(Path.GetDirectoryName(scan));
            File.WriteAllBytes(scan, new byte[] { 1, 2, 3 });
            Assert.False((await bridge.UploadFile("/horse/2005/pcr_test/documents", scan, "file", "image/jpeg")).Success);
            Assert.Equal(1, watcher.UploadsAsked);
            Assert.Single(bridge.GetPendingFileUploadRequests());
        }

        /// <summary>The program started again on the same folder, its queues read back and not yet sent.</summary>
        class Restarted : Bridge
        {
            public Restarted(string folder) : base(TestEnvironment.ServerUrl, folder, "queue", syncPendingRequestsImmediatly: false) { }
            public List<CreateOrUpdateRequest> Queued => PendingCreateRequests;
        }

        [Fact]
        public async Task ACreateQueuedOfflineIsSavedWithItsTypeForTheNextStart()
        {
            var folder = TestEnvironment.NewDataDir();
            CrossConnectivity.Current.IsConnected = false;
            try
            {
                var queued = await new Bridge(TestEnvironment.ServerUrl, folder, "queue").Create(new Show { Id = "q1", Code = "QUEUED-01" });
                Assert.True(queued.DeviceOffline);
                var request = Assert.Single(new Restarted(folder).Queued);
                Assert.Equal(typeof(Show), request.ResourceType);
                Assert.Equal("QUEUED-01", ((Show)request.Resource).Code);
            }
            finally { CrossConnectivity.Current.IsConnected = true; }
        }

        [Fact]
        public void ARecordCachedAloneLeavesItsTypeInvalidatedUntilAllAreFetched()
        {
            var cache = new Cache();
            cache.SetAllResourcesOfType(new List<Show> { new Show { Id = "1" }, new Show { Id = "2" } });
            cache.InvalidateCacheForAllResourcesOfType(typeof(Show));
            cache.AddSingleResource(new Show { Id = "1", Code = "NEW" });
            Assert.True(cache.CacheInvalidatedForResources<Show>());
            cache.SetAllResourcesOfType(new List<Show> { new Show { Id = "1" } });
            Assert.False(cache.CacheInvalidatedForResources<Show>());
        }

        [Fact]
        public async Task CropPageTurnsTheImageAndCropsTheCentredSquare()
        {
            _ = TestEnvironment.App;
            // 480x320, red on the left half, blue on the right.
            byte[] image;
            using (var bitmap = new SKBitmap(480, 320))
            {
                using (var canvas = new SKCanvas(bitmap))
                {
                    canvas.Clear(SKColors.Blue);
                    canvas.DrawRect(0, 0, 240, 320, new SKPaint { Color = SKColors.Red });
                }
                image = bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
            }
            var cropped = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                var navigation = new NavigationPage(new ContentPage()).Navigation;
                await Photo.EditAsync(navigation, null, image, PhotoCropperCanvasView.CropStyle.Square, true, 200, 1f, b => cropped.TrySetResult(b));
                var page = (PhotoCroppingPage)navigation.NavigationStack.Last();
                Assert.Equal("Edit photo", page.Title);
                page.FindByName<Slider>("MySlider").Value = 90;
                // Turned, the picture is shown at its own size, the square framed over what it will crop: red above, blue below.
                var cropper = page.FindByName<Grid>("CanvasViewHost").Children.OfType<PhotoCropperCanvasView>().Single();
                var info = new SKImageInfo(320, 480);
                using (var surface = SKSurface.Create(info))
                {
                    typeof(PhotoCropperCanvasView).GetMethod("OnPaintSurface", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(cropper, new object[] { new SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs(surface, info) });
                    using var shown = SKBitmap.FromImage(surface.Snapshot());
                    Assert.True(shown.GetPixel(250, 150).Red > 200 && shown.GetPixel(250, 150).Blue < 60);
                    Assert.True(shown.GetPixel(250, 330).Blue > 200 && shown.GetPixel(250, 330).Red < 60);
                }
                ((IButtonController)page.FindByName<Button>("CropButton")).SendClicked();
                // Taken off the page, the view takes its touch effect with it.
                var host = page.FindByName<Grid>("CanvasViewHost");
                host.Children.Remove(cropper);
                Assert.Empty(host.Effects);
            });

            // Turned a quarter clockwise the red half is on top (320x480); the 200 px square centred on it takes
            // columns 60-260 and rows 140-340: picture to its last column, red above its row 100, blue below.
            using var result = SKBitmap.Decode(await cropped.Task.WaitAsync(TimeSpan.FromSeconds(20)));
            Assert.Equal((200, 200), (result.Width, result.Height));
            foreach (var x in new[] { 0, 199 })
            {
                Assert.True(result.GetPixel(x, 95).Red > 200 && result.GetPixel(x, 95).Blue < 60);
                Assert.True(result.GetPixel(x, 105).Blue > 200 && result.GetPixel(x, 105).Red < 60);
            }
        }
    }
}
