/*
 * Pager that can act as a drag source. CanDrag checks visibility and DragEnabled, finds the cell
 * under the point and allows a drag only when that cell's TabCellItem is Selected, caching the
 * cell. GetDragItemForPosition then uses the cached cell, or searches again, to build a loose copy
 * of the cell's image. It sets the copy's margins to match the original on screen, returns it with
 * the cell's bind context and clears the cache. DisposeItem disposes the view it returned.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Consortium.Controls.Droid;
using System.Drawing;
using Mirelor.KidsWishlist.Core;

namespace Mirelor.KidsWishlist.Droid
{
    public class DragSourcePagerControl : PagerControl, IDragSource
    {
        public bool DragEnabled { get; set; } = true;
        public DragSourcePagerControl(Context context) : base(context)
        {

        }

        public DragSourcePagerControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

        private View m_cachedCell;
        int VisibleChildren = 1;

        public bool CanDrag(PointF point)
        {
            // The cache is cleared on each check, so a refused drag leaves no stale cell behind.
            m_cachedCell = null;
            if (Visibility != ViewStates.Visible || !DragEnabled)
            {
                return false;
            }

            var child = GetCellAtPoint(point);
            if (child != null)
            {
                // Cells are expected to be bound to a TabCellItem.
                var cell = (child as PagerControlItem).BindContext as TabCellItem;
                if (cell.Selected)
                {
                    m_cachedCell = child;
                }
                return cell.Selected;
            }

            return false;
        }

        public View GetDragItemForPosition(PointF point, out object context)
        {
            context = null;
            var child = m_cachedCell ?? GetCellAtPoint(point);

            if (child != null)
            {
                context = (child as PagerControlItem).BindContext;

                // A fresh copy of the cell is inflated from the adapter, so the image view handed
                // out is never one the pager is still showing.
                PagerControlItem draggedCell = ItemAdapter.InflateItem(Context, context) as PagerControlItem;

                //only need one of these (the other 2 are off screen in the pager)
                ImageControl dragImage = draggedCell.FindViewById<ImageControl>(Resource.Id.Image);
                (dragImage.Parent as ViewGroup).RemoveView(dragImage);
                draggedCell.BindContext = null;
                draggedCell.Dispose();

                ImageControl image = child.FindViewById<ImageControl>(Resource.Id.Image);
                float relativeX = ViewUtility.GetRelativeLeft(image, this);
                float relativeY = ViewUtility.GetRelativeTop(image, this);

                var parms = new FrameLayout.LayoutParams(image.Width, image.Height);
                // Child positions are measured along the pager's whole strip, so the current
                // page's offset is subtracted. With Width 400, PageMargin 20 and Position 2 the
                // offset is 840, and an image at 900 gets a left margin of 60.
                parms.LeftMargin = (int)relativeX - Position * GetCellOffset();
                parms.TopMargin = (int)relativeY;
                dragImage.LayoutParameters = parms;

                m_cachedCell = null;

                return dragImage;
            }
            return null;
        }

        public void DisposeItem(View view)
        {
            if (view != null)
            {
                view.Dispose();
            }
        }

        View GetCellAtPoint(PointF point)
        {
            for (int i = 0; i < Pager.ChildCount; i++)
            {
                View child = Pager.GetChildAt(i);
                ImageControl image = child.FindViewById<ImageControl>(Resource.Id.Image);

                // This does the reverse: the touch X is moved onto the strip, so 60 on page 2
                // becomes 900 before the hit test.
                PointF realPoint = new PointF(point.X + (Position * GetCellOffset()), point.Y);
                // The hit test uses each child's image rectangle, not the whole cell.
                if (new RectangleF(ViewUtility.GetRelativeLeft(image, this), ViewUtility.GetRelativeTop(image, this), image.Width, image.Height).Contains(realPoint))
                {
                    return child;
                }
            }
            return null;
        }

        public void SetVisibleChldren(int children)
        {
            VisibleChildren = children;
        }

        int GetCellOffset()
        {
            // One page step is the control's width plus the pager's page margin.
            return Width + Pager.PageMargin;
        }
    }
}
