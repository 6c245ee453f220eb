/*
 * Drives a pony height measurement screen: camera permission and QR scanning through
 * BarcodeHelper, validation and digit-splitting of heights, photos from the native service, and
 * the web calls that fetch session limits and send the measurement. PonyMeasurementSessionOngoing
 * should run before SendPonyMeasurementAsync, because it overwrites the pony height limits that
 * IsMeasuredIn, and so the sending, relies on; without it the defaults of 149.9 shod and 148.9
 * unshod apply. A local ten-minute timer is kept separately: StartLocalMeasurementSession records
 * a start, and periodic OnLocalMeasurementTimerInterval calls raise one beep and vibration once it
 * runs out.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using ObdeTix.Extensions;
using DalviZo;
using static DalviZo.API;
using DorlaDex;
using DorlaDex.Interfaces;
using Google.Android.Material.Snackbar;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.CurrentActivity;
using System.Timers;
using Java.Lang;
using View = Android.Views.View;
using VallaVel;
using CrossUtils = VallaVel.AndroidUtils;
using static ObdeTix.Extensions.StringExtensions;
using System.Globalization;
using Timer = System.Timers.Timer;

namespace ObdeTix.Helpers
{
    public class PonyMeasurementHelper
    {

        private static readonly TimeSpan localMeasurementSessionDuration = new TimeSpan(0, 10, 0);
        /// <summary>
        /// 1 second plus 500 milliseconds, so 1.5 seconds.
        /// </summary>
        private static readonly TimeSpan localMeasurementSessionVibrationDuration = new TimeSpan(0, 0, 0, 1, 500);

        /// <summary>
        /// Starting height in cm for a new view holder; it lies under both pony limits.
        /// </summary>
        public const double PonyDefaultHeight = 147;
        public const bool ShoedDefaultValue = true;
        public const string MeasurementUnitText = "cm";
        public const bool EnableQRCode = true;

        /// <summary>
        /// Translated once when the type is initialised, so it keeps the language active at that
        /// moment.
        /// </summary>
        public static string StickerSerialNumberPlaceholder = "stickerSerialNumber".t();

        readonly Activity activity;
        readonly View currentView;
        public readonly SoundHelper soundHelper;
        public readonly VibrationHelper vibrationHelper;
        /// <summary>
        /// Null until StartLocalMeasurementSession runs; the elapsed time is zero while it is null.
        /// </summary>
        DateTime? localMeasurementSessionStartDateTime = null;
        /// <summary>
        /// Set on the first interval past the limit and reset nowhere in this class, so each helper
        /// beeps at most once.
        /// </summary>
        bool localMeasurementSessionHasBeeped = false;
        public bool LocalMeasurementSessionReachedMax { get; private set; }

        private const int PhotoCompressionQuality = 90;

        /// <summary>
        /// Chains to the two-argument constructor first; only this constructor sets activity and
        /// currentView, which ReadQRCode and RequestCameraPermission use.
        /// </summary>
        public PonyMeasurementHelper(Activity activity, View currentView, SoundHelper soundHelper, VibrationHelper vibrationHelper) : this(soundHelper, vibrationHelper)
        {
            this.activity = activity;
            this.currentView = currentView;
        }
        
        public void ReadQRCode(Action<string> onScanned, Action needPopupPermissions = null)
        {
            // Request code 1 goes with every permission request; the grant result is delivered to
            // the activity, so this method does not start a scan after the user accepts.
            var Permissions = new List<string> { Android.Manifest.Permission.Camera };

            // Three paths: if permission is already granted, the scan starts at once; after an
            // earlier denial, an explanation is shown first; otherwise the system dialog is
            // requested directly.
            if (activity.CheckSelfPermission(Android.Manifest.Permission.Camera) == Android.Content.PM.Permission.Granted)
            {
                StartScan(onScanned);
            }
            else if (activity.ShouldShowRequestPermissionRationale(Android.Manifest.Permission.Camera))
            {
                // A caller-supplied callback replaces the default indefinite snackbar, whose OK
                // action requests the permission again.
                if (needPopupPermissions != null)
                {
                    needPopupPermissions?.Invoke();
                }
                else
                {
                    Snackbar.Make(currentView, activity.GetString(Resource.String.cameraPermissionRequest), Snackbar.LengthIndefinite)
                            .SetAction(CrossUtils.T("ok"), v => { activity.RequestPermissions(Permissions.ToArray(), 1); }
                            ).Show();
                }
            }
            else
            {
                activity.RequestPermissions(Permissions.ToArray(), 1);
            }
        }
        public void RequestCameraPermission()
        {
            var Permissions = new List<string> { Android.Manifest.Permission.Camera };

            activity.RequestPermissions(Permissions.ToArray(), 1);
        }

        private async void StartScan(Action<string> onScanned)
        {
            // The overlay draws a line as the scanner target.
            var customOverlay = new ZXingCustomOverlay(activity, ZXingCustomOverlay.ScannerTargetType.Line);

            string scanResult = await BarcodeHelper.ScanBarcode(activity, customOverlay);
            // onScanned also runs with null when the scan yields no result, so callbacks must
            // handle null.
            onScanned?.Invoke(scanResult);
        }

        /// <summary>
        /// Resolved from DependencyService on every access, not cached.
        /// </summary>
        INativeFeaturesService _nativeFeaturesService => DependencyService.Get<INativeFeaturesService>();

        #region Measure helpers

        private const double DefaultMeasureMaxShoed = 250;
        private const double DefaultMeasureMaxNotShoed = 250;
        private const double DefaultMeasureMinShoed = 100;
        private const double DefaultMeasureMinNotShoed = 100;
        private const double DefaultPonyMaxHeightShoed = 149.9;
        private const double DefaultPonyMaxHeightNotShoed = 148.9;

        /// <summary>
        /// Accepted input range for the height picker, 100 to 250 cm, the same whether shod or not.
        /// </summary>
        private double MeasureMaxShoed = 250;
        private double MeasureMaxNotShoed = 250;
        private double MeasureMinShoed = 100;
        private double MeasureMinNotShoed = 100;
        /// <summary>
        /// Pony limits used by IsMeasuredIn; PonyMeasurementSessionOngoing replaces them with the
        /// first session's values.
        /// </summary>
        private double PonyMaxHeightShoed = 149.9;
        private double PonyMaxHeightNotShoed = 148.9;

        /// <summary>
        /// Leaves activity and currentView null, so objects built this way suit only the
        /// measurement, web and timer members.
        /// </summary>
        public PonyMeasurementHelper(SoundHelper soundHelper, VibrationHelper vibrationHelper)
        {   
            this.soundHelper = soundHelper;
            this.vibrationHelper = vibrationHelper;
            LocalMeasurementSessionReachedMax = false;
        }

        /// <summary>
        /// A missing age becomes 0, and new holders start shod at the default 147 cm.
        /// </summary>
        public static PoneyMeasurementViewHolder GetDefaultViewHolder(DalviZo.Horse horse)
            => new PoneyMeasurementViewHolder
            {
                HorseAge = horse.Age ?? 0,
                HorseDateOfBirth = horse.DateOfBirth,
                HorseName = horse.Name,
                HorseUid = horse.HorseUid,
                IsShoed = true,//default value
                Height = PonyDefaultHeight
            };

        public async Task<bool> PonyMeasurementSessionOngoing()
        {
            var taskResult = await GetPonyMeasurementSessionAsync();

            // On failure the limits stay as they were, either the defaults or an earlier session's
            // values.
            if (taskResult.Success)
            {
                this.PonyMaxHeightShoed = taskResult.Result.MaxHeightShoed;
                this.PonyMaxHeightNotShoed = taskResult.Result.MaxHeightNotShoed;

                return true;
            }

            return false;
        }

        public bool IsMeasuredIn(bool isShoed, double height)
        {
            // Limits are inclusive: 149.9 shod counts as a pony, while 149.0 unshod does not
            // because it exceeds 148.9.
            return isShoed
                 ? height <= this.PonyMaxHeightShoed
                 : height <= this.PonyMaxHeightNotShoed;

        }

        public double HookOnHeightChanged(bool isShoed, double previousHeight, double currentHeight)
        {
            var max = isShoed ? this.MeasureMaxShoed : this.MeasureMaxNotShoed;
            var min = isShoed ? this.MeasureMinShoed : this.MeasureMinNotShoed;

            // Out-of-range input is rejected, not clamped: previous 147 with current 260 returns
            // 147.
            if (currentHeight > max || currentHeight < min)
            {
                return previousHeight;
            }

            return currentHeight;
        }

        public double HookOnIsShoedChanged(bool isShoed, double currentHeight)
        {
            var max = isShoed ? this.MeasureMaxShoed : this.MeasureMaxNotShoed;
            var min = isShoed ? this.MeasureMinShoed : this.MeasureMinNotShoed;

            // Switching shoes clamps instead of rejecting, so 260 becomes 250 and 95 becomes 100.
            if (currentHeight > max)
            {
                return max;
            }

            if (currentHeight < min)
            {
                return min;
            }

            return currentHeight;
        }

        /// <summary>
        /// Rebuilds a height from picker digits, so 1, 4, 7, 5 gives 147.5.
        /// </summary>
        public static double GetHeightFromUnits(int hundreds, int tens, int units, int tenths)
            => (hundreds * 100) + (tens * 10) + units + (tenths * 0.1);
        
        /// <summary>
        /// Each digit is the last digit of a floored quotient: for 147.5, 1.475 floors to 1, 14.75
        /// to 14, 147.5 to 147, and 1475 stays 1475, giving 1, 4, 7, 5.
        /// </summary>
        public static (int hundreds, int tens, int units, int tenths) GetUnitsFromHeight(double height)
            => (
                hundreds: GetUnitFromDouble(height, 100), 
                tens: GetUnitFromDouble(height, 10), 
                units: GetUnitFromDouble(height, 1),
                tenths: GetUnitFromDouble(height, .1)
            );

        public static string GetDecimalSeparator()
            => CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
        private static int GetUnitFromDouble(double number, double unitToRetrieve)
        {
            // Flooring by text-splitting the quotient written to 15 digits keeps 1475 intact where
            // a division like 147.5/0.1 lands on 1474.999… or 1475.000…1.
            var doubleDivided = FloorThatWorks(number / unitToRetrieve);
            string doubleString = doubleDivided.ToString();
            int indexLastCharaterOfDoubleDivided = doubleString.Length - 1;

            // The last character of the floored number is the wanted digit; the value is whole, so
            // its text has no decimal separator.
            return int.Parse(doubleString[indexLastCharaterOfDoubleDivided].ToString());
        }

        /// <summary>
        /// Truncates by formatting to 15 significant digits in the UI culture and keeping the text
        /// before that culture's decimal separator, so 14.75 gives "14"; a whole number has no
        /// separator and stays as it is.
        /// </summary>
        private static double FloorThatWorks(double numberToFloor)
            => double.Parse(numberToFloor.ToString("G15", CultureInfo.CurrentUICulture).Split(GetDecimalSeparator())[0]);
        #endregion Measure helpers

        #region Photo helpers

        public async Task<ImageFromNative> TakePhotoAsync()
        {
            // Both photo methods pass straight through to the native service.
            return await _nativeFeaturesService.GetImageFromCamera();
        }

        public async Task<ImageFromNative> PickPhotoAsync()
        {
            return await _nativeFeaturesService.GetImageFromGallery();
        }

        #endregion Photo helpers

        #region WebService calls

        public Task<TaskResult<Horse>> SendPonyMeasurementAsync(PoneyMeasurementViewHolder viewHolder)
        {
            var ponyMeasurement = new PonyMeasurement
            {
                DnaSampled = viewHolder.DNASampled,
                EadcmpTesting = viewHolder.EADCMPTesting,
                XRayRequested = viewHolder.XRayRequested,
                Height = viewHolder.Height,
                IsShoed = viewHolder.IsShoed
            };

            // Certificate file and sticker number are sent only when the height is within the pony
            // limit; a taller horse is sent without them.
            if (IsMeasuredIn(viewHolder.IsShoed, viewHolder.Height))
            {
                ponyMeasurement.CertificateFile = viewHolder.PasseportSticker;
                ponyMeasurement.StickerNumber = viewHolder.StickerSerialNumber;
            }

            var measurementService = new PonyMeasurementService();

            // Bridges the callback API to a task: each callback completes it once, and failures
            // come back as Success false with the error's localized message rather than as an
            // exception.
            TaskCompletionSource<TaskResult<Horse>> tsc = new  TaskCompletionSource<TaskResult<Horse>>();

            measurementService.SendPonyMeasurement(
                ponyMeasurement: ponyMeasurement,
                horseUid: viewHolder.HorseUid,
                onSuccess: horse =>
                {
                    tsc.SetResult(new TaskResult<Horse>
                    {
                        Success = true,
                        Result = horse
                    });
                },
                onError: apiError =>
                {
                    tsc.SetResult(new TaskResult<Horse>
                    {
                        Success = false,
                        Message = apiError?.LocalizedMessage
                    });
                });

            return tsc.Task;
        }

        private static Task<TaskResult<PonyMeasurementSession>> GetPonyMeasurementSessionAsync()
        {
            var measurementService = new PonyMeasurementService();

            TaskCompletionSource<TaskResult<PonyMeasurementSession>> tsc = new TaskCompletionSource<TaskResult<PonyMeasurementSession>>();

            measurementService.GetPonyMeasurementSession(
                onSuccess: ponyMeasurementSessions =>
                {
                    // A null or empty session list counts as a failure with a generic translated
                    // message; otherwise the first session is used.
                    if (ponyMeasurementSessions == null || ponyMeasurementSessions.Count == 0)
                    {
						tsc.SetResult(new TaskResult<PonyMeasurementSession>
						{
							Success = false,
							Message = "error_occurred".t()
						});
                        // Returning here avoids a second SetResult, which would throw
                        // InvalidOperationException.
                        return;
                    }

                    tsc.SetResult(new TaskResult<PonyMeasurementSession>
                    {
                        Success = true,
                        Result = ponyMeasurementSessions[0],
                    });
                },
                onError: apiError =>
                {
                    tsc.SetResult(new TaskResult<PonyMeasurementSession>
                    {
                        Success = false,
                        Message = apiError?.LocalizedMessage,
                    });
                });

            return tsc.Task;
        }

        #endregion WebService calls

        #region Timer

        public void StartLocalMeasurementSession()
        {
            // Calling again restarts the clock; using UTC keeps the elapsed time unaffected by
            // time zone or daylight-saving changes.
            localMeasurementSessionStartDateTime = DateTime.UtcNow;
        }

        public TimeSpan GetLocalMeasurementSessionElapsedTime()
        {
            if (!localMeasurementSessionStartDateTime.HasValue) return new TimeSpan();

            return DateTime.UtcNow - localMeasurementSessionStartDateTime.Value;
        }

        public void OnLocalMeasurementTimerInterval()
        {
            // Recomputed on every call, so it becomes true once ten minutes have passed, at
            // exactly 10:00 included.
            LocalMeasurementSessionReachedMax = GetLocalMeasurementSessionElapsedTime() >= localMeasurementSessionDuration;

            if (!localMeasurementSessionHasBeeped && LocalMeasurementSessionReachedMax)
            {
                localMeasurementSessionHasBeeped = true;

                // The beep still depends on the sound preference that SoundHelper checks, while
                // the 1.5-second vibration always runs.
                soundHelper.MakeBipSound();
                vibrationHelper.Vibrate(localMeasurementSessionVibrationDuration);
            }
        }

        #endregion Timer
    }
}
