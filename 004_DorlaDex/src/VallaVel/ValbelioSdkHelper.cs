/*
 * Wraps a Bluetooth microchip scanner service behind task-based calls. ConnectToDeviceAsync
 * initializes Bluetooth on the main thread, connects to the first compatible paired device whose
 * type matches the requested protocol, and awaits a completion source. That source is resolved by
 * the service's listener callbacks or by a 60-second timer. ScanAsync returns a task that
 * DidReceiveScan completes with the cleaned microchip string, or that a 20-second timer fails;
 * until ScanAsync has run once, received IDs go to the callback given at connect time. One shared
 * instance holds the context, callbacks, device and both timers, so a new connect or scan replaces
 * the previous one's state.
 */
using Android.Content;
using Com.Elvazo.Scannersdk;
using ObdeTix.Helpers;
using DalviZo;
using DalviZo.RENDARIO;
using System;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;

namespace VallaVel
{
    public class ValbelioSdkHelper : Java.Lang.Object, IScanServiceListener
    {
        private static ValbelioSdkHelper _instance;
        /// <summary>
        /// Created on first access and reused afterwards, so every caller shares the same timers,
        /// tasks and callbacks.
        /// </summary>
        public static ValbelioSdkHelper Instance => _instance ??= new ValbelioSdkHelper();

        public Context CurrentContext;

        private ScanService ValbeLioScanService;
        /// <summary>
        /// Never cleared back to null, so once ScanAsync has run, DidReceiveScan routes every later
        /// read here rather than to the found callback.
        /// </summary>
        public TaskCompletionSource<TaskResult<string>> ScanTcs;
        private TaskCompletionSource<TaskResult> ConnectionTcs;

        private Action<string> MicrochipIDFoundAction;
        private Action HideConnectionLoader;

        private Timer ConnectionTimer;
        private Timer ScanTimer;

        private BluetoothDevice BluetoothDevice;
        private bool IsBluetoothInitialized = false;

        public bool IsConnected => ValbeLioScanService.IsConnected;

        public ValbelioSdkHelper()
        {
            // The service is obtained with this object as its listener, so the callbacks in the
            // event region arrive on this instance.
            ValbeLioScanService = ScanService.GetInstance(this);
        }

        private bool InitializeBluetooth(Context context)
        {
            CurrentContext = context;

            // Set before initialization on every call, so each initialization uses a secure
            // socket.
            ValbeLioScanService.SecureSocket = true;
            IsBluetoothInitialized = ValbeLioScanService.InitializeBluetooth(context);

            return IsBluetoothInitialized;
        }

        public async Task<TaskResult> ConnectToDeviceAsync(BluetoothDevice bluetoothDevice, Context context, Action hideConnectionLoader, Action<string> microchipIDFoundAction)
        {
            CurrentContext = context;
            MicrochipIDFoundAction = microchipIDFoundAction;

            // Created before the main-thread work, so a failure reported during initialization
            // already has a task to complete.
            ConnectionTcs = new TaskCompletionSource<TaskResult>();

            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                // A failure completes the task here; because SetConnectionResult uses
                // TrySetResult, the awaiting caller keeps this result and any later one is
                // ignored.
                if (!InitializeBluetooth(CurrentContext))
                {
                    SetConnectionResult(new TaskResult()
                    {
                        Success = false,
                        Message = "bluetooth_not_initialized"
                    });
                }

                // Started before connecting, so a device that never reports Connected, a connect
                // failure or not-found still resolves the task after 60 seconds.
                StartConnectionTimer();

                BluetoothDevice = bluetoothDevice;
                HideConnectionLoader = hideConnectionLoader;

                // Only the first device whose Type equals the requested ProtocolString is
                // connected; if none match, only the timer completes the task.
                foreach(var compatibleDevice in ValbeLioScanService.CompatiblePairedDevices)
                {
                    // Logging runs in the background for each listed device and is not awaited.
                    _ = Task.Run(() => BluetoothHelper.SaveBTScan(new BluetoothDeviceLog("Check paired device on phone settings", compatibleDevice.Name + " : " + compatibleDevice.Type)));
                    Console.WriteLine("Compatible scanner : " + compatibleDevice?.Name  + " device " + compatibleDevice?.Device?.Name);
                    if (bluetoothDevice.ProtocolString == compatibleDevice.Type)
                    {
                        ValbeLioScanService.Connect(compatibleDevice, true);
                        break;
                    }
                }
            });

            // Awaited outside the main-thread lambda; listener callbacks or the timer complete it.
            return await ConnectionTcs.Task;
        }

        public Task<TaskResult<string>> ScanAsync()
        {
            // Each call restarts the 20-second timer and replaces ScanTcs, so an earlier pending
            // scan task is no longer completed by reads or by the timer.
            StartScanTimer();

            ScanTcs = new TaskCompletionSource<TaskResult<string>>();
            return ScanTcs.Task;
        }

        public void Disconnect()
        {
            ValbeLioScanService.Disconnect();
        }

        #region Timer Functions

        private void StartConnectionTimer()
        {
            StopConnectionTimer();

            // AutoReset false makes the timer fire once, 60000 ms = 60 seconds after Start.
            ConnectionTimer = new Timer()
            {
                Interval = 60000,
                AutoReset = false
            };

            ConnectionTimer.Elapsed += ConnectionTimer_Elapsed;
            ConnectionTimer.Start();
        }

        private void StopConnectionTimer()
        {
            if(ConnectionTimer != null)
            {
                // Detached before stopping so the discarded timer no longer calls the handler.
                ConnectionTimer.Elapsed -= ConnectionTimer_Elapsed;
            }

            ConnectionTimer?.Stop();
            ConnectionTimer?.Dispose();
            ConnectionTimer = null;
        }

        private void ConnectionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Timeout path: disconnects, hides the loader and completes with a localized message;
            // SetConnectionResult also disposes this timer.
            Disconnect();
            HideConnectionLoader?.Invoke();
            SetConnectionResult(new TaskResult()
            {
                Success = false,
                Message = AndroidUtils.T("bluetooth_connection_elapsed")
            });
        }

        private void StartScanTimer()
        {
            StopScanTimer();

            ScanTimer = new Timer()
            {
                Interval = 20000,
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

        private void ScanTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Completes with Success false and no Result; the timer has AutoReset false, so it
            // does not fire again.
            ScanTcs.TrySetResult(new TaskResult<string>()
            {
                Success = false
            });
        }

        #endregion

        #region Helper Functions

        public void SetConnectionResult(TaskResult taskResult)
        {
            // Only a successful connection records the device as last used; every call stops the
            // connection timer, and TrySetResult keeps just the first result per attempt.
            if (taskResult.Success)
            {
                BluetoothHelper.LastUsedDevice = BluetoothDevice;
            }

            StopConnectionTimer();
            ConnectionTcs?.TrySetResult(taskResult);
        }

        private void SetScanResult(TaskResult<string> taskResult)
        {
            StopScanTimer();
            // Callers check ScanTcs for null before calling this.
            ScanTcs.TrySetResult(taskResult);
        }

        #endregion

        #region Event Functions

        public void DidReceiveScan(MicrochipScan p0)
        {
            System.Console.WriteLine($"VALBELIO BLUETOOTH: Microchip ID Found => {p0}");
            string str = p0.Microchip;
            var BtDeviceLog = new BluetoothDeviceLog("ValbeLio Scan", str);

            // An empty or whitespace read is logged without SuccessDataScanned and fails a pending
            // scan; the found callback is not called.
            if (string.IsNullOrWhiteSpace(str))
            {
                _ = Task.Run(() => BluetoothHelper.SaveBTScan(BtDeviceLog));
                if (ScanTcs != null)
                {
                    SetScanResult(new TaskResult<string>()
                    {
                        Success = false,
                    });
                }
                return;
            }

            // Each pattern in the connected device's list is removed in order; for example, the
            // pattern "^0+" turns "000123" into "123".
            foreach (var Regex in BluetoothDevice.RegexList)
            {
                str = System.Text.RegularExpressions.Regex.Replace(str, Regex.Pattern, "");
            }

            BtDeviceLog.SuccessDataScanned = str;
            _ = Task.Run(() => BluetoothHelper.SaveBTScan(BtDeviceLog));

            if (ScanTcs != null)
            {
                SetScanResult(new TaskResult<string>()
                {
                    Success = true,
                    Result = str
                });
            }
            else
            {
                MicrochipIDFoundAction?.Invoke(str);
            }
        }

        public void NotifyConnectFailure()
        {
            System.Console.WriteLine("VALBELIO BLUETOOTH: Connect failure");
            SetConnectionResult(new TaskResult()
            {
                Success = false,
            });
        }

        public void NotifyDeviceDisconnected()
        {
            System.Console.WriteLine("VALBELIO BLUETOOTH: Device disconnected");
            // Only the flag is updated, on the main thread; a pending connection task is not
            // completed here.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                BluetoothHelper.BluetoothConnected = false;
            });
        }

        public void NotifyDeviceNotFound()
        {
            System.Console.WriteLine("VALBELIO BLUETOOTH: Device not found");
            // Fails the connection in the same way as a connect failure, with no message.
            SetConnectionResult(new TaskResult()
            {
                Success = false,
            });
        }

        public void UpdateStatus(ScanServiceListenerConnectionStatus p0)
        {
            var status = string.Empty;

            // Only Connected does more than log: it hides the loader and completes the connection
            // successfully; a status matching none of these branches logs an empty string.
            if (p0 == ScanServiceListenerConnectionStatus.Connect)
            {
                 status = "Connect";
            }
            else if (p0 == ScanServiceListenerConnectionStatus.Connected)
            {
                status = "Connected";

                HideConnectionLoader?.Invoke();
                SetConnectionResult(new TaskResult()
                {
                    Success = true,
                });
            }
            else if (p0 == ScanServiceListenerConnectionStatus.Connecting)
            {
                status = "Connecting";
            }
            else if (p0 == ScanServiceListenerConnectionStatus.ReadMicrochip)
            {
                status = "Read microchip";
            }
            else if (p0 == ScanServiceListenerConnectionStatus.ReadyForScan)
            {
                status = "Ready for scan";
            }
            else if (p0 == ScanServiceListenerConnectionStatus.TryingToConnect)
            {
                status = "Trying to connect";
            }

            System.Console.WriteLine("VALBELIO BLUETOOTH: status => " + status);
            // Every status is also saved to the scan log in the background, without being awaited.
            _ = Task.Run(() => BluetoothHelper.SaveBTScan(new BluetoothDeviceLog("Valbelio Scan", status)));
        }
        #endregion
    }
}
