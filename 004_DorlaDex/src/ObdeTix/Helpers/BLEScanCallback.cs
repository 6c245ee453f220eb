using System;
using Android.Bluetooth.LE;

namespace ObdeTix.Helpers
{
    /// <summary>
    /// Hands the BLE scan outcome to BluetoothHelper: the reader found, the scan failed, or the scan
    /// was cancelled (raised by hand, Android does not report it).
    /// </summary>
    public class BLEScanCallback : ScanCallback
    {
        readonly Action<Android.Bluetooth.BluetoothDevice> _deviceFound;
        readonly Action _scanFailed;
        readonly Action _scanCancelled;

        public BLEScanCallback(Action<Android.Bluetooth.BluetoothDevice> deviceFound, Action scanFailed, Action scanCancelled)
        {
            _deviceFound = deviceFound;
            _scanFailed = scanFailed;
            _scanCancelled = scanCancelled;
        }

        public override void OnScanResult(ScanCallbackType callbackType, ScanResult result)
        {
            base.OnScanResult(callbackType, result);
            _deviceFound?.Invoke(result.Device);
        }

        public override void OnScanFailed(ScanFailure errorCode)
        {
            base.OnScanFailed(errorCode);
            _scanFailed?.Invoke();
        }

        public void OnScanCancelled()
        {
            _scanCancelled?.Invoke();
        }
    }
}
