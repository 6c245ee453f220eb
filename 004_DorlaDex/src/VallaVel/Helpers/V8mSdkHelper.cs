/*
 * Wraps a Bluetooth reader SDK in a lazily created singleton that turns the SDK's callbacks into
 * awaitable tasks. ConnectToDeviceAsync and ScanAsync each start a one-shot timer, create a
 * TaskCompletionSource and call the ReaderInterface. The SDK callbacks then complete those sources
 * through SetConnectionResult and SetScanResult, which stop the matching timer first. Most
 * callbacks also queue a BluetoothDeviceLog to SaveBTScan on a background task. Scan events that
 * arrive within two seconds of an accepted one are ignored.
 */
using Android.Content;
using Com.Obrorio.V8msdk;
using DalviZo;
using DalviZo.RENDARIO;
using Java.Lang;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace VallaVel.Helpers
{
    public class V8mSdkHelper : Java.Lang.Object, ReaderInterface.IReaderInterfaceCallbacks
    {
        /// <summary>
        /// Holds the single helper, created on the first read of Instance.
        /// </summary>
        private static V8mSdkHelper _instance;

        /// <summary>
        /// Registers this object as the reader's callback target, so every SDK event below arrives
        /// at this one instance.
        /// </summary>
        private V8mSdkHelper()
        {
            ReaderInterface = new ReaderInterface();
            ReaderInterface.SetCallbacks(this);
        }

        public static V8mSdkHelper Instance
        {
            get
            {
                // The first access creates the helper, and later accesses return that same object.
                return _instance = _instance ?? new V8mSdkHelper();
            }
        }

        /// <summary>
        /// Completed either by SetScanResult or by the scan timer. It is never reset to null, so
        /// after the first ScanAsync every later scan event is routed here rather than to
        /// MicrochipIDFoundAction.
        /// </summary>
        public TaskCompletionSource<TaskResult<string>> ScanTcs;
        private TaskCompletionSource<TaskResult> ConnectionTcs;
        private Action<string> MicrochipIDFoundAction;
        private Action HideConnectionLoader;
        private System.Timers.Timer ConnectionTimer;
        private System.Timers.Timer ScanTimer;
        private BluetoothDevice BluetoothDevice;
        private System.Timers.Timer HandleScanTimer;
        private readonly ReaderInterface ReaderInterface;
        /// <summary>
        /// Scan debounce flag. It goes false when a scan event is accepted and becomes true again
        /// when HandleScanTimer fires.
        /// </summary>
        private bool CanHandleScan = true;

        #region PUBLIC METHODS

        /// <summary>
        /// The returned task completes only through a callback: Connected, ConnectionError,
        /// Disconnected or BtError. The 16-second timer only hides the loader and leaves the task
        /// pending.
        /// </summary>
        public async Task<TaskResult> ConnectToDeviceAsync(BluetoothDevice bluetoothDevice, Context context, Action hideConnectionLoader, Action<string> microchipIDFoundAction)
        {
            MicrochipIDFoundAction = microchipIDFoundAction;
            StartConnectionTimer();
            BluetoothDevice = bluetoothDevice;
            HideConnectionLoader = hideConnectionLoader;
            ConnectionTcs = new TaskCompletionSource<TaskResult>();
            ReaderInterface.ConnectToReader(context, AndroidUtils.T("manage_external_readers"));
            return await ConnectionTcs.Task;
        }

        /// <summary>
        /// If the reader reports nothing within 20 seconds, the timer completes the task with
        /// Success false. Otherwise the Scan or BtError callback completes it.
        /// </summary>
        public Task<TaskResult<string>> ScanAsync(Context context)
        {
            StartScanTimer();
            ScanTcs = new TaskCompletionSource<TaskResult<string>>();
            ReaderInterface.Scan();
            return ScanTcs.Task;
        }

        public bool IsConnected => ReaderInterface.IsConnected;

        /// <summary>
        /// The SDK's Disconnected callback then reports a failed connection result, which changes a
        /// task only if a connect is still pending.
        /// </summary>
        public void Disconnect()
        {
            if (ReaderInterface.IsConnected)
            {
                ReaderInterface.DisconnectFromReader();
            }
        }

        #endregion PUBLIC METHODS
        #region PRIVATE METHODS

        private void StartConnectionTimer()
        {
            // Stopping the previous timer first keeps an earlier attempt's timer from hiding the
            // loader during this attempt.
            StopConnectionTimer();
            ConnectionTimer = new System.Timers.Timer
            {
                Interval = 16_000,
                AutoReset = false
            };
            ConnectionTimer.Elapsed += ConnectionTimer_Elapsed;
            ConnectionTimer.Start();
        }

        /// <summary>
        /// Unhooks the handler before disposing the timer. It is null-safe, so it can be called
        /// when no timer exists.
        /// </summary>
        private void StopConnectionTimer()
        {
            if (ConnectionTimer != null)
            {
                ConnectionTimer.Elapsed -= ConnectionTimer_Elapsed;
            }
            ConnectionTimer?.Stop();
            ConnectionTimer?.Dispose();
            ConnectionTimer = null;
        }

        /// <summary>
        /// Only the loader is hidden here. ConnectionTcs stays incomplete until an SDK callback
        /// sets it.
        /// </summary>
        private void ConnectionTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            HideConnectionLoader?.Invoke();
        }

        private void StartScanTimer()
        {
            StopScanTimer();
            ScanTimer = new System.Timers.Timer
            {
                Interval = 20_000,
                AutoReset = false
            };
            ScanTimer.Elapsed += ScanTimer_Elapsed;
            ScanTimer.Start();
        }

        private void StopScanTimer()
        {
            if (ScanTimer != null)
            {
                ScanTimer.Elapsed -= ScanTimer_Elapsed;
            }
            ScanTimer?.Stop();
            ScanTimer?.Dispose();
            ScanTimer = null;
        }

        private void ScanTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // TrySetResult does nothing if a scan result has already completed the task.
            ScanTcs.TrySetResult(new TaskResult<string> { Success = false });
        }

        /// <summary>
        /// Because TrySetResult is used, only the first result counts for each ConnectionTcs. A
        /// later call, such as Disconnected after Connected, still stops the timer but leaves the
        /// task unchanged.
        /// </summary>
        public void SetConnectionResult(TaskResult taskResult)
        {
            if (taskResult.Success)
            {
                // Only a successful connection records the device as the last one used.
                ObdeTix.Helpers.BluetoothHelper.LastUsedDevice = BluetoothDevice;
            }

            StopConnectionTimer();
            ConnectionTcs?.TrySetResult(taskResult);
        }

        private void SetScanResult(TaskResult<string> taskResult)
        {
            StopScanTimer();
            ScanTcs?.TrySetResult(taskResult);
        }

        #endregion PRIVATE METHODS

        #region CALLBACKS

        /// <summary>
        /// Fails both a pending scan and a pending connect. The null-conditional calls mean that
        /// before any request this only stops the timers.
        /// </summary>
        public void BtError(V8mBluetoothError p0)
        {
            SetScanResult(new TaskResult<string> { Success = false });
            SetConnectionResult(new TaskResult { Success = false });
        }

        public void Connected()
        {
            BluetoothDeviceLog BtDeviceLog = new BluetoothDeviceLog("V8MSDK", "Connected", null, DateTime.UtcNow, false, true);
            Task.Run(() => ObdeTix.Helpers.BluetoothHelper.SaveBTScan(BtDeviceLog));

            // The loader is hidden before the awaiting caller resumes with success.
            HideConnectionLoader?.Invoke();
            SetConnectionResult(new TaskResult { Success = true });
        }

        public void Connecting()
        {
            BluetoothDeviceLog BtDeviceLog = new BluetoothDeviceLog("V8MSDK", "Connecting..", null, DateTime.UtcNow, false, true);
            Task.Run(() => ObdeTix.Helpers.BluetoothHelper.SaveBTScan(BtDeviceLog));
        }

        /// <summary>
        /// Known error values are mapped to readable text in RawDataScanned. Any other value keeps
        /// the empty message.
        /// </summary>
        public void ConnectionError(V8mConnectionError p0)
        {
            BluetoothDeviceLog BtDeviceLog = new BluetoothDeviceLog("V8MSDK Connection error", "", null, DateTime.UtcNow, false, true);

            if (p0 == V8mConnectionError.BadAnswer)
            {
                BtDeviceLog.RawDataScanned = "Bad answer";
            }
            else if (p0 == V8mConnectionError.BluetoothCharacteristicsDiscoveryFailed)
            {
                BtDeviceLog.RawDataScanned = "Bluetooth characteristic discovery failed";
            }
            else if (p0 == V8mConnectionError.BluetoothCharacteristicUnavailable)
            {
                BtDeviceLog.RawDataScanned = "Bluetooth characteristic unavailable";
            }
            else if (p0 == V8mConnectionError.BluetoothServicesDiscoveryFailed)
            {
                BtDeviceLog.RawDataScanned = "Bluetooth services discovery failed";
            }
            else if (p0 == V8mConnectionError.BluetoothServiceUnavailable)
            {
                BtDeviceLog.RawDataScanned = "Bluetooth services unavailable";
            }
            else if (p0 == V8mConnectionError.ConnectionOutOfState)
            {
                BtDeviceLog.RawDataScanned = "Connection out of state";
            }
            else if (p0 == V8mConnectionError.ConnectionRefused)
            {
                BtDeviceLog.RawDataScanned = "Connection Refused";
            }
            else if (p0 == V8mConnectionError.ConnectionTimeout)
            {
                BtDeviceLog.RawDataScanned = "Connection timeout";
            }
            Task.Run(() => ObdeTix.Helpers.BluetoothHelper.SaveBTScan(BtDeviceLog));

            SetConnectionResult(new TaskResult { Success = false });
        }

        public void Disconnected(V8mDisconnectionCause p0)
        {
            BluetoothDeviceLog BtDeviceLog = new BluetoothDeviceLog("V8MSDK", "Device disconnected", null, DateTime.UtcNow, false, true);
            Task.Run(() => ObdeTix.Helpers.BluetoothHelper.SaveBTScan(BtDeviceLog));

            // Clears the shared connected flag before failing any still-pending connect.
            ObdeTix.Helpers.BluetoothHelper.BluetoothConnected = false;
            SetConnectionResult(new TaskResult { Success = false });
        }

        /// <summary>
        /// Accepts at most one event per two-second window. For example, with events at 0 s, 1.5 s
        /// and 2.1 s, the first starts the timer, the second returns early and the third is handled
        /// after the timer resets the flag.
        /// </summary>
        public void Scan(ScanResult scanResult, bool p1)
        {
            if (!CanHandleScan)
                return;

            if (HandleScanTimer is null)
            {
                CanHandleScan = false;
                HandleScanTimer = new System.Timers.Timer
                {
                    Interval = 2000,
                    AutoReset = false
                };
                HandleScanTimer.Elapsed += HandleScanTimer_Elapsed;
                HandleScanTimer.Start();
            }

            // Yields null if the result, its scan or its transponder is missing. That case is
            // logged and reported as a failed scan.
            var scannedValue = scanResult?.Scan?.Xpdr?.Id;

            BluetoothDeviceLog BtDeviceLog = new BluetoothDeviceLog("V8MSDK Scan", scannedValue, null, DateTime.UtcNow, false, true);

            if (string.IsNullOrWhiteSpace(scannedValue))
            {
                Task.Run(() => ObdeTix.Helpers.BluetoothHelper.SaveBTScan(BtDeviceLog));
                SetScanResult(new TaskResult<string> { Success = false });
                return;
            }
            // Removes every match of each pattern, applied in list order. For example, "AB123"
            // with the pattern "^AB" becomes "123". BluetoothDevice comes from the last
            // ConnectToDeviceAsync call.
            foreach (var r in BluetoothDevice.RegexList)
            {
                scannedValue = Regex.Replace(scannedValue, r.Pattern, "");
            }

            BtDeviceLog.SuccessDataScanned = scannedValue;
            Task.Run(() => ObdeTix.Helpers.BluetoothHelper.SaveBTScan(BtDeviceLog));

            // When a ScanAsync call has created ScanTcs, the value goes to that task. Otherwise it
            // goes to the caller-supplied action.
            if (ScanTcs != null)
            {
                SetScanResult(new TaskResult<string> { Success = true, Result = scannedValue });
            }
            else
            {
                MicrochipIDFoundAction?.Invoke(scannedValue);
            }
        }

        /// <summary>
        /// Ends the debounce window so the next Scan event is accepted.
        /// </summary>
        private void HandleScanTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            HandleScanTimer.Dispose();
            HandleScanTimer = null;
            CanHandleScan = true;
        }

        /// <summary>
        /// Logs a button press on the device, whatever the value of the flag.
        /// </summary>
        public void ScanFeedback(bool p0)
        {
            BluetoothDeviceLog BtDeviceLog = new BluetoothDeviceLog("V8MSDK ScanFeedbackWithStarted", "User press scan button on the device", null, DateTime.UtcNow, false, true);
            Task.Run(() => ObdeTix.Helpers.BluetoothHelper.SaveBTScan(BtDeviceLog));
        }

        public void ScanFailure()
        {
            BluetoothDeviceLog BtDeviceLog = new BluetoothDeviceLog("V8MSDK", "Scan failure", null, DateTime.UtcNow, false, true);
            Task.Run(() => ObdeTix.Helpers.BluetoothHelper.SaveBTScan(BtDeviceLog));
        }

        /// <summary>
        /// The update callbacks are required by the interface and do nothing here.
        /// </summary>
        public void StartUpdate(int p0)
        {
        }

        public void UpdateStatus(int p0)
        {
        }

        public void EndUpdate(bool p0, V8mDeviceUpdateStatus p1)
        {
        }

        public void Battery(int p0)
        {
            BluetoothDeviceLog BtDeviceLog = new BluetoothDeviceLog("V8MSDK Battery state", $"Battery: {p0}", null, DateTime.UtcNow, false, true);
            Task.Run(() => ObdeTix.Helpers.BluetoothHelper.SaveBTScan(BtDeviceLog));
        }

        /// <summary>
        /// The version is written both to the console and to the device log.
        /// </summary>
        public void Version(string p0)
        {
            Console.WriteLine("Bluetooth device version: " + p0);
            BluetoothDeviceLog BtDeviceLog = new BluetoothDeviceLog("V8MSDK Version", p0, null, DateTime.UtcNow, false, true);
            Task.Run(() => ObdeTix.Helpers.BluetoothHelper.SaveBTScan(BtDeviceLog));
        }

        /// <summary>
        /// Scans read back from device memory are only logged. They do not complete ScanTcs or
        /// reach the microchip action.
        /// </summary>
        public void Export(ScanResult p0, int p1)
        {
            var scannedValue = p0?.Scan?.Xpdr?.Id;
            BluetoothDeviceLog BtDeviceLog = new BluetoothDeviceLog("V8MSDK received scan from memory", scannedValue, null, DateTime.UtcNow, false, true);
            Task.Run(() => ObdeTix.Helpers.BluetoothHelper.SaveBTScan(BtDeviceLog));
        }

        #endregion CALLBACKS
    }
}
