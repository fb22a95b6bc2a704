/*
 * A SeekBar that maps its integer range 0..Max onto MinValue..MaxValue and listens to its own
 * changes so that CurrentValue and ProgressValue stay in step with the thumb.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using SeekBar = Android.Widget.SeekBar;

namespace Mirelor.KidsWishlist.Droid
{
	public class SeekBarControl : SeekBar, SeekBar.IOnSeekBarChangeListener
	{
		public SeekBarControl (Context context)
			: base (context)
		{
			Initialise ();
		}

		public SeekBarControl (Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
			Initialise ();
		}

		public SeekBarControl (Context context, IAttributeSet attrs, int defStyle)
			: base (context, attrs, defStyle)
		{
			Initialise ();
		}

		private float _MinValue;
		public float MinValue
		{
			get { return _MinValue; }
			set
			{
				_MinValue = value;
				// Max is recomputed from both bounds and truncated, so a MinValue of 10 and a
				// MaxValue of 55.5 give a Max of 45. Until both bounds are set, the missing one
				// counts as 0.
				this.Max = (int) (_MaxValue - _MinValue);
			}
		}

		private float _MaxValue;
		public float MaxValue
		{
			get { return _MaxValue; }
			set
			{
				_MaxValue = value;
				this.Max = (int) (_MaxValue - _MinValue);
			}
		}

		public int ProgressValue
		{
			get;
			set;
		}

		public float CurrentValue
		{
			// The minimum is truncated, so a MinValue of 10.7 with a Progress of 3 gives 13.
			get { return this.Progress + (int) _MinValue; }
			set
			{
				this.Progress = (int) (value - (int) _MinValue);
				ProgressValue = (int)value;
			}
		}

		private void Initialise()
		{
			// Listener is implemented by 'this' below
			SetOnSeekBarChangeListener (this);
		}

		#region ISeekBarOnSeekBarChangeListener
		public void OnProgressChanged (SeekBar seekBar, int progress, bool fromUser)
		{
			// This routes back through the CurrentValue setter. With an integral minimum of 10 and
			// a progress of 5, it gives 15, Progress stays 5 and ProgressValue becomes 15.
			CurrentValue = progress + _MinValue;
		}

		public void OnStartTrackingTouch (SeekBar seekBar)
		{
		}

		public void OnStopTrackingTouch (SeekBar seekBar)
		{
		}
		#endregion
	}
}
