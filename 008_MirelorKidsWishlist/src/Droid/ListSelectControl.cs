/*
 * Positions a selection frame and sets up a helper animation inside an inflated relative layout.
 * After inflation the frame is placed and the HelperControl child is configured; setting Helper
 * stores the name and moves the frame again, lower for two of the helpers.
 */
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Views;

using Consortium.Controls.Droid;
using Consortium.Client.Droid;

namespace Mirelor.KidsWishlist.Droid
{
	public class ListSelectControl : RelativeLayout
	{
		float m_framePos = 15;

		string _helper = string.Empty;

		public ListSelectControl (Context context) : base (context)
		{
			SetupView();
		}

		public ListSelectControl (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			SetupView();
		}
		
		public ListSelectControl (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			SetupView();
		}

		public string Helper {
			get { return _helper; }
			set 
			{
				// Null is ignored, which keeps the previous name and frame position.
				if(value == null)
					return;

				_helper = value;
				RepositionFrame();
			}
		}

		private void SetupView()
		{
		} 

		protected override void OnFinishInflate ()
		{
			base.OnFinishInflate ();

			// At this point _helper holds whatever was set before inflation, empty by default,
			// which gives the 15 dp position.
			RepositionFrame();

			HelperControl helper = FindViewById<HelperControl>(Resource.Id.helper);
			helper.FramesPerSecond = 10;
			helper.State.IdleState = Core.HelperStates.State.LookAround;
			helper.Alignment = HelperControl.HelperAlign.Bottom;

			helper.SetOffset("Fly", 0, -30);
			helper.SetOffset("Squidge", 3, 0);
		}

		private void RepositionFrame()
		{
			RelativeLayout frame = FindViewById<RelativeLayout>(Resource.Id.selectFrame);

			if(frame == null)
				return;

			float pos = m_framePos;

			// Mo and Fly push the frame 35 dp lower, so 15 becomes 50 dp, which is converted to
			// pixels for SetY.
			if(_helper == "Mo" || _helper == "Fly")
				pos +=35;

			frame.SetY(UIUtility.ConvertDpToPixels(this, (int)pos));
		}
	}
}
