// Stand-in for AndroidHUD: the progress overlay shown over an activity (the host shows it on top).
using System;
using System.Threading.Tasks;
using Android.Content;

namespace AndroidHUD
{
    public enum MaskType { None, Clear, Black }

    public class AndHUD
    {
        Action _clickCallback;

        public static AndHUD Shared { get; } = new AndHUD();

        /// <summary>The activity the overlay covers; null while nothing is shown.</summary>
        public Context ShownOn { get; private set; }
        public string Status { get; private set; }
        public int Progress { get; private set; }

        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black,
            TimeSpan? timeout = null, Action clickCallback = null, bool centered = true, Action cancelCallback = null)
        {
            ShownOn = context;
            Status = status;
            Progress = progress;
            _clickCallback = clickCallback;
            Xamarin.Essentials.DeviceActions.Record("loader shown" + (string.IsNullOrEmpty(status) ? "" : ": " + status));
            if (timeout != null)
                Task.Delay(timeout.Value).ContinueWith(_ => { if (ShownOn == context) Dismiss(); });
        }

        /// <summary>The user taps the overlay.</summary>
        public void Click() => _clickCallback?.Invoke();

        public void Dismiss(Context context = null)
        {
            ShownOn = null;
            Status = null;
            _clickCallback = null;
        }
    }
}
