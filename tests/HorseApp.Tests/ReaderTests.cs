using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using DalviZo;
using DorlaDex.Interfaces;
using HorseApp.Host;
using ObdeTix.Helpers;
using VallaVel;
using Xamarin.Essentials;
using Xunit;

namespace HorseApp.Tests
{
    // BluetoothHelper's state and the paired readers are process-wide: these tests run alone.
    [CollectionDefinition(nameof(ReaderTests), DisableParallelization = true)]
    public class ReaderCollection { }

    [Collection(nameof(ReaderTests))]
    public class ReaderTests : IDisposable
    {
        const string Chip = "250259800216710", OtherChip = "528210002233445", NoHorseChip = "999000000000001";
        const string Green = "tint=#FF5CB85C", Yellow = "tint=#FFFFD800";

        // The readers a test paired go away with it, and the location is back on.
        public void Dispose()
        {
            JavaLibraries.Readers.Clear();
            lock (Permissions.Refused) Permissions.Refused.Clear();
        }

        /// <summary>A rider logged in at home, located, with only these readers paired (NAME,ADDRESS,SDK[,ble]) and none connected.
        /// The server's reader_list in the order the readers page shows it: BLE Wand, OmniMax Reader, Serial Stick, V8M Mini, Valbelio Scan.</summary>
        static AppDriver Home(params string[] readers)
        {
            JavaLibraries.Readers.Clear();
            BluetoothHelper.BluetoothConnected = false;
            foreach (var r in readers.Select(r => r.Split(',')))
                AppDriver.AddReader(r[0], r[1], r[2], r.Length > 3 && r[3] == "ble", r.Length > 4 ? r[4] : null);
            var app = TestEnvironment.LogIn("10000001", "athlete1");
            app.Run("location 46.2 6.14");
            return app;
        }

        /// <summary>The reader at this place among the Connect buttons connected from the indicator's page, then back home.</summary>
        static void ConnectAndGoHome(AppDriver app, int connect)
        {
            app.Run("tap bluetoothConnectedIndicator");
            Assert.Contains("Button \"Connected\"", app.Run("tap Connect #" + connect));
            app.Run("back");
        }

        static JsonObject LastScanPosted()
        {
            lock (TestEnvironment.Store.Lock) return (JsonObject)TestEnvironment.Store["scans"].Last().DeepClone();
        }

        // On the main thread, as ScanHorseActivity runs it.
        static Task<T> OnMain<T>(Func<Task<T>> work) => MainThread.InvokeOnMainThreadAsync(work).WaitAsync(TimeSpan.FromSeconds(30));

        /// <summary>The app started, with the reader list it downloads (as MainActivity does once logged in) and no reader connected.</summary>
        static async Task<FragmentActivity> StartApp()
        {
            TestEnvironment.StartApp();
            BluetoothHelper.BluetoothConnected = false;
            BluetoothHelper.ChipIdReceivedByDevice = null;
            var downloaded = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            ObdeTix_Application.Instance.ConfigService.DownloadHorseAppConfigFile(() => downloaded.TrySetResult(true), () => downloaded.TrySetResult(false));
            Assert.True(await downloaded.Task.WaitAsync(TimeSpan.FromSeconds(20)));
            await Config.LoadHorseAppConfigFile();
            return (FragmentActivity)Android.App.Activity.Top;
        }

        // For each SDK of the app's reader_list: the app's SDK helper connects through BluetoothHelper, then a scan
        // waits for the reader and the chip the user reads becomes BluetoothHelper's scan.
        [Theory]
        [InlineData("V8MSDK", "V8M Mini 7", true, null)]
        [InlineData("VALBELIOSDK", "Valbelio AFX 110", false, "VALBELIO_SCAN")]
        [InlineData("OMNIMAXSDK", "OmniMax R2", false, null)]
        public async Task ReaderConnectsAndItsChipReachesTheScan(string sdk, string name, bool ble, string protocol)
        {
            var activity = await StartApp();
            AppDriver.AddReader(name, "00:11:22:33:44:" + sdk.Length.ToString("X2"), sdk, ble, protocol);
            var device = Config.BtDevices.Single(d => d.SDK == sdk);

            var connected = await OnMain(() => BluetoothHelper.ConnectToDevice(activity, device));
            Assert.True(connected.Success, connected.Message);
            Assert.True(BluetoothHelper.BluetoothConnected);
            Assert.Equal(device.Name, BluetoothHelper.LastUsedDevice.Name);

            Geolocation.DeviceLocation = new Location(46.2, 6.14);
            var scanning = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            var scan = OnMain(() => BluetoothHelper.ConnectAndScan(activity, () => { }, () => { }, text => scanning.TrySetResult(text)));
            await scanning.Task.WaitAsync(TimeSpan.FromSeconds(30));
            await OnMain(() => Task.FromResult(0)); // the scan is pending once the main thread is past it
            Assert.True(JavaLibraries.Readers.Read(Chip));

            var result = await scan;
            Assert.Equal(ScanHorseStatus.ChipIdFound, result.Result);
            Assert.Equal(Chip, BluetoothHelper.LastScan.Microchip);
            Assert.Equal(device.Name, BluetoothHelper.LastScan.DeviceId);
            Assert.Equal(46.2, BluetoothHelper.LastScan.GpsLat);

            // The reader let go, so that the next one alone gets the reads.
            await OnMain(() => BluetoothHelper.DisconnectFromBluetoothOrBleDevice(activity, device));
            Assert.False(JavaLibraries.Readers.Read(Chip));
        }

        // A scan with no reader ever connected asks the user to configure one.
        [Fact]
        public async Task ScanWithoutAReaderAsksForReaderConfiguration()
        {
            var activity = await StartApp();
            Geolocation.DeviceLocation = new Location(46.2, 6.14);

            var result = await OnMain(() => BluetoothHelper.ConnectAndScan(activity, () => { }, () => { }, _ => { }));
            Assert.Equal(ScanHorseStatus.AskForReaderConfiguration, result.Result);
        }

        // Each connection path the config names, from the indicator's readers page: the reader connected comes first, the indicator
        // turns green and the loader goes; connecting another lets the first go; the disconnect icon turns it back to yellow.
        [Fact]
        public void ReadersPageConnectsAndDisconnectsEachPath()
        {
            var app = Home("BLE WAND,00:11:22:33:44:10,PLAIN,ble", "OMNIMAX R1,00:11:22:33:44:11,OMNIMAXSDK", "SERIAL STICK,00:11:22:33:44:12,PLAIN",
                "V8M MINI,00:11:22:33:44:13,V8MSDK,ble", "VALBELIO S1,00:11:22:33:44:14,VALBELIOSDK,,VALBELIO_SCAN");
            var page = app.Run("tap bluetoothConnectedIndicator");
            Assert.Contains("[page] ManageExternalReadersPage", page);
            Assert.Contains(Yellow, page);
            Assert.Matches("(?s)BLE Wand.*OmniMax Reader.*Serial Stick.*V8M Mini.*Valbelio Scan", page);

            foreach (var (tap, name) in new[] { (1, "BLE Wand"), (1, "OmniMax Reader"), (2, "Serial Stick"), (3, "V8M Mini"), (4, "Valbelio Scan") })
            {
                page = app.Run("tap Connect #" + tap);
                Assert.Contains($"Button \"Need help?\"\n    Label \"{name}\"\n    Image <ico_disconnect>\n    Button \"Connected\"", page);
                Assert.Single(page.Split('\n'), line => line.Contains("\"Connected\""));
                Assert.Contains(Green, page);
                Assert.DoesNotContain("[loading]", page);
                Assert.Equal(name, BluetoothHelper.LastUsedDevice.Name);
            }

            page = app.Run("tap ico_disconnect");
            Assert.Contains(Yellow, page);
            Assert.DoesNotContain("Button \"Connected\"", page);
            Assert.False(BluetoothHelper.BluetoothConnected);

            // A socket reader paired after a device with no name connects; let go, its socket is closed and takes no read.
            JavaLibraries.Readers.Clear();
            AppDriver.AddReader(null, "00:11:22:33:44:16", "PLAIN");
            AppDriver.AddReader("SERIAL STICK", "00:11:22:33:44:12", "PLAIN");
            Assert.Contains("Button \"Connected\"", app.Run("tap Connect #3"));
            app.Run("tap ico_disconnect");
            Assert.False(JavaLibraries.Readers.Read(Chip));
        }

        // Connecting needs the location; a connection that does not come (a device named as the OmniMax reader that does not speak
        // its SDK) is cancelled from the loader and tells so.
        [Fact]
        public void ConnectingNeedsTheLocationAndCanBeCancelled()
        {
            var app = Home("OMNIMAX CLONE,00:11:22:33:44:15,PLAIN");
            app.Run("tap bluetoothConnectedIndicator");
            app.Run("location off");
            var refused = app.Run("tap Connect #2");
            Assert.Contains("[dialog] Please enable location access for this app. [OK] [Settings]", refused);
            Assert.Contains("[device] permission denied: LocationWhenInUse", refused);
            app.Run("tap OK");

            app.Run("location 46.2 6.14");
            app.SettleLimit = TimeSpan.FromSeconds(1);
            Assert.Contains("[loading] Cancel", app.Run("tap Connect #2"));
            var cancelled = app.Run("tap Cancel");
            Assert.Contains("[dialog] The reader could not be connected. [OK]", cancelled);
            Assert.DoesNotContain("[loading]", cancelled);
            Assert.Contains(Yellow, cancelled);
            Assert.False(BluetoothHelper.BluetoothConnected);
        }

        // Scanning from home with a reader that is not an SDK's (its socket, its BLE notifications): no reader set opens the
        // readers page; the chip read (from the socket, out of the reader's own text by the config's regex) is posted with the
        // location and opens the horse, with the sound and vibration as set; a chip no horse has says so.
        [Theory]
        [InlineData("SERIAL STICK,00:11:22:33:44:16,PLAIN", 3, "Serial Stick", "Hold the stick reader near the neck", "SN {0} V2")]
        [InlineData("BLE WAND,00:11:22:33:44:17,PLAIN,ble", 1, "BLE Wand", "Press the button of the BLE wand", "{0}")]
        public void ScanFromHomeOpensTheHorseOfTheChip(string reader, int connect, string name, string prompt, string sent)
        {
            var app = Home(reader);
            Assert.Contains("[page] ManageExternalReadersPage", app.Run("tap Scan a microchip"));
            app.Run("tap Connect #" + connect);
            app.Run("back");

            Assert.Contains($"#scanStatusText TextView \"{prompt}\"", app.Run("tap Scan a microchip"));
            var profile = app.Run("reader " + string.Format(sent, Chip));
            Assert.Contains("[page] HorseProfilePage", profile);
            Assert.Contains("[toolbar] \"Quintus du Bois\"", profile);
            Assert.Contains("[sound] raw/beep_good_measure", profile);
            Assert.Contains("[device] vibrate", profile);
            var scan = LastScanPosted();
            Assert.Equal(Chip, (string)scan["microchip"]);
            Assert.Equal(name, (string)scan["device_id"]);
            Assert.Equal(46.2, (double)scan["gps_lat"]);

            app.Run("back");
            Preferences.Set("IsSoundActiveKey", false);
            app.Run("tap Scan a microchip");
            var unknown = app.Run("reader " + string.Format(sent, NoHorseChip));
            Assert.Contains("[snackbar] No horse matches this microchip.", unknown);
            Assert.Contains("#scanMicrochipButton", unknown);
            Assert.DoesNotContain("[sound]", unknown);
            Assert.Contains("[device] vibrate", unknown);
        }

        // A chip the reader sends on its own opens its horse while home is on top (also once a scan was cancelled there) or a
        // scanning tab; on another page it is left alone.
        [Fact]
        public void ChipReadAtHomeOrOnAScanningTabOpensItsHorse()
        {
            var app = Home("VALBELIO S1,00:11:22:33:44:18,VALBELIOSDK,,VALBELIO_SCAN");
            ConnectAndGoHome(app, 5);
            Assert.Contains("[activity] ScanHorseActivity", app.Run("tap Scan a microchip"));
            Assert.Contains("#scanMicrochipButton", app.Run("tap Cancel"));

            Assert.Contains("[toolbar] \"Quintus du Bois\"", app.Run("reader " + Chip));
            app.Run("back");
            app.Run("tap tab_recenthorse_selector");
            Assert.Contains("[toolbar] \"Bella Luna\"", app.Run("reader " + OtherChip));
            app.Run("back");

            app.Run("tap bluetoothConnectedIndicator");
            var ignored = app.Run("reader " + NoHorseChip);
            Assert.Contains("[page] ManageExternalReadersPage", ignored);
            Assert.DoesNotContain("[snackbar]", ignored);
        }

        // The reader logs page, three taps on the drawer's footer away, lists what the connection and the scan wrote, newest first.
        [Fact]
        public void ReaderLogsPageListsWhatTheScansWrote()
        {
            var app = Home("V8M MINI,00:11:22:33:44:19,V8MSDK,ble");
            ConnectAndGoHome(app, 4);
            app.Run("tap Scan a microchip");
            app.Run("reader " + Chip);
            app.Run("back");
            app.Run("tap nav");
            string logs = null;
            for (int i = 0; i < 3; i++) logs = app.Run("tap RENDARIO HorseApp 1.0");
            Assert.Contains("[page] BTDeviceLogsPage", logs);
            Assert.Matches($"(?s)Label \"V8M Mini\" \\| Label \"Chip id found : {Chip}\".*Label \"V8MSDK Scan\" \\| Label \"{Chip}\".*Label \"V8MSDK\" \\| Label \"Connected\"", logs);
            // Opened, the page takes three taps again.
            app.Run("back");
            app.Run("tap nav");
            Assert.DoesNotContain("BTDeviceLogsPage", app.Run("tap RENDARIO HorseApp 1.0"));
        }
    }
}
