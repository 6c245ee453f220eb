using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using DalviZo;
using DorlaDex.Interfaces;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using VallaVel.Helpers;

namespace VallaVel
{
    /// <summary>
    /// Reads a microchip with the external reader: locates the device, connects the reader if
    /// needed and scans. The outcome goes back to the caller (request code 2) as extras: ChipId
    /// with ScanLocationLatitude / ScanLocationLongitude, or ScanError (message), ScanCancelled,
    /// or StartReaderConfiguration when no reader can be used.
    /// </summary>
    [Activity(Label = "ScanHorseActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ScanHorseActivity : BaseActivity
    {
        TextView _statusText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ScanHorse);

            _statusText = FindViewById<TextView>(Resource.Id.scanStatusText);
            FindViewById<Button>(Resource.Id.scanCancelButton).Click += (sender, e) => CancelScan();

            Scan();
        }

        async void Scan()
        {
            var scanResult = await BluetoothHelper.ConnectAndScan(this,
                () => ShowStatus("retrieving_location".t()),
                () => ShowStatus("connecting_reader".t()),
                ShowStatus);

            var data = new Intent();
            switch (scanResult.Result)
            {
                case ScanHorseStatus.ChipIdFound:
                    var lastScan = BluetoothHelper.LastScan;
                    data.PutExtra("ChipId", lastScan.Microchip);
                    data.PutExtra("ScanLocationLatitude", lastScan.GpsLat ?? 0);
                    data.PutExtra("ScanLocationLongitude", lastScan.GpsLng ?? 0);
                    break;
                case ScanHorseStatus.AskForReaderConfiguration:
                    data.PutExtra("StartReaderConfiguration", true);
                    break;
                default:
                    // An empty message means the user or a timeout stopped the scan: nothing to
                    // tell. No message at all is an unexplained failure.
                    if (scanResult.Message == "")
                        data.PutExtra("ScanCancelled", true);
                    else
                        data.PutExtra("ScanError", scanResult.Message ?? "error_occurred".t());
                    break;
            }
            SetResult(Result.Ok, data);
            Finish();
        }

        void ShowStatus(string text)
        {
            RunOnUiThread(() => _statusText.Text = text);
        }

        void CancelScan()
        {
            // Stopping makes ConnectAndScan return, which then closes this screen as cancelled. An SDK
            // reader is not stopped by it: its pending connection and scan end as failed instead.
            BluetoothHelper.StopEverything(true);
            var device = BluetoothHelper.LastUsedDevice;
            if (device == null)
                return;
            BluetoothHelper.CancelConnection(device);
            var stopped = new TaskResult<string> { Success = false };
            switch (device.SdkType)
            {
                case SdkType.V8MSDK:
                    V8mSdkHelper.Instance.ScanTcs?.TrySetResult(stopped);
                    break;
                case SdkType.Valbelio:
                    ValbelioSdkHelper.Instance.ScanTcs?.TrySetResult(stopped);
                    break;
                case SdkType.OmniMax:
                    RenvifenSdkHelper.Instance.ScanTcs?.TrySetResult(stopped);
                    break;
            }
        }

        public override void OnBackPressed()
        {
            CancelScan();
        }
    }
}
