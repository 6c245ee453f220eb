/*
 * Declares the service contract for scanning horses by chip reader, Bluetooth device or QR code,
 * and for recording a scan made without a chip ID, with ScanHorseResult holding the outcome of a
 * scan. The default PostScanWithoutChipID overload turns the callback version into an awaitable
 * TaskResult.
 */
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Enums;
using static DalviZo.Scan;
using System;
using System.Threading.Tasks;

namespace DorlaDex.Interfaces
{
    public interface IScanHorseService
    {
        void CancelConnection(BluetoothDevice bluetoothDevice);
        Task<TaskResult> ConnectToBluetoothOrBleDevice(BluetoothDevice bluetoothDevice, Action hideConnectionLoader);
        Task<TaskResult> DisconnectFromBluetoothOrBleDevice(BluetoothDevice bluetoothDevice);

        /// <summary>
        /// onScanFinished receives a ScanHorseResult; the optional latitude and longitude
        /// parameters let a caller supply coordinates.
        /// </summary>
        void ScanHorse(Func<ScanHorseResult, bool> onScanFinished, string chipIdReceivedByDevice = null, double? fakeLatitude = null, double? fakeLongitude = null, Action overrideHorseScannedAction = null);

        void OpenManageExternalReadersPage();

        void ScanAndRetrieveHorse(int showUid, Action<Horse> horseRetrievedAction, string chipIdReceivedByDevice = null);

        /// <summary>
        /// The task completes when a callback fires. Success gives Success true and the horse.
        /// Error sets only Message, so Success keeps its default.
        /// </summary>
        Task<TaskResult<Horse>> PostScanWithoutChipID(
            Show show, int horseUid, UnableToScanEnum? unableToScanReason, LocationMethodEnum locationMethodEnum, MovementTypeEnum? movementType = null)
        {
            TaskCompletionSource<TaskResult<Horse>> tcs = new TaskCompletionSource<TaskResult<Horse>>();

            // The Task returned by the callback overload isn't awaited here; the outcome comes
            // only through the two callbacks.
            PostScanWithoutChipID(show, horseUid, unableToScanReason, locationMethodEnum, horse =>
            {
                tcs.SetResult(new TaskResult<Horse> { Success = true, Result = horse });
            }, () =>
            {
                tcs.SetResult(new TaskResult<Horse> { Message = "error_occurred".t() });
            }, movementType);

            return tcs.Task;
        }

        Task PostScanWithoutChipID(
            Show show, int horseUid, UnableToScanEnum? unableToScanReason, LocationMethodEnum locationMethodEnum,
            Action<Horse> onSuccess, Action onError, MovementTypeEnum? movementType = null);

        Task ScanQRCode(int showUid, Action<Horse> horseScannedAction);


    }

    /// <summary>
    /// Latitude and Longitude are nullable, so a result may carry no position; ErrorMessage
    /// describes a failed scan.
    /// </summary>
    public class ScanHorseResult
    {
        public ScanHorseStatus Status;
        public string ErrorMessage;
        public string ChipID;
        public double? Latitude;
        public double? Longitude;
    }
}
