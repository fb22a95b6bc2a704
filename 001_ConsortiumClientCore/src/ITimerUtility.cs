using System;

namespace Consortium.Client.Core
{
    /// <summary>
    /// Timer utility.
    /// </summary>
    public interface ITimerUtility
    {
        /// <summary>
        /// Do something at an interval until it gets cancelled.
        /// </summary>
        /// <returns>Pass to Dispose to cancel</returns>
        /// <param name="delay">Initial delay.</param>
        /// <param name="durationBetween">Duration between ticks.</param>
        /// <param name="action">Action to execute on the thread pool.</param>
        Timer CreateRepeatingOnBackground(TimeSpan delay, TimeSpan durationBetween, Action action);
    }

    /// <summary>
    /// The timer callback.
    /// </summary>
    public delegate void TimerCallback (Object state);
}
