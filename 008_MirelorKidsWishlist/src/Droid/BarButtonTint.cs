/*
 * A BarButton whose icon darkens while touched. Touch down multiplies the image by mid-gray (127),
 * and up, cancel or outside multiplies by white, which leaves its colours unchanged.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Consortium.Client.Droid;

namespace Mirelor.KidsWishlist.Droid
{
    /// <summary>
    /// barbutton that grayscales its icon on press.
    /// </summary>
    public class BarButtonTint : BarButton, View.IOnTouchListener
    {
        public BarButtonTint(Context context) : base(context)
        {
            // The base inflation step runs here, and the touch listener is attached only if the
            // image then exists.
            base.OnFinishInflate();

            if(m_image != null)
            {
                m_image.SetOnTouchListener(this);
            }
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    m_image.SetColorFilter(new Color(127, 127, 127, 255), PorterDuff.Mode.Multiply);
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                case MotionEventActions.Outside:
                    m_image.SetColorFilter(new Color(255, 255, 255, 255), PorterDuff.Mode.Multiply);
                    break;
            }

            // The event is passed on to the image so its own touch handling still runs; its result
            // tells Android whether the touch was used.
            return m_image.OnTouchEvent(e);
        }
    }

}
