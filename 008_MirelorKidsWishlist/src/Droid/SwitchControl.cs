/*
 * Switch whose track and thumb are tinted according to the checked state. Each constructor reads
 * the two tint colours from the SwitchControl styled attributes, and the Checked setter applies
 * the matching one.
 */
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Runtime;
using Android.Graphics.Drawables;
using Android.Graphics;

using Consortium.Client.Droid;
using Consortium.Controls.Droid;

namespace Mirelor.KidsWishlist.Droid
{
	public class SwitchControl : Switch
	{
		private Color m_trackColorChecked = Color.Azure;
		private Color m_trackColorDefault = Color.White;

		public SwitchControl (Context context) : base (context)
		{
			Initialize(null, 0);
		}

		public SwitchControl (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize(attrs, 0);
		}
		
		public SwitchControl (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize(attrs, defStyle);
		}

		private void Initialize(IAttributeSet attrs, int defStyle)
		{
			// Values set on the element override style defaults, and defStyle selects a default
			// style attribute when one is given.
			var a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.SwitchControl, defStyle, 0);

			// Falls back to the platform holo blue when the attribute is missing, replacing the
			// field's initial value.
			m_trackColorChecked = a.GetColor(Resource.Styleable.SwitchControl_trackColorChecked, Resources.GetColor(Android.Resource.Color.HoloBlueDark));

			m_trackColorDefault = a.GetColor(Resource.Styleable.SwitchControl_trackColorDefault, Resources.GetColor(Android.Resource.Color.DarkerGray));

			// Returns the TypedArray for reuse, so it must not be read after this call.
			a.Recycle();
		}

		public override bool Checked 
		{
			get 
			{
				return base.Checked;
			}

			set 
			{
				base.Checked = value;

				// Without both drawables there is nothing to tint, and only the checked state
				// changes.
				if(this.ThumbDrawable == null || this.TrackDrawable == null)
					return;

				Color color = value ? m_trackColorChecked : m_trackColorDefault;

				// Multiply scales each colour channel, so white areas of the drawables take on the
				// tint colour and dark areas stay dark.
				TrackDrawable.SetColorFilter(color, PorterDuff.Mode.Multiply);
				ThumbDrawable.SetColorFilter(color, PorterDuff.Mode.Multiply);
			}
		}		
	}
}
