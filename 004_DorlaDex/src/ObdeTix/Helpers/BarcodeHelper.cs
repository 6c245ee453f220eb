/*
 * Runs one ZXing camera scan and returns the decoded text, or null when the scan gives no result.
 * A successful scan beeps through SoundHelper and vibrates, and the camera resolution is chosen by
 * matching the display's aspect ratio.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Hardware.Camera2;
using Android.Views;
using DalviZo;
using Xamarin.Essentials;
using ZXing.Mobile;

namespace ObdeTix.Helpers
{
    class BarcodeHelper
    {
		public static async Task<string> ScanBarcode(Context context, View customOverlay = null)
		{
			DalviZo.MyGAITracker.Instance.TrackScreenName("Scan barcode");

			var options = new MobileBarcodeScanningOptions
			{
				TryHarder = true,
				AutoRotate = false,
				CameraResolutionSelector = SelectLowestResolutionMatchingDisplayAspectRatio
			};

			var scanner = new MobileBarcodeScanner();

			if (customOverlay != null)
			{
				scanner.UseCustomOverlay = true;
				scanner.CustomOverlay = customOverlay;
			}

			var res = await scanner.Scan(options);

			// Without a result there is no beep or vibration.
			if (res == null)
				return null;

			new SoundHelper(context).MakeBipSound();
			new VibrationHelper().Vibrate();

			return res?.Text;
		}

		/// <summary>
		/// Among resolutions within the current aspect tolerance, keeps the one with the largest
		/// width; if none match, the tolerance grows by 0.1 per pass until it reaches 1, and then
		/// null is returned.
		/// </summary>
		static CameraResolution SelectLowestResolutionMatchingDisplayAspectRatio(System.Collections.Generic.List<CameraResolution> availableResolutions)
		{
			CameraResolution result = null;

			double aspectTolerance_Current = 0.1;
			double aspect_tolerance_ExitsLoop = 1;

			// Get the screen resolution with the same orientation as currentOrientation
			var width = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? DeviceDisplay.MainDisplayInfo.Height : DeviceDisplay.MainDisplayInfo.Width;
			// In portrait the display's height and width are swapped, so 1080 by 2340 in portrait
			// gives a target of 2340/1080, about 2.17, and 1920x1080 (1.78, off by 0.39) first
			// matches at tolerance 0.4.
			var height = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? DeviceDisplay.MainDisplayInfo.Width : DeviceDisplay.MainDisplayInfo.Height;
			var targetRatio = width / height;


			var minWidth = int.MinValue;
			while (result == null && aspectTolerance_Current < aspect_tolerance_ExitsLoop)
			{
				foreach (CameraResolution r in availableResolutions)
				{
					if (Math.Abs(((double)r.Width / r.Height) - targetRatio) < aspectTolerance_Current)
					{
						if (r.Width > minWidth)
						{
							minWidth = r.Width;
							result = r;
						}
					}
				}
				if (result == null)
				{
					aspectTolerance_Current += 0.1;
				}
			}

			return result;
		}
	}
}
