using System;

using Android.App;
using Android.Content;

/// <summary>
/// Fires for every finished DownloadManager download; the callback receives the download's id.
/// </summary>
[BroadcastReceiver]
[IntentFilter(new[] { DownloadManager.ActionDownloadComplete })]
public class DownloadBroadcast : BroadcastReceiver
{
    public static Action<long> OnDownloadCompletedAction;

    public override void OnReceive(Context context, Intent intent)
    {
        OnDownloadCompletedAction?.Invoke(intent.GetLongExtra(DownloadManager.ExtraDownloadId, -1));
    }
}
