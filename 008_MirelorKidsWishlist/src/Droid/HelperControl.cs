/*
 * Plays a chain of GIF animations for a named helper and places it with a scale and an offset set
 * for each helper. Setting Helper or FramesPerSecond resets State and plays the next animation
 * name it gives. PlayAnimation builds the asset path and frame rate, and each AnimationEnded event
 * from the GIF view calls PlayNext to go on. OnLayout applies the scale and moves the control by
 * the current helper's offset.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Mirelor.KidsWishlist.Core;

namespace Mirelor.KidsWishlist.Droid
{
	public class HelperControl : RelativeLayout
	{
		public enum HelperAlign
		{
			Top,
			Middle,
			Bottom,
		}

		private const string c_rootPath = "assets://Animations";

		private float m_scale;
		private Dictionary<string, PointF> m_offset;
		private PointF m_originalPos;
		private GifViewControl m_view;
		private string m_helper = string.Empty;

		public HelperControl(Context context) : base(context)
		{
			SetupView();
		}
		public HelperControl(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			SetupView();
		}
		public HelperControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			SetupView();
		}

		public HelperStates State { get; set; }
		public HelperAlign Alignment { get; set; }
		public int FramesPerSecond {
			get { return m_view.FramesPerSecond; }
			set { 
				m_view.FramesPerSecond = value;
				LoadHelper();
			}
		}
		public string Helper {
			get { return m_helper; }
			set { 
				m_helper = value;
				LoadHelper();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_view != null)
				{
					m_view.AnimationEnded -= PlayNext;
					m_view.Dispose();
					m_view = null;
				}
			}

			base.Dispose(disposing);
		}

		protected void SetupView()
		{
			State = new HelperStates();
			// The setter runs LoadHelper, which returns at once for an empty name, so this can
			// come before m_view is created below.
			Helper = string.Empty;
			Alignment = HelperAlign.Bottom;
			m_scale = 1f;
			m_offset = new Dictionary<string, PointF>();

			m_view = new GifViewControl(Context);
			// Each finished animation calls PlayNext, so the chain goes on by itself; Dispose
			// removes this handler before disposing the view.
			m_view.AnimationEnded += PlayNext;
			AddView(m_view);
		}
		private void LoadHelper()
		{
			if(string.IsNullOrWhiteSpace(Helper))
			{
				return;
			}

			State.Reset();

            // PlayAnimation returns true on every path, so each of these three-try loops stops
            // after its first call.
            for (int i = 0; i < 3; ++i)
            {
                if (PlayAnimation(State.GetNextAnim(Helper)))
                {
                    break;
                }
            }
		}

		public void RefreshAnimation()
		{            
			for(int i = 0; i < 3; ++i)
			{
                if (PlayAnimation(State.GetNextAnim(Helper)))
                {
					break;
                }				
			}
		}

		private bool PlayAnimation(string animName)
		{
			if(Helper == null || string.IsNullOrEmpty(animName))
			{
				return true;
			}
            
            string filename = string.Format("{0}/{1}_{2}.gif", c_rootPath, Helper, animName);
			m_view.FileName = filename;
			m_view.FramesPerSecond = State.GetAnimFPS(Helper + "_" + animName);
			return true;
		}

		protected void PlayNext(object sender, System.EventArgs e)
		{
            for (int i = 0; i < 3; ++i)
            {
				if(PlayAnimation(State.GetNextAnim(Helper)))
				{
					break;
				}
            }
		}

		public void SetOffset(string helper, float x, float y)
		{
			m_offset[helper] = new PointF(x, y);
		}
		public void SetScale(float scale)
		{
			m_scale = scale;
		}
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			base.OnLayout(changed, l, t, r, b);

			// SetScale asks for no layout, so a new scale shows on the next layout pass.
			ScaleX = m_scale;
			ScaleY = m_scale;

            if (Helper != null && m_offset.ContainsKey(Helper))
            {
				// Captured once, on the first layout with an offset, so later passes place the
				// control from that spot instead of adding the offset again.
				if(m_originalPos == null)
				{
					m_originalPos = new PointF(GetX(), GetY());
				}

				// Offsets are cut to whole dp before conversion, so 2.7 becomes 2.
				SetX(m_originalPos.X + Consortium.Client.Droid.UIUtility.ConvertDpToPixels(this, (int)m_offset[Helper].X));
				SetY(m_originalPos.Y + Consortium.Client.Droid.UIUtility.ConvertDpToPixels(this, (int)m_offset[Helper].Y));
            }
		}

		public void ExitCurrentAnimation()
		{
			m_view.ExitAnimation();
		}
    }
}
