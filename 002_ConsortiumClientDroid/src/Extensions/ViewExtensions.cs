/*
 * Recursively disposes an Android view tree: for each view, first its children (last to first),
 * then any extra subviews it lists, then the view itself.
 */
using Android.Views;

namespace Consortium.Client.Droid.Extensions
{
    public static class ViewExtensions
    {
        /// <summary>
        /// Disposes the view, its children and the sub views it names for disposal.
        /// </summary>
        public static void DisposeEx(this View view)
        {
            // Null is ignored, so null children or null entries in DisposeExSubviews are skipped.
            if (view == null)
            {
                return;
            }

            var group = view as ViewGroup;
            if (group != null)
            {
                for (var i = group.ChildCount - 1; i >= 0; i--)
                {
                    group.GetChildAt(i).DisposeEx();
                }
            }

            var extra = view as IDisposeExSubViews;
            if (extra != null && extra.DisposeExSubviews != null)
            {
                foreach (var subview in extra.DisposeExSubviews)
                {
                    subview.DisposeEx();
                }
            }

            view.Dispose();
        }
    }
}
