/*
 * ViewPager that can turn off swiping, and that sizes itself to its tallest page when its height
 * is wrap_content.
 */
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace Consortium.Controls.Droid
{
	public class CustomViewPager : ViewPager
	{
		public bool ScrollEnabled { get; set; } = true;

		public CustomViewPager (Context context) : base (context)
		{
			Initialize ();
		}

		public CustomViewPager (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize ();
		}

		private void Initialize ()
		{

		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			// Each child is measured with an unspecified height to get its natural height, and the
			// largest becomes an exact height. For example, pages of 120 and 200 pixels give 200.
			// With no children the pager gets height 0.
			if (LayoutParameters.Height == ViewGroup.LayoutParams.WrapContent) {
				// find the largest child among all pages to set its size as the full pager size
				int height = 0;
				for(int i = 0; i < ChildCount; i++)
				{
					var child = GetChildAt(i);
					child.Measure (widthMeasureSpec, MeasureSpec.MakeMeasureSpec (0, MeasureSpecMode.Unspecified));
					int measuredHeight = child.MeasuredHeight;
					if(measuredHeight > height)
						height = measuredHeight;
				}

				heightMeasureSpec = MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly);
			}
				
			base.OnMeasure (widthMeasureSpec, heightMeasureSpec);
		}

		public override bool OnTouchEvent (MotionEvent e)
		{
			// When ScrollEnabled is false, the pager neither handles nor intercepts touches, so
			// drags cannot change pages. SetCurrentItem still works.
			return ScrollEnabled && base.OnTouchEvent(e);
		}

		public override bool OnInterceptTouchEvent (MotionEvent ev)
		{
			return ScrollEnabled && base.OnInterceptTouchEvent(ev);
		}
	}
}
