using System;
using System.Linq;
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
    public class ReaderTests
    {
        const string Chip = "250259800216710";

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
    }
}
