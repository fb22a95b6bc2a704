/*
 * Static view helpers. GetRelativeLeft and GetRelativeTop find a view's position inside an
 * ancestor by adding up offsets along its parent chain. GrayOut tints a view's background gray or
 * removes the tint.
 */
using Android.Graphics;
using Android.Views;

namespace Mirelor.KidsWishlist.Droid
{
    public static class ViewUtility
    {
        public static int GetRelativeLeft(View ofView, View toView)
        {
            // toView must be an ancestor of ofView. An image at left 10 inside a cell at left 420
            // inside toView returns 430.
            if ((object)ofView.Parent == toView)
            {
                return ofView.Left;
            }
            return ofView.Left + GetRelativeLeft((View)ofView.Parent, toView);
        }

        public static int GetRelativeTop(View ofView, View toView)
        {
            if ((object)ofView.Parent == toView)
            {
                return ofView.Top;
            }
            return ofView.Top + GetRelativeTop((View)ofView.Parent, toView);
        }

        public static void GrayOut(this View view, bool gray = true, int a = 120)
        {
            // Views without a background are left as they are.
            if (view.Background != null)
            {
                if (gray)
                {
                    // The default a = 120 multiplies each colour channel by 120/255, roughly 47
                    // percent, which darkens the background.
                    view.Background.SetColorFilter(new Color(a, a, a), PorterDuff.Mode.Multiply);
                }
                else
                {
                    view.Background.ClearColorFilter();
                }
            }
        }
    }
}
