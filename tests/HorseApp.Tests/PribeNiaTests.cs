using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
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
        /// <summary>
        /// The attributes give Bridge the routes for all shows and for one show. The JSON names map
        /// the server's fields onto the resource.
        /// </summary>
        [Serializable, FetchAll(Route = "/shows"), FetchOne(Route = "/shows/{0}", PayloadIsResource = true)]
        public class Show : IdentifiableResource
        {
            [JsonProperty("show_uid")] public override string Id { get; set; }
            [JsonProperty("show_code")] public string Code { get; set; }
        }

        [Fact]
        public async Task BridgeFetchesFromTheServerAndANewBridgeReadsItsCacheOffline()
        {
            using var http = new HttpClient();
            // Logs in over plain HTTP. Bridge is given the token without its "Bearer " prefix.
            var login = await http.PostAsync(TestEnvironment.ServerUrl + "/login", new StringContent("{\"rendarioId\": 10000002, \"password\": \"vet12345\"}", Encoding.UTF8, "application/json"));
            var token = login.Headers.GetValues("Authorization").Single().Replace("Bearer ", "");
            // A fresh folder, so no cache left by another test is read.
            var cache = TestEnvironment.NewDataDir();

            var online = await new Bridge(TestEnvironment.ServerUrl, cache, "shows", token).FetchAll<Show>();
            Assert.True(online.Success);
            Assert.False(online.FromCache);
            Assert.Contains("CSI3-FRA-01", online.Resources.Select(s => s.Code));
            // The cache file is named after the Bridge's name, here "shows".
            Assert.True(File.Exists(Path.Combine(cache, "Bridge_Cache_shows.bin")));

            // The connectivity flag is process-wide. It is switched back on in finally so other
            // tests are not left offline.
            CrossConnectivity.Current.IsConnected = false;
            try
            {
                // A new Bridge has nothing in memory, so these results come from the file written
                // above.
                var bridge = new Bridge(TestEnvironment.ServerUrl, cache, "shows", token);
                var all = await bridge.FetchAll<Show>();
                Assert.True(all.FromCache);
                Assert.Equal(online.Resources.Select(s => s.Code), all.Resources.Select(s => s.Code));
                // FetchOne is answered from the cache filled by FetchAll. "3001" is a show_uid.
                var one = await bridge.FetchOne<Show>("3001");
                Assert.True(one.FromCache);
                Assert.Equal("CSI3-FRA-01", one.Resource.Code);
            }
            finally { CrossConnectivity.Current.IsConnected = true; }

            // Online, but with the server out of reach: a failed answer.
            int port;
            // Port 0 gets a free port. The listener is disposed straight away, so nothing answers
            // on it.
            using (var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0)) { closed.Start(); port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port; }
            Assert.False((await new Bridge($"http://127.0.0.1:{port}", TestEnvironment.NewDataDir(), "shows", token).Get("/shows")).Success);
        }

        /// <summary>The program started again on the same folder, its queues read back and not yet sent.</summary>
        class Restarted : Bridge
        {
            /// <summary>
            /// Pending requests are not sent when the queue is read back. The assertions below see
            /// the queue exactly as it was saved.
            /// </summary>
            public Restarted(string folder) : base(TestEnvironment.ServerUrl, folder, "queue", syncPendingRequestsImmediatly: false) { }
            /// <summary>
            /// Exposes the queue read back from the folder.
            /// </summary>
            public List<CreateOrUpdateRequest> Queued => PendingCreateRequests;
        }

        [Fact]
        public async Task ACreateQueuedOfflineIsSavedWithItsTypeForTheNextStart()
        {
            var folder = TestEnvironment.NewDataDir();
            // Offline, so Create is queued instead of sent.
            CrossConnectivity.Current.IsConnected = false;
            try
            {
                // Both Bridges use the name "queue" in the same folder, so the second reads what
                // the first saved.
                var queued = await new Bridge(TestEnvironment.ServerUrl, folder, "queue").Create(new Show { Id = "q1", Code = "QUEUED-01" });
                Assert.True(queued.DeviceOffline);
                var request = Assert.Single(new Restarted(folder).Queued);
                // The saved request keeps its type, so the resource comes back as a Show.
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
            // Adding a single record after invalidation does not clear the invalidation.
            cache.AddSingleResource(new Show { Id = "1", Code = "NEW" });
            Assert.True(cache.CacheInvalidatedForResources<Show>());
            // Only a full set clears it, even one with fewer records than before.
            cache.SetAllResourcesOfType(new List<Show> { new Show { Id = "1" } });
            Assert.False(cache.CacheInvalidatedForResources<Show>());
        }

        [Fact]
        public async Task CropPageTurnsTheImageAndCropsTheCentredSquare()
        {
            // The app has to exist before Forms pages and the main thread are used.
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
            // Continuations run asynchronously, so the awaiting code does not run inside the crop
            // callback on the main thread.
            var cropped = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                var navigation = new NavigationPage(new ContentPage()).Navigation;
                // 200 is the side of the square in the result.
                await Photo.EditAsync(navigation, null, image, PhotoCropperCanvasView.CropStyle.Square, true, 200, 1f, b => cropped.TrySetResult(b));
                var page = (PhotoCroppingPage)navigation.NavigationStack.Last();
                Assert.Equal("Edit photo", page.Title);
                // Turns the picture a quarter.
                page.FindByName<Slider>("MySlider").Value = 90;
                // Turned, the picture is shown at its own size, the square framed over what it will crop: red above, blue below.
                var cropper = page.FindByName<Grid>("CanvasViewHost").Children.OfType<PhotoCropperCanvasView>().Single();
                // The cropper is not on screen and its paint handler is non-public. It is painted
                // by reflection onto a surface of the turned picture's size.
                var info = new SKImageInfo(320, 480);
                using (var surface = SKSurface.Create(info))
                {
                    typeof(PhotoCropperCanvasView).GetMethod("OnPaintSurface", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(cropper, new object[] { new SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs(surface, info) });
                    using var shown = SKBitmap.FromImage(surface.Snapshot());
                    // Above the middle row (240) it is red, below it blue.
                    Assert.True(shown.GetPixel(250, 150).Red > 200 && shown.GetPixel(250, 150).Blue < 60);
                    Assert.True(shown.GetPixel(250, 330).Blue > 200 && shown.GetPixel(250, 330).Red < 60);
                }
                ((IButtonController)page.FindByName<Button>("CropButton")).SendClicked();
            });

            // Turned a quarter clockwise the red half is on top (320x480); the 200 px square centred on it takes
            // columns 60-260 and rows 140-340: picture to its last column, red above its row 100, blue below.
            using var result = SKBitmap.Decode(await cropped.Task.WaitAsync(TimeSpan.FromSeconds(20)));
            Assert.Equal((200, 200), (result.Width, result.Height));
            // Checks the first and last columns, five rows either side of the colour boundary at
            // row 100.
            foreach (var x in new[] { 0, 199 })
            {
                Assert.True(result.GetPixel(x, 95).Red > 200 && result.GetPixel(x, 95).Blue < 60);
                Assert.True(result.GetPixel(x, 105).Blue > 200 && result.GetPixel(x, 105).Red < 60);
            }
        }
    }
}
