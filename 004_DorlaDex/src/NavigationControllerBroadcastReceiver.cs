/*
 * A broadcast receiver that runs a supplied callback whenever the custom navigation intent
 * arrives. Instances built without a callback do nothing when it arrives.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;

[BroadcastReceiver(Enabled = true)]
[IntentFilter(new[] { "org.rendario.horseapp.NCBroadcast" })]
public class NavigationControllerBroadcastReceiver : BroadcastReceiver
{
    private readonly Action navigateAction;

    public NavigationControllerBroadcastReceiver()
    {
    }

    public NavigationControllerBroadcastReceiver(Action navigateAction)
    {
        this.navigateAction = navigateAction;
    }

    // The Android runtime uses this constructor to wrap an existing Java object; it sets no
    // callback.
    public NavigationControllerBroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    public override void OnReceive(Context context, Intent intent)
    {
        this.navigateAction?.Invoke();
    }
}
