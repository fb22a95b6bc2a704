/*
 * Button that darkens its background while pressed by overriding Pressed. Pressing multiplies the
 * background by gray 127, and releasing multiplies it by white, which leaves its colours
 * unchanged.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Mirelor.KidsWishlist.Droid
{
    public class ButtonTintControl : Button
    {
        public ButtonTintControl(Context context) : base(context)
        {
            // default constructor
        }

        public ButtonTintControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ButtonTintControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public override bool Pressed
        {
            get
            {
                return base.Pressed;
            }
            set
            {
                // The base state changes first, and then the tint follows the new value.
                base.Pressed = value;
                if (value)
                {
                    Background.SetColorFilter(new Color(127, 127, 127, 255), PorterDuff.Mode.Multiply);
                }
                else
                {
                    Background.SetColorFilter(new Color(255, 255, 255, 255), PorterDuff.Mode.Multiply);
                }
            }
        }
    }
}
