using System;

using Android.App;
using Android.Content;

/// <summary>
/// Fires for every finished DownloadManager download, not only this app's, so the callback receives
/// no download id.
/// </summary>
[BroadcastReceiver]
[IntentFilter(new[] { DownloadManager.ActionDownloadComplete })]
public class DownloadBroadcast : BroadcastReceiver
{
    public static Action OnDownloadCompletedAction;

    public override void OnReceive(Context context, Intent intent)
    {
        OnDownloadCompletedAction?.Invoke();
    }
}
