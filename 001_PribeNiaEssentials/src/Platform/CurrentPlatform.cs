using System.Globalization;
using Android.App;
using Android.OS;

namespace PribeNia.Essentials.Platform
{
    /// <summary>
    /// The Android side of the library: the activity its Android calls use (HUD, display metrics)
    /// and the language its server messages are picked in. Init runs from the main activity, after
    /// Forms.Init.
    /// </summary>
    public static class CurrentPlatform
    {
        public static Activity CurrentActivity { get; private set; }

        /// <summary>
        /// Two-letter code of the user's language, the key of the server's localized messages. The UI
        /// culture is used because the app sets the formatting culture to invariant.
        /// </summary>
        public static string PreferredLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        public static void Init(Activity activity, Bundle savedInstanceState)
        {
            CurrentActivity = activity;
        }
    }
}
