/*
 * Android implementation of the shared horse-scanning service: it drives Bluetooth reader
 * connections through BluetoothHelper, starts microchip scans in the horse details activity, and
 * looks horses up by chip, by horse id or by QR barcode. Scan results pass through a callback
 * whose bool is returned to the scanning activity, and a successful scan triggers a search with
 * the last Bluetooth scan's chip and GPS data. A horse found by chip or id is kept in
 * CurrentHorse. When no reader has been used yet or a scan asks for reader configuration, the
 * manage-readers page is pushed through the navigation service after that service is given this
 * class's activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using ObdeTix;
using VallaVel;
using VallaVel.DependencyServices;
using static DalviZo.API;
using DorlaDex.Interfaces;
using Google.Android.Material.Snackbar;
using Plugin.CurrentActivity;
using System.Net;
using BluetoothAdapter = Android.Bluetooth.BluetoothAdapter;
using BluetoothSocket = Android.Bluetooth.BluetoothSocket;
using DalviZo;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DorlaDex.Pages;
using DalviZo.Enums;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using DalviZo.Services;

[assembly: Xamarin.Forms.Dependency(typeof(VallaVel.DependencyServices.ScanHorseService))]
namespace VallaVel.DependencyServices
{
    public class ScanHorseService : IScanHorseService
    {

        /// <summary>
        /// Captured from MainActivity.Instance when the service is created and not refreshed later.
        /// </summary>
        public FragmentActivity CurrentActivity = MainActivity.Instance;

		Horse CurrentHorse;

		INativeNavigationService NativeNavigationService => Xamarin.Forms.DependencyService.Get<INativeNavigationService>();
		INativeFeaturesService NativeFeaturesService => Xamarin.Forms.DependencyService.Get<INativeFeaturesService>();

        public void CancelConnection(BluetoothDevice bluetoothDevice)
        {
			BluetoothHelper.CancelConnection(bluetoothDevice);
		}

        public Task<TaskResult> ConnectToBluetoothOrBleDevice(BluetoothDevice bluetoothDevice, Action hideConnectionLoader)
        {
			return BluetoothHelper.ConnectToDevice(CurrentActivity, bluetoothDevice, hideConnectionLoader);
		}

		public Task<TaskResult> DisconnectFromBluetoothOrBleDevice(BluetoothDevice bluetoothDevice)
        {
			return BluetoothHelper.DisconnectFromBluetoothOrBleDevice(CurrentActivity, bluetoothDevice);
		}

		public void ScanHorse(Func<ScanHorseResult, bool> onScanFinished, string chipIdReceivedByDevice = null, double? fakeLatitude = null, double? fakeLongitude = null, Action overrideHorseScannedAction = null)
        {
			// With no previously used reader there is nothing to scan with, so the reader
			// management page opens instead.
			if (BluetoothHelper.BluetoothReaderHelper.LastUsedDevice != null)
			{
                StartScanHorseActivity((scanHorseResult) => {
                    // A request for reader configuration is handled here by returning false and
                    // opening the readers page after 200 ms on a background task; other results go
                    // to the caller, giving true when no callback was passed.
                    if (scanHorseResult.Status == ScanHorseStatus.AskForReaderConfiguration)
                    {
						Task.Run(async () => {
							await Task.Delay(200);
							OpenManageExternalReadersPage();
						});
						return false;
                    }
                    else
                    {
						return onScanFinished?.Invoke(scanHorseResult) ?? true;
                    }
				}, chipIdReceivedByDevice, fakeLatitude, fakeLongitude);
			}
			else
			{
				OpenManageExternalReadersPage();
			}
		}

		/// <summary>
		/// PushPage creates fragments from CurrentActivity, so both services are pointed at this
		/// activity first; the push is posted to the UI thread because callers may be on a
		/// background task, as in ScanHorse.
		/// </summary>
		public void OpenManageExternalReadersPage()
		{
			(NativeNavigationService as NativeNavigationService).CurrentActivity = CurrentActivity;
			(NativeFeaturesService as NativeFeaturesService).CurrentActivity = CurrentActivity;
            CurrentActivity.RunOnUiThread(() =>
            {
				NativeNavigationService.PushPage(new ManageExternalReadersPage(), "manage_external_readers".t());
            });
		}

		public void ScanAndRetrieveHorse(int showUid, Action<Horse> horseRetrievedAction, string chipId = null)
		{
			// Without a chip id, a last reader whose uppercased name contains the IsoMax
			// identifier only gets a warning and no scan; a null device or name counts as not
			// matching.
			if (string.IsNullOrWhiteSpace(chipId) &&
				(BluetoothHelper.BluetoothReaderHelper.LastUsedDevice?.DeviceNameOnAndroid?.ToUpper()?.Contains(BluetoothHelper.IsoMaxIdentifier)).GetValueOrDefault())
			{
				(NativeFeaturesService as NativeFeaturesService).ShowAlertView(null, AndroidUtils.T("isomax_warning_message"));
			}
			else
			{
				// On success the horse is fetched from the last Bluetooth scan and false is
				// returned; any other result, including null, returns true.
				ScanHorse((ScanHorseResult result) =>
				{
					if (result != null && result.Status == ScanHorseStatus.Success)
					{
						GetHorseFromScan(showUid, horseRetrievedAction);
						return false;
					}

					return true; //Let the native view handle the error
				}, chipId);
			}
		}

		public async Task PostScanWithoutChipID(Show show, int horseUid, UnableToScanEnum? unableToScanReason, LocationMethodEnum locationMethodEnum, Action<Horse> onSuccess, Action onError, DalviZo.Scan.MovementTypeEnum? movementType = null)
		{
			// Refreshes BluetoothHelper.ScanLocation so the search carries current coordinates;
			// the chip id is null, and the horse is identified by horseUid and the optional show.
			await BluetoothHelper.UpdateLocation();
			var scanLocation = BluetoothHelper.ScanLocation;

			ObdeTix_Application.Instance.HorseService.SearchHorseWithChipID(null, scanLocation.Latitude.Value, scanLocation.Longitude.Value,
				scanLocation.Country, scanLocation.City, null, horseUid, show?.ShowUid, unableToScanReason, locationMethodEnum, horse =>
				{
					this.CurrentHorse = horse;
					onSuccess?.Invoke(horse);
				}, httpStatusCode =>
				{
					Snackbar.Make(this.CurrentActivity.FindViewById(Android.Resource.Id.Content), AndroidUtils.T("error_occurred"), Snackbar.LengthLong).Show();
					onError?.Invoke();
				}, movementType);
		}

		public async Task ScanQRCode(int showUid, Action<Horse> horseScannedAction)
		{
			PonyMeasurementHelper ponyMeasurementHelper = new PonyMeasurementHelper(CurrentActivity, null, new SoundHelper(CurrentActivity), new VibrationHelper());
			ponyMeasurementHelper.ReadQRCode(horseBarcode =>
			{
				// Only a non-empty barcode is looked up, after a 500 ms delay and on the UI
				// thread; an empty one is ignored.
				if (!string.IsNullOrWhiteSpace(horseBarcode))
				{
					(NativeFeaturesService as NativeFeaturesService).CurrentActivity = CurrentActivity;
					new Handler().PostDelayed(() =>
					{
						CurrentActivity.RunOnUiThread(() =>
						{
							bool canceled = false;
							// The cancel button only sets a flag, so the request still completes,
							// but its result or error is dropped once the loader is hidden.
							this.NativeFeaturesService.ShowLoaderOnMainThread(AndroidUtils.T("cancel"), () => {
								canceled = true;
							});
							API.Instance.GetHorseByBarcode(horseBarcode, horse =>
							{
								this.NativeFeaturesService.HideLoaderOnMainThread();
								if (canceled)
									return;
								horseScannedAction?.Invoke(horse);
							},
							(isForbidden, errorDetails) =>
							{
								this.NativeFeaturesService.HideLoaderOnMainThread();
								if (canceled)
									return;
								// Forbidden access gets a fixed localized message, and other
								// failures show the returned error details.
								Config_And.ShowAlertView(null, isForbidden ? "error_horse_access_forbidden".t() : errorDetails, CurrentActivity);
							});
						});
					}, 500);
				}
			}, () =>
			{
				// Called when camera permission is missing: the alert's action asks for the
				// permission again.
				Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
				{
					Config_And.ShowAlertView(null, "camera_no_permission".t(), CurrentActivity, () =>
					{
						ponyMeasurementHelper.RequestCameraPermission();
					}, true);
				});
			});
		}

		private void GetHorseFromScan(int showUid, Action<Horse> horseRetrievedAction)
		{
			var bluetoothOrBleScan = BluetoothHelper.LastScan;
			ObdeTix_Application.Instance.HorseService.SearchHorseWithChipID(bluetoothOrBleScan.Microchip, bluetoothOrBleScan.GpsLat.Value, 
				bluetoothOrBleScan.GpsLng.Value, bluetoothOrBleScan.LocationCountry, bluetoothOrBleScan.LocationCity, 
				bluetoothOrBleScan.DeviceId, null, showUid, null, LocationMethodEnum.Scan, (horse) =>
				{
					CurrentHorse = horse;
					horseRetrievedAction?.Invoke(horse);
				}, (httpStatusCode) => 
				{
					// A 404 means the scanned chip matched no horse; any other status gets the
					// generic error message.
					string message = httpStatusCode == HttpStatusCode.NotFound ? AndroidUtils.T("chip_not_match") : AndroidUtils.T("error_occurred");
					Snackbar.Make(this.CurrentActivity.FindViewById(Android.Resource.Id.Content), message, Snackbar.LengthLong).Show();
				});
		}

		private void StartScanHorseActivity(Func<ScanHorseResult, bool> onScanFinished, string chipIdReceivedByDevice = null, double? fakeLatitude = null, double? fakeLongitude = null)
        {
			// A scan runs only when the captured activity is a
			// HorseDetailsAndDocumentListActivity; otherwise the callback gets an Error result at
			// once, on the calling thread.
			if (this.CurrentActivity is HorseDetailsAndDocumentListActivity horseDetailsListActivity)
			{
				this.CurrentActivity.RunOnUiThread(() =>
				{
					horseDetailsListActivity.StartScanHorseActivity(onScanFinished, chipIdReceivedByDevice, fakeLatitude, fakeLongitude);
				});
            }
            else
            {
				onScanFinished?.Invoke(new ScanHorseResult { Status = ScanHorseStatus.Error });
            }
		}
	}
}
