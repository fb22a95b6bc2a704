/*
 * A RelativeLayout subclass whose three constructors match the standard Android view constructors
 * and all call Initialize. Because Initialize is empty, the control adds nothing to
 * RelativeLayout.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;

using TinyIoC;

namespace Mirelor.KidsWishlist.Droid
{
    public class NavBarProfileControl : RelativeLayout
    {
        public NavBarProfileControl(Context context) : base(context)
        {
            Initialize();
        }

        public NavBarProfileControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public NavBarProfileControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        /// <summary>
        /// Runs from every constructor, so setup placed here applies whichever constructor is used.
        /// </summary>
        private void Initialize()
        {
            
        }

    }
}
