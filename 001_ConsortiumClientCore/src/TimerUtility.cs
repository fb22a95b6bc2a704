/*
 * Creates repeating System.Threading.Timer instances. Their callbacks hand the action to the
 * device's background-thread dispatcher rather than running it on the timer thread.
 */
using System;
using System.Threading;
using Consortium.Client.Core;

namespace Consortium.Client.Core
{
	[ConsortiumService]
	public class TimerUtility : ITimerUtility
	{
		private readonly IMobileDevice _mobileDevice;

		public TimerUtility (IMobileDevice mobileDevice)
		{
            _mobileDevice = mobileDevice;
		}

        public Timer CreateRepeatingOnBackground(TimeSpan delay, TimeSpan durationBetween, Action action)
        {
			// Due time and period are truncated to whole milliseconds. The caller owns the
			// returned timer and disposes it to stop the repeats.
			return new Timer(o => _mobileDevice.InvokeOnBackgroundThreadAsync(action),
                             null, 
                             (int)delay.TotalMilliseconds,
                             (int)durationBetween.TotalMilliseconds);
        }
	}
}
