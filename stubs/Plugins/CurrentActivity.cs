// Stand-in for Plugin.CurrentActivity: the activity on top, followed through the application's lifecycle callbacks.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Activity Activity { get; set; }

        /// <summary>From now on the activity last created or resumed is the current one.</summary>
        public void Init(Application application) => application.RegisterActivityLifecycleCallbacks(new Tracker());

        class Tracker : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => Current.Activity = activity;
            public void OnActivityResumed(Activity activity) => Current.Activity = activity;
            public void OnActivityDestroyed(Activity activity)
            {
                if (Current.Activity == activity)
                    Current.Activity = null;
            }
            public void OnActivityPaused(Activity activity) { }
            public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }
            public void OnActivityStarted(Activity activity) { }
            public void OnActivityStopped(Activity activity) { }
        }
    }
}
