using DalviZo;
using Timer = System.Timers.Timer;

namespace ObdeTix.Helpers
{
    public static partial class BluetoothHelper
    {
        /// <summary>
        /// Counts the scan read timeout down from Config.ScanReadTimeout, one
        /// Config.ScanReadTimeoutUpdateInterval per tick. Each tick is handled before the next one
        /// is armed, so the countdown reaches zero exactly once.
        /// </summary>
        private static void StartScanTimer()
        {
            StopScanTimer();
            ScanTimerRemainingTime = Config.ScanReadTimeout;

            var timer = new Timer(Config.ScanReadTimeoutUpdateInterval.TotalMilliseconds) { AutoReset = false };
            timer.Elapsed += (sender, e) =>
            {
                OnScanTimerIntervalElapsed();
                // Reaching zero, or a stop in between, drops this timer; only the current one goes on.
                if (ScanIntervalTimer == timer)
                {
                    timer.Start();
                }
            };
            ScanIntervalTimer = timer;
            timer.Start();
        }
    }
}
