/*
 * Activity that hosts a pager of onboarding cells, with the current page bound two ways to the
 * view model's PageIndex. A gesture detector sees every touch before normal dispatch and watches
 * for horizontal flings. A right-to-left fling on the last page calls the view model's OnNext. A
 * left-to-right fling on the first page calls OnPrevious when it is allowed. All other gesture
 * callbacks do nothing.
 */
using NLog;
using Android.App;
using Android.Views;
using Android.OS;
using Consortium.Controls.Droid;
using Consortium.Client.Core;
using Consortium.Client.Droid;
using Mirelor.KidsWishlist.Core;
using Android.Graphics;
using Android.Support.V4.View;
using System;

namespace Mirelor.KidsWishlist.Droid
{
	[Activity (Label = "$(Name}", Theme="@style/KWLThemeNoActionBar")]	
	public class OnBoardingView : KWLViewBase, GestureDetector.IOnGestureListener
	{
		private PagerControl m_pager;
		private GestureDetector m_gesture;
		/// <summary>
		/// Distances are raw pixels, and the velocity threshold is in pixels per second as reported
		/// by GestureDetector.
		/// </summary>
		private	const int SWIPE_MIN_DISTANCE 		= 120 ;
		private	const int SWIPE_MAX_OFF_PATH 		= 250 ;
		private	const int SWIPE_THRESHOLD_VELOCITY 	= 200 ;

		public OnBoardingView () : base(Resource.Layout.Onboarding)
		{
		}
			
		public int SelectedIndex { 
			get { return VM.PageIndex; }
			set { m_pager.ScrollToPage(value, true); }
		}
		/// <summary>
		/// This is null when BindContext is not an OnBoardingViewModel.
		/// </summary>
		OnBoardingViewModel VM { get { return BindContext as OnBoardingViewModel; } }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			m_gesture = new GestureDetector(this);
			m_pager = FindViewById<PagerControl> (Resource.Id.pages);
			m_pager.RegisterView<OnBoardingCell>();

			var set = this.CreateBindingSet <OnBoardingView, OnBoardingViewModel>();
			set.Bind (this).For (b=>b.SelectedIndex).To (vm=>vm.PageIndex);
			set.Apply ();
		}

		public override bool DispatchTouchEvent(MotionEvent ev) {
			// A fling consumed here never reaches the child views. Any other touch follows normal
			// dispatch.
			if ( m_gesture != null && m_gesture.OnTouchEvent(ev) )
				{ return true; } 
		
			return base.DispatchTouchEvent(ev);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			return m_gesture.OnTouchEvent (e);
		}

		public bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// A swipe that drifts more than 250 px vertically is rejected. For example, moving
			// from x=500 to x=300 (200 px > 120) at 400 px/s on the last page calls OnNext.
			if (Math.Abs(e1.GetY() - e2.GetY()) > SWIPE_MAX_OFF_PATH)
			{
				return false;
			}

			// right to left swipe
			if (e1.GetX() - e2.GetX() > SWIPE_MIN_DISTANCE && Math.Abs(velocityX) > SWIPE_THRESHOLD_VELOCITY) 
			{
				// On any other page, the fling returns false and the event goes on to the base
				// dispatch.
				if ( SelectedIndex == VM.PageTotal - 1)
				{
					VM.OnNext();
					return true;
				}
			} 
			// left to right swipe
			else if (e2.GetX() - e1.GetX() > SWIPE_MIN_DISTANCE && Math.Abs(velocityX) > SWIPE_THRESHOLD_VELOCITY) 
			{
				// Going back needs both the first page and ShowPrevious to be true.
				if ( SelectedIndex == 0 && VM.ShowPrevious)
				 {VM.OnPrevious(); 
				return true;}
			}
			return false;
		}

		public bool OnDown (MotionEvent e)
		{
			return false;
		}

		public	void OnLongPress (MotionEvent e)
		{
		}

		public bool OnScroll (MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return false;
		}

		public	void OnShowPress (MotionEvent e)
		{
		}

		public bool OnSingleTapUp (MotionEvent e)
		{
			return false;
		}
	}
}
