/*
 * Collection control used as an animation source in the PLP. GetCellImageControl finds the
 * on-screen cell for a given item and returns that cell's web image, or null. Here xOffset is
 * always 0.
 */
using System;
using Android.Content;
using Consortium.Client.Core;
using Consortium.Controls.Droid;
using Android.Util;
using Android.Runtime;
using Android.Views;
using System.Linq;

namespace Mirelor.KidsWishlist.Droid
{
    /// <summary>
    /// Expands collection control, used in Plp
    /// </summary>
    public class PLPCollectionControl : CollectionControl, IPLPAnimationSource
    {
        public PLPCollectionControl(Context context) : base(context)
        {
            // default constructor
            Initialize(null, 0);
        }

        public PLPCollectionControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs, 0);
        }

        public PLPCollectionControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(attrs, defStyle);
        }

        public WebImageControl GetCellImageControl(object item, out float xOffset)
        {
            xOffset = 0;
            // Unknown items and empty or null lists give null.
            if (Items != null && Items.Count > 0 && Items.Contains(item))
            {
                int index = Items.IndexOf(item);
                // Child views exist only for visible rows, so the item index is shifted by the
                // first visible position; item 7 with row 5 first on screen is child 2. An item
                // scrolled off screen gives no cell.
                View cell = GetChildAt(index - FirstVisiblePosition);
                if (cell != null)
                {
                    WebImageControl image = cell.FindViewById<WebImageControl>(Resource.Id.WebImage);
                    return image;
                }
            }

            return null;
        }

    }
}
