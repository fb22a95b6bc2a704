using Android.Content;
using Android.Util;
using Android.Widget;

namespace Consortium.Controls.Droid.Controls
{
	/// <summary>
	/// A time picker whose minute wheel steps by an increment: the wheel's minute counts increments.
	/// </summary>
	public class IntervalTimePicker : TimePicker
	{
		public IntervalTimePicker (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Increment = 1;
		}

		public int Increment { get; private set; }

		public void SetIncrement (int increment)
		{
			Increment = increment;

			var minuteId = Android.Content.Res.Resources.System.GetIdentifier ("minute", "id", "android");
			var minutes = FindViewById (minuteId) as NumberPicker;
			if (minutes != null)
			{
				minutes.MinValue = 0;
				minutes.MaxValue = 60 / increment - 1;
			}
		}
	}
}
