// Stand-in for Android.OS: bundles as dictionaries, the build, and the main looper with its handler and SynchronizationContext.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public enum BuildVersionCodes { N = 24, O = 26, R = 30, Tiramisu = 33 }

    public static class Build
    {
        public static string Model = "HorseApp Host";
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt = BuildVersionCodes.Tiramisu;
            public static string Codename = "REL";
        }
    }

    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Bundle() { }

        public bool ContainsKey(string key) => values.ContainsKey(key);
        public Java.Lang.Object Get(string key) => values.TryGetValue(key, out var v) ? v as Java.Lang.Object ?? (v == null ? null : new JavaValue(v)) : null;
        internal void Put(string key, object value) => values[key] = value;
        public void PutString(string key, string value) => values[key] = value;
        public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
        public bool GetBoolean(string key, bool defaultValue = false) => values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public double GetDouble(string key, double defaultValue = 0) => values.TryGetValue(key, out var v) && v is double d ? d : defaultValue;
        public long GetLong(string key, long defaultValue = 0) => values.TryGetValue(key, out var v) && v is long l ? l : defaultValue;

        /// <summary>A plain value read back through <see cref="Get"/>, as Java boxes it.</summary>
        sealed class JavaValue : Java.Lang.Object
        {
            public JavaValue(object value) { Value = value; }
            public object Value { get; }
            public override string ToString() => Value.ToString();
        }
    }

    public sealed class PersistableBundle : Bundle { }

    public class PowerManager : Java.Lang.Object { }

    /// <summary>The main thread's message loop. The host runs <see cref="Loop"/> on its main thread; until it does, posted work runs at once on the caller's thread.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        Thread thread;

        public Thread Thread => thread;
        public bool IsCurrentThread => thread == null || thread == Thread.CurrentThread;

        /// <summary>Runs posted work on the calling thread, which becomes the main thread, until <see cref="Quit"/>.</summary>
        public void Loop()
        {
            thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception e) { Android.Runtime.AndroidEnvironment.RaiseUnhandled(e); Console.Error.WriteLine("[looper] " + e); Android.App.ScreenLog.Add("crash", e.GetType().Name + ": " + e.Message); }
            }
        }

        public void Quit() => queue.CompleteAdding();

        internal void Post(Action action) { if (thread == null) action(); else queue.Add(action); }
        internal void Run(Action action) { if (IsCurrentThread) action(); else queue.Add(action); }

        sealed class LooperContext : SynchronizationContext
        {
            readonly Looper looper;
            public LooperContext(Looper looper) { this.looper = looper; }
            public override void Post(SendOrPostCallback d, object state) => looper.queue.Add(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread) { d(state); return; }
                using var done = new ManualResetEventSlim();
                looper.queue.Add(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;
        public Handler() : this(Looper.MainLooper) { }
        public Handler(Looper looper) { this.looper = looper; }
        public bool Post(Action action) { looper.Post(action); return true; }
        static int delayedPending;

        /// <summary>Work posted with a delay that has not run yet.</summary>
        public static int DelayedPending => Volatile.Read(ref delayedPending);

        public bool PostDelayed(Action action, long delayMillis)
        {
            Interlocked.Increment(ref delayedPending);
            Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => looper.Post(() =>
            {
                Interlocked.Decrement(ref delayedPending);
                action();
            }));
            return true;
        }
    }
}
