/*
 * One shared instance formats each screen view or event into a single console line, prefixed with
 * the package name given to InitializeWithContext.
 */
using System;
using Android.Content;

namespace DalviZo
{
    /// <summary>
    /// Screen and event tracking for the analytics service. The service is a stand-in here: each
    /// hit is written to the console.
    /// </summary>
    public class MyGAITracker
    {
        public static MyGAITracker Instance { get; } = new MyGAITracker();

        string _appName;

        /// <summary>
        /// The constructor is private, so Instance is the only tracker.
        /// </summary>
        MyGAITracker()
        {
        }

        public void InitializeWithContext(Context context)
        {
            // Until this runs, _appName is null and the lines print an empty name.
            _appName = context.PackageName;
        }

        public void TrackScreenName(string screenName, string screenClass = null, string horseRendarioId = null, HorseDocumentsOrigin origin = HorseDocumentsOrigin.Unknown)
        {
            // Optional values left unset print empty, for example "class= horse= origin=Unknown".
            Send("screen", screenName, $"class={screenClass} horse={horseRendarioId} origin={origin}");
        }

        public void TrackEventAddFileFromCamera() => Send("event", "add_file", "from=camera");

        public void TrackEventAddFileFromLibrary() => Send("event", "add_file", "from=library");

        public void TrackEventClickOnRENDARIOCampusBanner() => Send("event", "click", "banner=RENDARIO Campus");

        void Send(string hitType, string name, string parameters)
        {
            Console.WriteLine($"[Analytics] {_appName} {hitType} \"{name}\" {parameters}");
        }
    }
}
