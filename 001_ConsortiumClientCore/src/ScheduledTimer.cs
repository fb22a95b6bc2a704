/*
 * Schedules actions to run on the main thread after a delay, once or repeatedly, using a Timer
 * built on Task.Delay and cancellation. Each Timer waits its due time, then loops: it runs the
 * callback on the thread pool, waits the period, and stops once cancelled. Disposing or killing a
 * Timer cancels it.
 */
using System;
using System.Threading;
using TinyIoC;
using System.Threading.Tasks;

namespace Consortium.Client.Core
{
    public static class ScheduledTimer
    {
        public static Timer CreateOneShot(TimeSpan delay, Action action)
        {
            Timer timer = null;

            timer = new Timer((o) =>
            {
                // Cancelled before dispatching the action, so the loop stops when it next checks
                // instead of firing again.
                if (timer != null)
                    ScheduledTimer.KillTimer(timer);
                ThreadUtility.InvokeMain(action);
            }, 
            null, (int)delay.TotalMilliseconds, int.MaxValue);

            return timer;
        }

        public static Timer CreateRepeating(TimeSpan durationBetween, Action action)
        {
            return CreateRepeating(durationBetween, durationBetween, action);
        }

        public static Timer CreateRepeating(TimeSpan delay, TimeSpan durationBetween, Action action)
        {
            Timer timer = null;

            timer = new Timer((o) =>
            {
                ThreadUtility.InvokeMain(action);
            },
            null, (int)delay.TotalMilliseconds, (int)durationBetween.TotalMilliseconds);

            return timer;
        }

        public static void KillTimer(Timer t)
        {
            t.Dispose();
            t = null;
        }
    }

    public sealed class Timer : CancellationTokenSource, IDisposable
    {
        public Timer(TimerCallback callback, object state, int dueTime, int period)
        {
            // The first wait can be cancelled. If it is cancelled first, OnlyOnRanToCompletion
            // stops the loop from ever starting.
            Task.Delay(dueTime, Token)
                .ContinueWith(async (t, s) =>
                {
                    var tuple = (Tuple<TimerCallback, object>)s;

                    while (true)
                    {
                        // Checked once per pass, so a cancel takes effect only after the current
                        // period wait ends.
                        if (IsCancellationRequested)
                            break;

                        try
                        {
                            await Task.Run(() => tuple.Item1(tuple.Item2));
                        }
                        catch (Exception ex)
                        {
                            // Callback exceptions are written to debug output and the loop keeps
                            // running.
                            System.Diagnostics.Debug.WriteLine(ex);
                        }
                        // The period starts after the callback returns, so the gaps between calls
                        // are the period plus the time the callback takes.
                        await Task.Delay(period);
                    }
                },
                    Tuple.Create(callback, state), CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion |
                    TaskContinuationOptions.ExecuteSynchronously,
                    TaskScheduler.Default);
        }

        public void Dispose()
        {
            Cancel();
        }
    }
}
