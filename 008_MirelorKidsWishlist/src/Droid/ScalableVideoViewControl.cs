/*
 * VideoView that keeps a fixed 768 by 1024 aspect ratio. Its measured width is recomputed from the
 * measured height, and layout shifts it sideways by the gap between its current width and that
 * width.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Mirelor.KidsWishlist.Droid
{
    /// <summary>
    /// Masks and scales our videos to the correct aspect
    /// </summary>
    public class ScalableVideoViewControl : VideoView
    {
        #region Properties

        public float OriginalWidth { get; set; } = 768f;
        public float OriginalHeight { get; set; } = 1024f;

        #endregion //Properties

        #region Ctor

        public ScalableVideoViewControl(Context context) : base(context)
        {
        }

        public ScalableVideoViewControl(Context context, IAttributeSet attrs) : base(context, attrs, 0)
        {
        }

        #endregion //Ctor

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            // A height of zero leaves the base measurement unchanged.
            if (MeasuredHeight > 0)
            {
                float ar = OriginalWidth / OriginalHeight;
                // The width follows from the height, so a height of 1280 with ratio 0.75 gives
                // 960.
                int width = (int)(MeasuredHeight * ar);
                SetMeasuredDimension(width, MeasuredHeight);
            }
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            int mleft = left;
            if (Height > 0)
            {
                float ar = OriginalWidth / OriginalHeight;
                int width = (int)(Height * ar);
                // Half the difference between the current width and the aspect width becomes the
                // left edge: Width 1080 and 960 give 60.
                mleft = (Width - width) / 2;
            }
            base.OnLayout(changed, mleft, top, right, bottom);

        }
    }
}
