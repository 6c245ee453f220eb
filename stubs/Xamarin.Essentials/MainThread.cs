// Stand-in for Xamarin.Essentials MainThread: work goes to the UI thread through Xamarin.Forms' Device (the Android looper once Forms.Init has run).
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>False until Forms.Init has given Forms its platform; before that the caller's thread is the only one.</summary>
        static bool HasPlatform
        {
            get
            {
                try { return Device.PlatformServices != null; }
                catch (InvalidOperationException) { return false; }
            }
        }

        static bool IsMainThread => !HasPlatform || !Device.IsInvokeRequired;

        /// <summary>Runs at once when already on the main thread, as Essentials does; else posts to it.</summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Device.BeginInvokeOnMainThread(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            if (IsMainThread)
            {
                action();
                return Task.CompletedTask;
            }
            return InvokeOnMainThreadAsync(() =>
            {
                action();
                return Task.FromResult(true);
            });
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            if (IsMainThread)
                return funcTask();
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Device.BeginInvokeOnMainThread(async () =>
            {
                try { tcs.SetResult(await funcTask()); }
                catch (Exception e) { tcs.SetException(e); }
            });
            return tcs.Task;
        }
    }
}
