/*
 * Connects the app to microchip readers over Bluetooth on Android and reads a chip ID from them
 * into LastScan. ConnectAndScan first resolves the scan location. It then takes one of four paths:
 * reuse a chip already received, scan on the connected reader, ask for reader configuration, or
 * reconnect to LastUsedDevice before scanning. ConnectToDevice and Scan dispatch on SdkType: three
 * reader types go through their own SDK helpers, BLE readers are found by a name-filtered LE scan
 * and read over GATT, and classic readers use an RFCOMM socket whose text is filtered by the
 * device's regex list. The steps share static state (socket, scan and GATT callbacks, timers,
 * interruption flags), and StopEverything, called publicly, by the 10-second connection timer and
 * by the scan countdown, tears it down so that pending tasks complete. Each step appends a log
 * entry to one JSON list in SecureStorage through SaveBTScan, serialised by a semaphore.
 */
using Android.Bluetooth;
using Android.Bluetooth.LE;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using VallaVel;
using VallaVel.Helpers;
using DalviZo;
using Newtonsoft.Json;
using DorlaDex.Interfaces;
using System.Timers;
using static Android.Bluetooth.BluetoothAdapter;
using ObdeTix.Helpers;
using Android.Content;
using DalviZo.RENDARIO;
using Firebase.Crashlytics;
using Xamarin.Essentials;
using Xamarin.Forms;
using Timer = System.Timers.Timer;
using BluetoothDevice = DalviZo.BluetoothDevice;

namespace ObdeTix.Helpers
{
    public static partial class BluetoothHelper
    {
        /// <summary>
        /// SecureStorage key under which SaveBTScan keeps the whole reader log list as one JSON
        /// string; GetSavedBTScanLogs and ClearBTScanLogs use the same key, so changing it leaves
        /// earlier logs unreachable.
        /// </summary>
        public static string MicrochipReadersLogsKey = "MicrochipReadersLogs";
        /// <summary>
        /// When non-null, ConnectAndScan, right after updating the location, stops the scan timer
        /// and records this ID as LastScan instead of connecting or scanning; it is read but not
        /// cleared here.
        /// </summary>
        public static string ChipIdReceivedByDevice;
        public static string IsoMaxIdentifier = "ISOMAX";
        /// <summary>
        /// Public delegate field rather than an event, invoked with a null sender and the chip ID
        /// whenever one of the three SDK helpers reports a chip through the callback passed in
        /// ConnectToDevice.
        /// </summary>
        public static EventHandler<string> MicrochipIDFoundEvent;
        /// <summary>
        /// Raised with null sender and arguments after a successful connection and after a
        /// disconnection; the SDK disconnect path raises it only when the connected flag really
        /// changed, the socket/BLE path every time.
        /// </summary>
        public static event EventHandler OnBluetoothConnectedChanged;

        /// <summary>
        /// Holds LastUsedDevice; the LastUsedDevice property below only forwards to it.
        /// </summary>
        public static BluetoothReaderHelper BluetoothReaderHelper = new BluetoothReaderHelper();

        #region Private variables

        /// <summary>
        /// Bonded Android device found by name in ConnectBluetoothDevice; the RFCOMM socket is
        /// created from it.
        /// </summary>
        private static Android.Bluetooth.BluetoothDevice AndroidBluetoothDevice;
        /// <summary>
        /// Classic socket shared between ConnectBluetoothDevice, which connects it, and
        /// Scan/ReadSocket, which read from it; CancelBluetoothSocket closes, disposes and nulls
        /// it.
        /// </summary>
        private static BluetoothSocket BluetoothSocket;
        /// <summary>
        /// Set true by StopEverything and false at the start of ReadSocket; the read loop checks it
        /// after each read returns and then gives up with null.
        /// </summary>
        private static bool StopReadingBluetoothSocket;
        /// <summary>
        /// Token for the pending socket read; ReadSocket creates a new source per session and
        /// StopEverything cancels it.
        /// </summary>
        private static CancellationTokenSource BluetoothSocketCancellationToken;

        /// <summary>
        /// Single-shot connection timer created by StartConnexionTimer; its elapse handler sets
        /// ConnexionTimerElapsed, then calls StopEverything(true).
        /// </summary>
        private static Timer ConnexionTimer;
        /// <summary>
        /// Only reset in StartConnexionTimer, so after a timed-out attempt it stays true until the
        /// next classic or BLE connection starts; ConnectBluetoothDevice uses it to choose the
        /// timeout message.
        /// </summary>
        private static bool ConnexionTimerElapsed;
        /// <summary>
        /// Set by the scan countdown on reaching zero and reset at the start of Scan, which checks
        /// it first so a timeout reports the timeout message.
        /// </summary>
        private static bool ScanTimerElapsed;
        /// <summary>
        /// Reset at the start of ConnectAndScan and overwritten by every StopEverything call with
        /// its argument. While true, results carry an empty message instead of null.
        /// </summary>
        private static bool ProcessInterruptedByUserOrTimeout;

        /// <summary>
        /// The one active LE scan callback, shared by ConnectBLEDevice and StartScanBLE; starting
        /// either replaces the reference, and StopBLEScan stops, disposes and nulls it.
        /// </summary>
        private static BLEScanCallback CurrentBluetoothScanCallback;
        /// <summary>
        /// GATT callback built by StartScanBLE; DisconnectBLEGatt calls OnCancelled on it when
        /// asked and disposes it.
        /// </summary>
        private static BLEGattCallback CurrentBluetoothGattCallback;

        /// <summary>
        /// Backing field for BluetoothConnected; write through the property so the connected and
        /// disconnected events fire.
        /// </summary>
        private static bool _bluetoothConnected;

        #endregion

        #region Scan variables
        /// <summary>
        /// Latest scan record, replaced by UpdateLastScan after a chip ID is read or by
        /// ReplaceLocalScanWithAPILastScan with the newest scan from the API.
        /// </summary>
        public static Scan LastScan;

        /// <summary>
        /// Position stored into each scan; UpdateLocation sets it from cache or GPS before any scan
        /// started by ConnectAndScan.
        /// </summary>
        public static ScanLocation ScanLocation;


        #endregion


        #region Connection

        /*
         * "Events are a way for a class to notify other classes when something of interest occurs" (https://docs.microsoft.com/fr-fr/dotnet/csharp/programming-guide/events/how-to-publish-events-that-conform-to-net-framework-guidelines)
         * This class will fire Events when microchip readers are connected, disconnected, connection is failed...
         */

        public static event EventHandler<string> OnBeginConnectionEvent;
        /// <summary>
        /// Raised by every write of true to BluetoothConnected, even when it was already true;
        /// OnDisconnectedEvent likewise for every write of false.
        /// </summary>
        public static event EventHandler OnConnectedEvent;
        public static event EventHandler OnDisconnectedEvent;
        public static event EventHandler<string> OnConnectionFailedEvent;
        public static event EventHandler<string> OnScanFailedEvent;

        public static void CancelConnection(BluetoothDevice bluetoothDevice)
        {
            // Completes the pending connection of the matching SDK helper with a failed result so
            // an awaited ConnectToDeviceAsync can return; any other SdkType matches no case and
            // nothing happens.
            switch (bluetoothDevice.SdkType)
            {
                case SdkType.V8MSDK:
                    V8mSdkHelper.Instance.SetConnectionResult(new TaskResult {Success = false});
                    break;
                case SdkType.Valbelio:
                    ValbelioSdkHelper.Instance.SetConnectionResult(new TaskResult {Success = false});
                    break;
                case SdkType.OmniMax:
                    RenvifenSdkHelper.Instance.SetConnectionResult(new TaskResult {Success = false});
                    break;
            }
        }

        /// <summary>
        /// Initiate the connection to the input device
        /// </summary>
        /// <param name="bluetoothDevice"></param>
        /// <returns></returns>
        public static async Task<TaskResult> ConnectToDevice(Context context, BluetoothDevice bluetoothDevice, Action hideConnectionLoader = null)
        {
            // The log entry is saved on a thread-pool task that is not awaited, as with every
            // SaveBTScan call here; stored order follows who acquires the semaphore first, which
            // need not match call order.
            System.Console.WriteLine("BluetoothHelper.ConnectToDevice - " + bluetoothDevice?.Name);
            _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                "Connect to device",
                bluetoothDevice?.Name,
                null,
                DateTime.UtcNow,
                false,
                true)));

            TaskResult connectionResult = new TaskResult() { Success = false };

            // A null device returns failure with no message, after its log entry has already been
            // queued.
            if (bluetoothDevice == null)
            {
                return connectionResult;
            }

            if (!IsBluetoothEnabled())
            {
                _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                    "Connect to device",
                    "Bluetooth not enable",
                    null,
                    DateTime.UtcNow,
                    false,
                    true)));
                connectionResult.Message = "bluetooth_not_enable".t();
                return connectionResult;
            }
            // SDK readers connect through their own helper, which forwards chip IDs to
            // MicrochipIDFoundEvent; every other reader takes the BLE or classic path depending on
            // IsBLE.
            switch (bluetoothDevice.SdkType)
            {
                case SdkType.V8MSDK:
                    connectionResult = await V8mSdkHelper.Instance.ConnectToDeviceAsync(bluetoothDevice, context, hideConnectionLoader, chipID =>
                    {
                        MicrochipIDFoundEvent?.Invoke(null, chipID);
                    });
                    break;
                case SdkType.Valbelio:
                    connectionResult = await ValbelioSdkHelper.Instance.ConnectToDeviceAsync(bluetoothDevice, context, hideConnectionLoader,
                        chipID =>
                        {
                            MicrochipIDFoundEvent?.Invoke(null, chipID);
                        });
                    break;
                case SdkType.OmniMax:

                    connectionResult = await RenvifenSdkHelper.Instance.ConnectToDeviceAsync(bluetoothDevice, context, hideConnectionLoader,
                        chipID =>
                        {
                            MicrochipIDFoundEvent?.Invoke(null, chipID);
                        });
                    break;
                default:
                    // Check if BLE or bluetooth
                    connectionResult = bluetoothDevice.IsBLE ? await ConnectBLEDevice(bluetoothDevice) : await ConnectBluetoothDevice(bluetoothDevice);
                    break;
            }

            // Only success changes the connected state; a failure leaves BluetoothConnected as it
            // was.
            if (connectionResult.Success)
            {
                BluetoothConnected = true;
                OnBluetoothConnectedChanged?.Invoke(null, null);
            }
            return connectionResult;
        }

        /// <summary>
        /// Stored in BluetoothReaderHelper; set after a successful classic or BLE connection and
        /// read by ConnectAndScan to reconnect and by UpdateLastScan for the device name.
        /// </summary>
        public static BluetoothDevice LastUsedDevice
        {
            get => BluetoothReaderHelper.LastUsedDevice;
            set => BluetoothReaderHelper.LastUsedDevice = value;
        }
        public static async Task<TaskResult> DisconnectFromBluetoothOrBleDevice(Context context, BluetoothDevice bluetoothDevice)
        {
            // bluetoothDevice must be non-null, since its Name is read here before any check.
            System.Console.WriteLine("BluetoothHelper.DisconnectFromBluetoothOrBleDevice - " + bluetoothDevice.Name);
            // SDK readers disconnect through their helpers only; the shared socket, LE scan and
            // GATT state are left alone on this path.
            if (bluetoothDevice.SdkType == SdkType.V8MSDK || bluetoothDevice.SdkType == SdkType.Valbelio || bluetoothDevice.SdkType == SdkType.OmniMax)
            {
                switch (bluetoothDevice.SdkType)
                {
                    case SdkType.V8MSDK:
                        V8mSdkHelper.Instance.Disconnect();
                        break;
                    case SdkType.Valbelio:
                        ValbelioSdkHelper.Instance.Disconnect();
                        break;
                    case SdkType.OmniMax:
                        RenvifenSdkHelper.Instance.Disconnect();
                        break;
                }

                var previousState = BluetoothConnected;
                    
                // Always set BluetoothConnected to false because we suppose it cannot be connected without device
                BluetoothConnected = false;
                // Compared with the value from before, so the change event fires only on a real
                // change, while OnDisconnectedEvent fires from the setter either way.
                if (previousState != BluetoothConnected)
                {
                    OnBluetoothConnectedChanged?.Invoke(null, null);
                }
                return new TaskResult { Success = true };
            }
            // For socket and BLE readers, StopEverything(true) closes any unconnected socket and
            // cancels the scan and GATT callbacks; the connected socket is closed too before the
            // state is cleared.
            StopEverything(true);
            CancelBluetoothSocket();
            BluetoothConnected = false;
            OnBluetoothConnectedChanged?.Invoke(null, null);
            return new TaskResult {Success = true};
        }
        #endregion

        #region Scan
        public static async Task UpdateLocation()
        {
            // A valid cache that holds a location skips GPS entirely; a valid cache that returns
            // null falls through to a fresh request.
            if (await Config.IsCacheLocationValid())
            {
                ScanLocation scanLocation = await Config.GetLastScanLocationFromCache();
                if (scanLocation != null)
                {
                    // Use cache
                    ScanLocation = scanLocation;
                    return;
                }
            }

            // A disabled location service throws FeatureNotEnabledException, and so does a request
            // that finds no position. ConnectAndScan catches it and turns it into a cancelled scan
            // with a GPS message.
            Location location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Best, Config.LocationTimeout))
                ?? throw new FeatureNotEnabledException("No position found.");
            // Update cache
            ScanLocation = new ScanLocation(location.Latitude, location.Longitude);
            // Cached so a later call within the cache's validity can skip the GPS request.
            Config.SetLastLocationRequest(ScanLocation);
        }

        /// <summary>
        /// Returns false when the phone has no default adapter instead of throwing.
        /// </summary>
        public static bool IsBluetoothEnabled() => DefaultAdapter?.IsEnabled ?? false;

        private static async Task<TaskResult<BluetoothSocket>> ConnectBluetoothDevice(BluetoothDevice bluetoothDevice)
        {
            // Classic path in order: Bluetooth check, start the 10-second timer, find the bonded
            // device by name, build an RFCOMM socket, then connect with retries.
            System.Console.WriteLine("BluetoothHelper.ConnectBluetoothDevice - " + bluetoothDevice.Name);
            if (!IsBluetoothEnabled())
            {
                _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                    "Connect to device",
                    "Bluetooth not enable",
                    null,
                    DateTime.UtcNow,
                    false,
                    true)));
                return new TaskResult<BluetoothSocket> { Success = false, Message = "bluetooth_not_enable".t() };
            }

            StartConnexionTimer();

            // Bonded means we already did a pairing with them
            AndroidBluetoothDevice = FindBoundedBluetoothDeviceByName(bluetoothDevice.DeviceNameOnAndroid);
            // Null when the adapter lists no bonded devices or none whose trimmed name equals the
            // trimmed DeviceNameOnAndroid.
            if (AndroidBluetoothDevice == null)
            {
                _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                    "Connect to device",
                    "No corresponding bonded device found",
                    null,
                    DateTime.UtcNow,
                    false,
                    true)));
                return new TaskResult<BluetoothSocket> {Success = false, Message = "no_device_found".t()};
            }


            BluetoothSocket = CreateBluetoothSocket(AndroidBluetoothDevice);
            if (BluetoothSocket == null)
            {
                _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                    "Connect to device",
                    "Bluetooth socket is null",
                    null,
                    DateTime.UtcNow,
                    false,
                    true)));
                return new TaskResult<BluetoothSocket> {Success = false, Message = "error_occurred".t()};
            }

            // Waits in ConnectSocket's retry loop; if the connection timer fires first,
            // StopEverything(true) disposes the still unconnected socket and the loop exits with
            // false.
            var success = await ConnectSocket(BluetoothSocket);
            ClearConnexionTimer();

            if (success)
            {
                LastUsedDevice = bluetoothDevice;
            }

            // Message is the timeout text when the connection timer fired, an empty string for
            // another interruption, and null otherwise; Result is the current BluetoothSocket
            // field, which CancelBluetoothSocket may already have set to null.
            return new TaskResult<BluetoothSocket>
            {
                Success = success,
                Result = BluetoothSocket,
                Message = ConnexionTimerElapsed ? "external_device_connection_timeout".t() :
                    ProcessInterruptedByUserOrTimeout ? "" : null
            };
        }

        /// <summary>
        /// Launch connection + scan
        /// </summary>
        /// <returns></returns>
        public static async Task<TaskResult<ScanHorseStatus>> ConnectAndScan(AndroidX.Fragment.App.FragmentActivity activity, Action willStartRetrieveLocationAction, Action willStartConnectingAction, Action<string> willStartScanningAction)
        {
            // Reset so an interruption left from an earlier run does not end this one; a
            // StopEverything(true) during any await below sets it again.
            ProcessInterruptedByUserOrTimeout = false;

            var scanResult = new TaskResult<ScanHorseStatus>
            {
                Success = false,
                Result = ScanHorseStatus.Error
            };

            // The three callbacks are invoked synchronously before each stage so the caller can
            // update its UI; they must be non-null when their stage is reached.
            willStartRetrieveLocationAction();

            try
            {
                await UpdateLocation();
            }
            catch (FeatureNotEnabledException)
            {
                _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                    "Connect and scan",
                    "GPS not available",
                    null,
                    DateTime.UtcNow,
                    false,
                    true)));
                scanResult.Result = ScanHorseStatus.ScanCancelled;
                scanResult.Message = "gps_not_available".t();
                return scanResult;
            }

            // Catches a stop that arrived while the location request was pending.
            if (ProcessInterruptedByUserOrTimeout)
            {
                // Do not display an error message to users
                scanResult.Result = ScanHorseStatus.Error;
                scanResult.Message = "";
                return scanResult;
            }
            // A chipId was already received with the device used by the home screen or Home screen scanning feature, we stop following scanning process and directly use this microchip
            if (ChipIdReceivedByDevice != null)
            {
                // The scan timer is stopped in case one is running; UpdateLastScan reads
                // LastUsedDevice, so a device must already be set for this shortcut.
                StopScanTimer();
                UpdateLastScan(ChipIdReceivedByDevice);
                scanResult.Success = true;
                scanResult.Result = ScanHorseStatus.ChipIdFound;

                return scanResult;
            }
            // Already connected scans at once with LastUsedDevice; no LastUsedDevice asks for
            // configuration; otherwise the reader is reconnected first, and a failed connection
            // also asks for configuration, dropping the connection's message.
            if (BluetoothConnected)
            {
                scanResult = await Scan(activity, LastUsedDevice, willStartScanningAction);
            }
            else if (LastUsedDevice == null)
            {

                scanResult.Result = ScanHorseStatus.AskForReaderConfiguration;
            }
            else
            {
                willStartConnectingAction();

                TaskResult connectionResult = await ConnectToDevice(activity, LastUsedDevice);
                if (connectionResult.Success)
                {
                    // connection succeed
                    scanResult = await Scan(activity, LastUsedDevice, willStartScanningAction);
                }
                else
                {
                    scanResult.Result = ScanHorseStatus.AskForReaderConfiguration;
                }
            }
            return scanResult;
        }

        private static async Task<TaskResult<ScanHorseStatus>> Scan(Context context, BluetoothDevice device, Action<string> willStartScanningAction)
        {
            // Start the scan device based on a BluetoothSocket, returns a TaskResult with chipId in result variable
            BluetoothDeviceLog BtDeviceLog = new BluetoothDeviceLog("", "Start Scan", null, DateTime.UtcNow, false,
                true);
            
            _ =Task.Run(() => SaveBTScan(BtDeviceLog));

            // Cleared here because only the scan countdown sets it, and the check after reading
            // uses it to tell a timeout from other failures.
            ScanTimerElapsed = false;
            string chipId = null;
            if (device != null)
            {
                var displayScanText = string.Empty;
                // The key is used only if translating it changes it: if DisplayScanKey "k"
                // translates to "Place reader", that text is shown; if "k".t() returns "k",
                // DisplayScanTextByDefault or the translated "scanning" is shown instead.
                if (!string.IsNullOrWhiteSpace(device.DisplayScanKey) && device.DisplayScanKey.t() != device.DisplayScanKey)
                {
                    displayScanText = device.DisplayScanKey.t();
                }
                else
                {
                    displayScanText = device.DisplayScanTextByDefault ?? "scanning".t();
                }

                // SDK branches show the text, await the helper's scan and then set its ScanTcs to
                // null once the result is in.
                if (device.SdkType == SdkType.V8MSDK)
                {
                    _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                            "Scan",
                            "Choose the V8MSDK scan",
                            null,
                            DateTime.UtcNow,
                            false,
                            true)));

                    willStartScanningAction.Invoke(displayScanText);
                    var result = await V8mSdkHelper.Instance.ScanAsync(context);
                    V8mSdkHelper.Instance.ScanTcs = null;
                    chipId = result.Result;
                }
                else if (device.SdkType == SdkType.Valbelio)
                {
                    _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                            "Scan",
                            "Choose the ValbelioSDK scan",
                            null,
                            DateTime.UtcNow,
                            false,
                            true)));

                    willStartScanningAction.Invoke(displayScanText);
                    var chipIdFromSdk = await ValbelioSdkHelper.Instance.ScanAsync();
                    ValbelioSdkHelper.Instance.ScanTcs = null;
                    chipId = chipIdFromSdk.Result;
                }
                else if (device.SdkType == SdkType.OmniMax)
                {
                    _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                            "Scan",
                            "Choose the RenvifenSdk scan",
                            null,
                            DateTime.UtcNow,
                            false,
                            true)));

                    willStartScanningAction.Invoke(displayScanText);
                    var chipIdFromSdk = await RenvifenSdkHelper.Instance.ScanAsync();
                    RenvifenSdkHelper.Instance.ScanTcs = null;
                    chipId = chipIdFromSdk.Result;
                }
                else if (device.IsBLE)
                {
                    // For BLE, the scanning text and StartScanTimer both wait inside
                    // onBleDeviceFound until the LE scan has found the reader.
                    _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                            device.Name,
                            "Choose the standard BLE scan",
                            null,
                            DateTime.UtcNow,
                            false,
                            true)));

                    var result = await StartScanBLE(context, device, () =>
                    {
                        willStartScanningAction.Invoke(displayScanText);
                        StartScanTimer();
                    });
                    chipId = result.Result;
                }
                else
                {
                    // Bluetooth socket read method
                    _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                            device.Name,
                            "Choose the standard scan",
                            null,
                            DateTime.UtcNow,
                            false,
                            true)));

                    // Reads from the BluetoothSocket field left by ConnectBluetoothDevice; a null
                    // field makes ReadSocket return null at once.
                    willStartScanningAction.Invoke(displayScanText);
                    StartScanTimer();
                    chipId = await ReadSocket(BluetoothSocket, device);
                }
            }
            // Stopped on every path, including when device was null and nothing was read.
            StopScanTimer();


            // Timeout is checked first because the countdown's StopEverything(true) also set
            // ProcessInterruptedByUserOrTimeout; without this order a timeout would be reported as
            // a user cancellation.
            if (ScanTimerElapsed)
            {
                _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                        device.Name,
                        "Choose the standard BLE",
                        null,
                        DateTime.UtcNow,
                        false,
                        true)));

                return new TaskResult<ScanHorseStatus>
                {
                    Success = false,
                    Message = "horse_scan_timeout".t(),
                    Result = ScanHorseStatus.Error
                };
            }
            // A blank chip ID after an uninterrupted scan is an Error with a null message; an
            // interruption is ScanCancelled with an empty message.
            if (string.IsNullOrWhiteSpace(chipId) || ProcessInterruptedByUserOrTimeout)
            {
                _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                        device.Name,
                        ProcessInterruptedByUserOrTimeout ? "The user cancels the scan" : "Timeout or chip id is null",
                        null,
                        DateTime.UtcNow,
                        false,
                        true)));

                return new TaskResult<ScanHorseStatus>
                {
                    Success = false,
                    Message = ProcessInterruptedByUserOrTimeout ? "" : null,// Cancelled by user, no message
                    Result = ProcessInterruptedByUserOrTimeout ? ScanHorseStatus.ScanCancelled : ScanHorseStatus.Error
                };
            }

            // Success path: record the scan, then give sound and vibration feedback.
            UpdateLastScan(chipId);

            SoundHelper sh = new SoundHelper(context);
            sh.MakeBipSound();

            VibrationHelper vh = new VibrationHelper();
            vh.Vibrate();

            _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                    device.Name,
                    "Chip id found : " + chipId,
                    null,
                    DateTime.UtcNow,
                    false,
                    true)));

            return new TaskResult<ScanHorseStatus>
            {
                Success = true,
                Message = null,
                Result = ScanHorseStatus.ChipIdFound
            };
        }

        /// <summary>
        /// Does everything - Stops timers, socket reading, stops the scan, clear the current connection...etc
        /// Usually after a cancellation request by the user
        /// </summary>
        public static void StopEverything(bool processInterruptedByUserOrTimeout = false)
        {
            // The argument overwrites the shared flag, so a plain StopEverything() also clears an
            // earlier interruption; timers are cleared next so neither fires again during the
            // stop.
            ProcessInterruptedByUserOrTimeout = processInterruptedByUserOrTimeout;

            ClearConnexionTimer();
            StopScanTimer();
            if (processInterruptedByUserOrTimeout)
            {
                // Do it Asap to prevent crash later
                if (BluetoothSocket?.IsConnected == false)
                {
                    CancelBluetoothSocket();
                }
            }

            // Never throws an exception
            StopReadingBluetoothSocket = true;

            try
            {
                // If Cancel throws, the field is not nulled; otherwise ReadSocket gets a fresh
                // source next time.
                BluetoothSocketCancellationToken?.Cancel();
                BluetoothSocketCancellationToken = null;
            }
            catch (Exception ex)
            {
                // Title: socket might be closed, thrown exception not an issue
                // Common exceptions: ObjectDisposedException, OperationCanceledException
            }

            // Both fire their cancelled callbacks only when the argument is true, which is what
            // completes a pending ConnectBLEDevice or StartScanBLE task with failure.
            StopBLEScan(processInterruptedByUserOrTimeout);

            DisconnectBLEGatt(processInterruptedByUserOrTimeout);
        }

        #region Bluetooth LE

        private static Task<TaskResult> ConnectBLEDevice(BluetoothDevice device)
        {
            // The result comes from the LE scan callbacks: the first match by name counts as
            // connected, while a scan failure or cancellation, including the connection timer's
            // StopEverything(true), completes with failure.
            TaskCompletionSource<TaskResult> tcs = new TaskCompletionSource<TaskResult>();

            if (!IsBluetoothEnabled())
            {
                _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                                    "Connect to BLE device",
                                    "Bluetooth not enable",
                                    null,
                                    DateTime.UtcNow,
                                    false,
                                    true)));
                tcs.TrySetResult(new TaskResult { Success = false, Message = "bluetooth_not_enable".t() });
                return tcs.Task;
            }

            StartConnexionTimer();

            // The found callback stops the scan and records LastUsedDevice; no GATT connection is
            // opened here, StartScanBLE does that at scan time.
            CurrentBluetoothScanCallback = new BLEScanCallback(scanResult =>
            {
                BluetoothDeviceLog btDeviceLog = new BluetoothDeviceLog(
                    device?.Name,
                    "BLE Device Connected",
                    null,
                    DateTime.UtcNow,
                    false,
                    true);

                _ = Task.Run(() => SaveBTScan(btDeviceLog));

                LastUsedDevice = device;
                StopBLEScan();
                ClearConnexionTimer();
                tcs.TrySetResult(new TaskResult { Success = true });
            }, () =>
            {
                BluetoothDeviceLog btDeviceLog = new BluetoothDeviceLog(
                null,
                "BLE Scan Failed",
                null,
                DateTime.UtcNow,
                false,
                true);

                _ = Task.Run(() => SaveBTScan(btDeviceLog));
                StopBLEScan();
                ClearConnexionTimer();
                tcs.TrySetResult(new TaskResult { Success = false });
            }, () =>
            {
                BluetoothDeviceLog btDeviceLog = new BluetoothDeviceLog(
                    null,
                    "BLE Scan Cancelled",
                    null,
                    DateTime.UtcNow,
                    false,
                    true);

                _ = Task.Run(() => SaveBTScan(btDeviceLog));
                // No StopBLEScan here: this callback runs from inside StopBLEScan, which disposes
                // and clears the callback right after.
                ClearConnexionTimer();
                tcs.TrySetResult(new TaskResult { Success = false });
            });

            // Needs DefaultAdapter and its BluetoothLeScanner to be non-null; the check above only
            // proves the adapter is enabled.
            DefaultAdapter.BluetoothLeScanner.StartScan(GetBluetoothScanFilters(device), GetBluetoothScanSettings(), CurrentBluetoothScanCallback);

            return tcs.Task;
        }


        /// <summary>
        /// Connect BLE to initiate a scan.
        /// This method do the connection on its own
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        private static Task<TaskResult<string>> StartScanBLE(Android.Content.Context context, BluetoothDevice device, Action onBleDeviceFound)
        {
            // Result is the chip ID read over GATT; the GATT callback completes it with the chip,
            // or with failure when connected without a chip or when cancelled.
            TaskCompletionSource<TaskResult<string>> tcs = new TaskCompletionSource<TaskResult<string>>();

            CurrentBluetoothGattCallback = new BLEGattCallback(chipId =>
            {
                // Chip id found - The process succedded, return the chipId 
                Console.WriteLine("Chip: " + chipId);
                tcs.TrySetResult(new TaskResult<string> { Success = true, Result = chipId });
            }, () =>
            {
                // Connection established with external device but no chip id - Failure
                // The gatt will close itself automatically
                // This scenario might never happen but keeping it must be handled, so the process does not remain locked
                tcs.TrySetResult(new TaskResult<string> { Success = false });
            }, () =>
            {
                // Connection cancelled
                // Automatically triggered when the gatt connection object is disposed after calling StopBluetoothLEConnectionAndScan()
                tcs.TrySetResult(new TaskResult<string> { Success = false });
            });

            // It's an observer callback object, not an observable
            CurrentBluetoothScanCallback = new BLEScanCallback(a =>
            {
                // Stops and disposes this very scan callback without raising cancellation, since
                // one match is enough to connect.
                StopBLEScan();
                onBleDeviceFound.Invoke();

                // autoConnect is false, so Android attempts a direct connection; the gatt object
                // is kept in a static field so DisconnectBLEGatt can reach it.
                BLEGattCallback.BluetoothGatt = a.ConnectGatt(context, false, CurrentBluetoothGattCallback);
                BLEGattCallback.ListenToBLEConnectedCallback = true; // Mark device as found from this point

                // If a connection GATT is successfully initiated, CurrentBluetoothGattCallback events callbacks will be fired
                if (BLEGattCallback.BluetoothGatt?.Connect() != true)
                {
                    // Connection GATT is not started
                    tcs.SetResult(new TaskResult<string> { Success = false });
                }

            }, () =>
            {
                // Scan failed
                BluetoothDeviceLog btDeviceLog = new BluetoothDeviceLog(
                    null,
                    "BLE Scan Failed",
                    null,
                    DateTime.UtcNow,
                    false,
                    true);

                _ = Task.Run(() => SaveBTScan(btDeviceLog));
                StopBLEScan();
                tcs.SetResult(new TaskResult<string> { Success = false });
            }, () =>
            {
                // Scan cancelled
                BluetoothDeviceLog btDeviceLog = new BluetoothDeviceLog(
                    null,
                    "BLE Scan Cancelled",
                    null,
                    DateTime.UtcNow,
                    false,
                    true);

                _ = Task.Run(() => SaveBTScan(btDeviceLog));

                // Raised by StopBLEScan(true), meaning StopEverything(true) ran before the reader
                // was found.
                tcs.SetResult(new TaskResult<string> { Success = false });
            });

            DefaultAdapter.BluetoothLeScanner.StartScan(GetBluetoothScanFilters(device), GetBluetoothScanSettings(), CurrentBluetoothScanCallback);

            return tcs.Task;
        }

        private static List<ScanFilter> GetBluetoothScanFilters(BluetoothDevice device)
        {
            // One filter on the exact advertised name DeviceNameOnAndroid; devices advertising no
            // name or another name never reach the callback.
            var scanFilters = new List<ScanFilter>();
            scanFilters.Add(new ScanFilter.Builder().SetDeviceName(device.DeviceNameOnAndroid).Build());
            return scanFilters;
        }

        private static ScanSettings GetBluetoothScanSettings()
        {
            // Balanced mode trades scan latency against power; FirstMatch reports each matching
            // device once, when first seen, so each found callback above runs for a single result.
            return new ScanSettings.Builder()
                .SetScanMode(ScanMode.Balanced)
                .SetCallbackType(ScanCallbackType.FirstMatch)
                .Build();
        }

        # region Stop
        private static void StopBLEScan(bool processInterruptedByUser = false)
        {
            // With the flag true, OnScanCancelled runs before Dispose so the cancelled handler can
            // still complete its task.
            if (CurrentBluetoothScanCallback != null)
            {
                DefaultAdapter.BluetoothLeScanner.StopScan(CurrentBluetoothScanCallback);
                // Callback OnScanCancelled is not called automatically when stopScan() is called, so it's manual
                if (processInterruptedByUser)
                {
                    // That will invoke ScanCancelled()
                    CurrentBluetoothScanCallback.OnScanCancelled();
                }
                CurrentBluetoothScanCallback.Dispose();
                CurrentBluetoothScanCallback = null;
            }
        }

        private static void DisconnectBLEGatt(bool callOnCanceled = false)
        {
            if (CurrentBluetoothGattCallback != null)
            {
                // Without the flag, a plain StopEverything() disconnects without calling
                // OnCancelled.
                if (callOnCanceled)
                {
                    // Do it manually, so the timeout exception is not raised
                    CurrentBluetoothGattCallback.OnCancelled();
                }
                CurrentBluetoothGattCallback.Dispose();
            }

            /** Connection GATT must be closed after call to BluetoothGattCallback.OnCancelled()!
             * If disconnect is called first, the callback won't retrieve specific chip id BLE
             * services data.
             * After calling this methodComponent, call disconnect to close the GATT connection
             */
            BLEGattCallback.BluetoothGatt?.Disconnect();

        }
        #endregion

        #endregion

        #endregion

        #region Bluetooth 

        /// <summary>
        /// Finds an already bounded device with its ble name that matches the input name
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        private static Android.Bluetooth.BluetoothDevice FindBoundedBluetoothDeviceByName(string deviceName)
        {
            try
            {
                // Logging only: it lists the trimmed bonded names, and any exception, such as a
                // null list or a device with no name, is swallowed and only skips the log.
                List<string> result = DefaultAdapter.BondedDevices
                    ?.Select(device => device.Name.Trim())
                    .ToList();
                string str = string.Join(", ", result.ToArray());
                _ = Task.Run(() => SaveBTScan(new BluetoothDeviceLog(
                "BondedDevices",
                str,
                null,
                DateTime.UtcNow,
                false,
                    true)));
            }
            catch(Exception ex)
            {

            }

            // Both sides are trimmed before comparing, so " ReaderA " matches "ReaderA";
            // deviceName must be non-null. Returns null when nothing matches or BondedDevices is
            // null.
            return DefaultAdapter.BondedDevices
                ?.FirstOrDefault(device => device.Name?.Trim() == deviceName.Trim());
        }

        /// <summary>
        /// As i discovered, Xamarin wrongly binds the BluetoothDevice "CreateRfcommSocketToServiceRecord" method, making it return null
        /// The app stays locked on infinite "connection in progress"
        /// Use reflection (Invoking a method from its name with the Java.Lang.Reflect library) to perfom the method we need
        /// https://forums.xamarin.com/discussion/143653/bluetooth-createrfcommsockettoservicerecord-returns-null-with-sockettype-rfcomm
        /// </summary>
        /// <returns></returns>
        private static BluetoothSocket CreateBluetoothSocket(Android.Bluetooth.BluetoothDevice bluetoothDevice)
        {
            // Calls the Java method createRfcommSocket(int) by reflection on channel 1; the
            // argument 1 is wrapped as a Java object for Invoke and the result is cast back to
            // BluetoothSocket.
            return (BluetoothSocket)bluetoothDevice.Class.GetMethod(
                    "createRfcommSocket",
                    new Java.Lang.Class[] { Java.Lang.Integer.Type })
                .Invoke(bluetoothDevice, 1);
        }

        private static async Task<bool> ConnectSocket(BluetoothSocket socket)
        {
            var success = false;

            // Keeps retrying on IOException; the loop ends only on success or on
            // ObjectDisposedException, which is how it ends after StopEverything(true) disposes
            // the unconnected socket.
            while (true)
            {
                try
                {
                    await socket.ConnectAsync();
                    success = true;
                }
                catch (Java.IO.IOException exception)
                {
                    // Title: not really an issue, it will retries to establish connection
                    // Common exception: variation of "IOException:Try". I.e: "IOException:Try socket fallback: could not connect: 133 (read() failed, socket might closed or timeout, read ret:-1), > socket
                    // Happened with: V8M, L2-L4 Bluetooth, Easy Scan BLE, Legacy
                    continue;
                }
                catch (ObjectDisposedException exception)
                {
                    // Title: socket disposed while trying to connect
                    // Common exception: Cannot access a disposed object. Object name: 'BluetoothSocket'.
                    // Happened with V8M with L2-L4 bluetooth
                    break;
                }
                // Reached after a successful connect.
                break;
            }
            return success;
        }

        private static async Task<string> ReadSocket(BluetoothSocket socket, BluetoothDevice device)
        {
            // A null device or socket returns null, which Scan treats as no chip found.
            if (device == null || socket == null)
            {
                return null;
            }

            StopReadingBluetoothSocket = false;

            BluetoothSocketCancellationToken = new CancellationTokenSource();
            var socketInputStream = socket.InputStream;
            // The 1024-byte buffer is reused by every read, and each read decodes only the bytes
            // it received.
            var buffer = new byte[1024];
            var filteredData = "";
            var allDataReceived = "";

            // One log object is reused and saved after every read, so each stored entry holds the
            // raw data received so far; saves run asynchronously and may serialise a later state
            // of the same object.
            var btDeviceLog = new BluetoothDeviceLog(
                device.Name,
                null,
                null,
                DateTime.UtcNow,
                Device.RuntimePlatform == Device.iOS,
                Device.RuntimePlatform == Device.Android);

            // Reads until at least 12 characters have passed the filters: if one read contributes
            // 8 characters the length is 8 and reading goes on, and a second contributing 7 makes
            // 15 and ends the loop.
            while (filteredData.Length <= 11)
            {
                // socketInputStream already closed but socket and its input stream still null
                // CancellationToken not working
                // Sleep hack does not work
                int bytes;
                try
                {
                    ValueTask<int> valueTaskBytes = socketInputStream.ReadAsync(buffer, BluetoothSocketCancellationToken.Token);
                    bytes = await valueTaskBytes;
                }
                catch (Java.IO.IOException e)
                {
                    // An IOException, for instance once CancelBluetoothSocket closes the socket
                    // mid-read, ends the session: the raw data is logged and reported to
                    // Crashlytics, then null is returned.
                    btDeviceLog.RawDataScanned = allDataReceived;
                    _ = Task.Run(() => SaveBTScan(btDeviceLog));
                    var dataReceivedFromScanHorseException = new DataReceivedFromScanHorseException(allDataReceived);
                    FirebaseCrashlytics.Instance.RecordException(dataReceivedFromScanHorseException);
                    return null;
                }

                if (StopReadingBluetoothSocket)
                {
                    // Check after reading data so that the scan process is not locked on Task.Delay
                    return null;
                }

                // Each chunk is decoded on its own with Encoding.Default and appended to the raw
                // log before filtering.
                var data = Encoding.Default.GetString(buffer, 0, bytes);
                allDataReceived += data;

                btDeviceLog.RawDataScanned = allDataReceived;
                _ = Task.Run(() => SaveBTScan(btDeviceLog));

                // Space removal for some brands (i.e Viseo)
                data = data.Replace(" ", "");

                // Title: Several matching strings
                // Example: 75983445 261
                // 75983445 is a microchip, 261 is the reader version. To get only microchip, we need to select the right group
                
                foreach (RegexScan regexScanItem in device.RegexList)
                {
                    // Patterns are tried in order against this chunk only; the first match appends
                    // its configured group and stops the search, and a chunk that no pattern
                    // matches adds nothing.
                    try
                    {
                        var match = Regex.Match(data, regexScanItem.Pattern);
                        // So no match, we continue to use the next regex filter, default value is blank
                        if (match.Success == true)
                        {
                            // Matches accumulate across reads, so an ID split over two chunks is
                            // joined here.
                            filteredData += match.Groups[regexScanItem.Group].Value;
                            break;
                        }
                    }
                    catch (Exception rx)
                    {
                        // Malformed regex query
                        System.Console.WriteLine("Regex exception: " + rx.Message);
                        // A pattern that fails to parse logs the raw data and rethrows, so the
                        // exception leaves ReadSocket and Scan instead of producing null.
                        btDeviceLog.RawDataScanned = allDataReceived;
                        _ = Task.Run(() => SaveBTScan(btDeviceLog));
                        throw rx;
                    }

                }
            }

            // Both raw and filtered data are logged; the returned string is everything the
            // patterns matched, which can exceed one ID's length.
            btDeviceLog.RawDataScanned = allDataReceived;
            btDeviceLog.SuccessDataScanned = filteredData;
            _ = Task.Run(() => SaveBTScan(btDeviceLog));

            return filteredData;
        }

        /// <summary>
        /// Closes and releases the current Bluetooth socket, which interrupts a pending ReadSocket()
        /// Prevents issue where ReadSocket() would always find a result EVERYTIME when we approach the horse's microchip
        /// This would result into final scans that would have a bit of additional character from previous scans
        /// </summary>
        private static void CancelBluetoothSocket()
        {
            // A second call finds null and does nothing; ConnectSocket and ReadSocket hold their
            // own reference, so they see the closed and disposed socket rather than null.
            if (BluetoothSocket != null)
            {
                BluetoothSocket.Close();
                BluetoothSocket.Dispose();
                BluetoothSocket = null;
            }
        }



        #endregion

        #region Socket Timers

        private static void StartConnexionTimer()
        {
            // Any previous timer is disposed first so only one can fire, and the flag is reset for
            // this attempt.
            ClearConnexionTimer();
            ConnexionTimerElapsed = false;

            // 10000 ms is 10 s; with AutoReset false it fires once.
            ConnexionTimer = new Timer(10000);
            ConnexionTimer.AutoReset = false;


            // System.Timers raises Elapsed on a thread-pool thread, so this StopEverything runs
            // alongside the awaiting connection code.
            ConnexionTimer.Elapsed += (sender, e) =>
            {
                ConnexionTimerElapsed = true;
                StopEverything(true);
            };
            ConnexionTimer.Enabled = true;
        }

        public static void ClearConnexionTimer()
        {
            // Stops, disposes and nulls, so a repeated call does nothing.
            ConnexionTimer?.Stop();
            ConnexionTimer?.Dispose();
            ConnexionTimer = null;
        }
        #endregion
        public static bool BluetoothConnected
        {
            get => _bluetoothConnected;
            set
            {
                _bluetoothConnected = value;
                // One event per write, with no comparison against the previous value.
                if (value)
                {
                    OnConnectedEvent?.Invoke(null, null);
                }
                else
                {
                    OnDisconnectedEvent?.Invoke(null, null);
                }
            }
        }

        // Scan Timer
        public static readonly byte[] RealTrace_RT100_V8_StartScanningCommand = { 0xFE, 0x00, 0x08, 0x0F, 0xFE, 0x01 };
        /// <summary>
        /// Scan countdown state: ScanTimerRemainingTime drops by
        /// Config.ScanReadTimeoutUpdateInterval on each interval tick.
        /// </summary>
        private static Timer ScanIntervalTimer;
        private static TimeSpan ScanTimerRemainingTime;

        private static void StopScanTimer()
        {
            ScanIntervalTimer?.Stop();
            ScanIntervalTimer?.Dispose();
            ScanIntervalTimer = null;
        }

        private static void OnScanTimerIntervalElapsed()
        {
            ScanTimerRemainingTime -= Config.ScanReadTimeoutUpdateInterval;
            // Fires only on an exact zero: 10 s remaining with a 1 s interval reaches zero on the
            // tenth tick.
            if (ScanTimerRemainingTime == TimeSpan.Zero)
            {
                OnScanTimerReachedZero();
            }
        }

        /// <summary>
        /// Stops everything after timeout
        /// </summary>
        private static void OnScanTimerReachedZero()
        {
            BluetoothDeviceLog btDeviceLog = new BluetoothDeviceLog(
                null,
                "Scan Timeout",
                null,
                DateTime.UtcNow,
                false,
                true);

            _ = Task.Run(() => SaveBTScan(btDeviceLog));
            // Set before StopEverything(true) so that when the stop ends the pending read or BLE
            // task, Scan already sees the timeout.
            ScanTimerElapsed = true;
            StopEverything(true);
        }

        /// <summary>
        /// Keep API logic - Get the latest Scan from a Horse and place it into the current horse
        /// </summary>
        /// <param name="horseFromAPI"></param>
        public static void ReplaceLocalScanWithAPILastScan(Horse horseFromAPI)
        {
            if (horseFromAPI != null)
            {
                if (horseFromAPI.Scans?.Count > 0)
                {
                    Scan newScan = null;
                    foreach (Scan scan in horseFromAPI.Scans)
                    {
                        // On the first pass newScan is null, the lifted comparison is false and
                        // the scan is taken; afterwards the pick is kept only when the next scan
                        // is strictly earlier. For dates 3, 1, 5 the pick goes 3, 3, 5, and equal
                        // dates resolve to the later one in the list.
                        newScan = scan.ScanDateTimeUTC < newScan?.ScanDateTimeUTC ? newScan : scan;
                    }

                    LastScan = newScan;
                    // The API's Scan object is modified in place: its Microchip is overwritten
                    // with the horse's MicrochipID.
                    LastScan.Microchip = horseFromAPI.MicrochipID;
                    return;
                }
            }

            // Reached for a null horse or one without scans; LastScan is left unchanged.
            Console.WriteLine("No scans retrieved");
        }

        public static void UpdateLastScan(string horseChipId)
        {
            // Blank IDs are ignored, leaving LastScan as it was.
            if (string.IsNullOrWhiteSpace(horseChipId))
            {
                return;
            }

            // LastUsedDevice and ScanLocation must be non-null here; the time is the current local
            // time converted to UTC.
            BluetoothDevice connectedDevice = LastUsedDevice;
            LastScan = new Scan()
            {
                DeviceId = connectedDevice.Name,
                GpsLat = ScanLocation.Latitude,
                GpsLng = ScanLocation.Longitude,
                LocationCity = ScanLocation.City,
                LocationCountry = ScanLocation.Country,
                Microchip = horseChipId,
                ScanDateTimeUTC = DateTime.Now.ToUniversalTime()
            };
        }

        public static async Task<List<BluetoothDeviceLog>> GetSavedBTScanLogs()
        {
            try
            {
                // The whole log list is one JSON string; missing or blank storage gives an empty
                // list, as does any read or parse error.
                var serializedBTLogs = await SecureStorage.GetAsync(MicrochipReadersLogsKey);
                if (string.IsNullOrWhiteSpace(serializedBTLogs))
                {
                    return new List<BluetoothDeviceLog>();
                }
                // JSON null yields a null list, which SaveBTScan checks for.
                var deserializedSDKLogs = JsonConvert.DeserializeObject<List<BluetoothDeviceLog>>(serializedBTLogs);

                return deserializedSDKLogs;
            }
            catch(Exception ex)
            {
                Console.WriteLine($"HORSE APP Exception : Exception on GetSavedBTScanLogs");
                return new List<BluetoothDeviceLog>();
            }
        }

        /// <summary>
        /// Serialises SaveBTScan's read-append-write so concurrent fire-and-forget saves do not
        /// overwrite each other's entries; initial and maximum count are both 1.
        /// </summary>
        public static System.Threading.SemaphoreSlim Semaphore = new System.Threading.SemaphoreSlim(1, 1);

        public static async Task SaveBTScan(BluetoothDeviceLog btDeviceLog)
        {
            // Held for the whole read-modify-write; the steps below catch their own exceptions, so
            // the Release at the end is reached.
            await Semaphore.WaitAsync();

            var savedBTLogs = await GetSavedBTScanLogs();
            // A null or empty list starts fresh with only this entry; otherwise the entry is
            // appended and the full list is rewritten.
            if (savedBTLogs != null && savedBTLogs.Any())
            {
                try
                {
                    savedBTLogs.Add(btDeviceLog);
                }
                catch (Exception ex)
                {
                    savedBTLogs = new List<BluetoothDeviceLog>() { btDeviceLog };
                    Console.WriteLine($"HORSE APP Exception : Exception on SaveBTScan, the bt device logs was reset with the last BT scanned");
                }
            }
            else
            {
                savedBTLogs = new List<BluetoothDeviceLog>() { btDeviceLog };
            }

            try
            {
                await SecureStorage.SetAsync(MicrochipReadersLogsKey, JsonConvert.SerializeObject(savedBTLogs));
            }
            catch (Exception ex)
            {
                Console.WriteLine($"HORSE APP Exception : Save microchip readers log error");
            }

            Semaphore.Release();
        }

        public static bool ClearBTScanLogs()
        {
            try
            {
                // Remove reports whether the key existed and was removed; any exception returns
                // false.
                return SecureStorage.Remove(MicrochipReadersLogsKey);
            }
            catch(Exception ex)
            {
                Console.WriteLine($"Error on Clear BT Scan Logs");
                return false;
            }
        }
    }
}
