/*
 * Pager used as an animation source in the PLP. GetCellImageControl finds the pager child bound to
 * a given item and returns its web image. It also reports in xOffset how far the cells have
 * shifted when the pager is past its first page.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;
using Consortium.Controls.Droid;
using System;
using System.Linq;

namespace Mirelor.KidsWishlist.Droid
{
    /// <summary>
    /// PagerControl that we animate in the PLP
    /// </summary>
    public class PLPPagerControl : PagerControl,IPLPAnimationSource
    {
        public PLPPagerControl(Context context) : base(context)
        {

        }

        public PLPPagerControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

        public WebImageControl GetCellImageControl(object item, out float xOffset)
        {
            xOffset = 0;
            if (Items != null && Items.Count > 0 && Items.Contains(item))
            {
                int index = Items.IndexOf(item);
                PagerControlItem cell = GetItemAtIndex(index);
                if (cell != null)
                {
                    // On the first page the offset stays 0.
                    if(Position > 0)
                    {
                        // If we aren't on the first page we will have shifted left,
                        // only do this if Position is > 0
                        PagerControlItem nextCell = GetItemAtIndex(index - 1);
                        // The distance between neighbouring cells times the page number gives the
                        // shift. Cells 420 px apart at Position 2 give (0 - 420) * 2 = -840.
                        xOffset = (nextCell.Left - cell.Left) * Position;
                    }


                    WebImageControl image = cell.FindViewById<WebImageControl>(Resource.Id.WebImage);
                    return image;
                }
            }

            return null;
        }

        private PagerControlItem GetItemAtIndex(int index)
        {
            // Children are matched by reference to the bound item, not by index. Only children the
            // pager currently holds are searched, so the result is null when the item has none.
            var boundItem = Items[index];

            //Find the resource index.
            for (var i = 0; i < Pager.ChildCount; i++)
            {
                var item = Pager.GetChildAt(i) as PagerControlItem;
                if (item.BindContext == boundItem)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
