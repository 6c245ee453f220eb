/*
 * Vibrates the device for the default or a given duration, unless the stored
 * "AreVibrationsActiveKey" preference is false. A missing preference counts as enabled.
 * Unsupported devices and any other errors are caught and ignored, so the call never throws to its
 * callers.
 */
using System;
using Xamarin.Essentials;

namespace ObdeTix.Helpers
{
    public class VibrationHelper
    {
        public void Vibrate(TimeSpan? duration = null)
        {
            if (Preferences.Get("AreVibrationsActiveKey", true))
            {
                try
                {
                    if (!duration.HasValue) {
                        Vibration.Vibrate ();
                    } else {
                        Vibration.Vibrate (duration.Value);
                    }
                }
                catch (FeatureNotSupportedException)
                {
                    // Feature not supported on device
                }
                catch (Exception)
                {
                    // Other error has occurred.
                }
            }
        }
    }
}
