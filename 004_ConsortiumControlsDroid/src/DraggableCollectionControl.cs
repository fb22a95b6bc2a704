/*
 * A CollectionControl whose rows can be reordered by a long-press drag when DraggingEnabled is
 * set. A long press records the source position and starts a platform drag. Each drag location
 * event hit-tests the visible cells to find the row under the pointer, and OnDraw paints a thin
 * red bar along that row's top edge. On drop the item is moved within Items and OnDragCompleted
 * runs; both drop and end reset the tracked indices to -1.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Util;
using Android.Runtime;
using Android.Widget;
using Android.OS;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Database;

namespace Consortium.Controls.Droid
{
    public class DraggableCollectionControl : CollectionControl
    {
        public bool DraggingEnabled { get; set; }

        /// <summary>
        /// -1 means no drag in progress or no row under the pointer. m_lastLastIndexUnderDrag keeps
        /// the previous hit so the view redraws only when the hovered row changes.
        /// </summary>
        private int m_dragFromIndex = -1;
        private int m_lastIndexUnderDrag = -1;
        private int m_lastLastIndexUnderDrag = -1;

        private Paint m_dropZonePaint;

        public DraggableCollectionControl(Context context) : base(context)
        {
            Initialize(null, 0);
        }

        public DraggableCollectionControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs, 0);
        }

        public DraggableCollectionControl(Context context, IAttributeSet attrs, int defStyle)
          : base(context, attrs, defStyle)
        {
            Initialize(attrs, defStyle);
        }

        /// <summary>
        /// Hides rather than overrides the base Initialize: it runs the base setup and then builds
        /// the drop-indicator paint.
        /// </summary>
        new public void Initialize(IAttributeSet attrs, int defStyle)
        {
            base.Initialize(attrs, defStyle);

            setupPaint();
        }

        private void setupPaint()
        {
            m_dropZonePaint = new Paint()
            {
                Color = Android.Graphics.Color.Red,
                AntiAlias = true,
                StrokeWidth = 4.0F
            };
            m_dropZonePaint.SetStyle(Paint.Style.Fill);
        }

        /// <summary>
        /// Replaces the base long-press behaviour, so SelectedCommand never runs on a long press
        /// here, and with dragging off the press is ignored. The clip data carries the position as
        /// text.
        /// </summary>
        public override void OnItemLongClick(object sender, ItemLongClickEventArgs e)
        {
            if (!DraggingEnabled)
            {
                return;
            }

            m_dragFromIndex = e.Position;

            int position = e.Position;
            View view = e.View;

            ClipData clipData = ClipData.NewPlainText("category", position.ToString());
            View.DragShadowBuilder shadowBuilder = new View.DragShadowBuilder(view);

            view.StartDrag(clipData, shadowBuilder, null, 0);
        }

        /// <summary>
        /// Drag coordinates and child bounds are both relative to this control, so each visible
        /// child's Left, Top, Right and Bottom are tested directly. The child index is the adapter
        /// position minus FirstVisiblePosition. Returns -1 over gaps or outside every cell.
        /// </summary>
        private int GetChildIndexUnderPointRelativeToCollectionControl(int x, int y)
        {
            int itemCount = Items.Count;
            View child = null;
            for (int index = FirstVisiblePosition; index <= LastVisiblePosition; index++)
            {
                child = GetChildAt(index - FirstVisiblePosition);
                Rect r = new Rect(child.Left, child.Top, child.Right, child.Bottom);
                if (r.Contains(x, y))
                {
                    return index;
                }
            }
            return -1;
        }

        public override void OnDrag(object sender, DragEventArgs e)
        {
            var dragEvent = e.Event;
            
            switch (dragEvent.Action)
            {
                // Reporting Started as handled is what lets this view keep receiving the later
                // drag events.
                case DragAction.Started:
                    e.Handled = true;
                    break;

                case DragAction.Entered:
                    int x = (int)e.Event.GetX();
                    int y = (int)e.Event.GetY();

                    m_lastIndexUnderDrag = GetChildIndexUnderPointRelativeToCollectionControl(x, y);
                    InvalidateViews();
                    break;

                case DragAction.Location:
                    int xx = (int)e.Event.GetX();
                    int yy = (int)e.Event.GetY();

                    m_lastLastIndexUnderDrag = m_lastIndexUnderDrag;
                    m_lastIndexUnderDrag = GetChildIndexUnderPointRelativeToCollectionControl(xx, yy);

                    // Redraws only when the hovered row changes, not on every pointer move.
                    if (m_lastLastIndexUnderDrag != m_lastIndexUnderDrag)
                    {
                        InvalidateViews();
                    }
                    break;

                case DragAction.Drop:
                    e.Handled = true;
                    var item = e.Event.ClipData.GetItemAt(0).Text;

                    // Dropping onto the source row, or outside any row, leaves the list unchanged.
                    if (m_dragFromIndex != m_lastIndexUnderDrag && m_dragFromIndex != -1 && m_lastIndexUnderDrag != -1)
                    {
                        MoveItem(m_dragFromIndex, m_lastIndexUnderDrag);
                    }

                    m_dragFromIndex = -1;
                    m_lastIndexUnderDrag = -1;
                    break;

                // Ended follows both drops and cancelled drags; clearing the state and redrawing
                // removes the indicator.
                case DragAction.Ended:
                    e.Handled = true;
                    m_dragFromIndex = -1;
                    m_lastIndexUnderDrag = -1;
                    InvalidateViews();
                    break;

                case DragAction.Exited:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Inserts a copy first, then removes the original, whose index has shifted by one if the
        /// copy landed before it. From 1 to 4 in A,B,C,D,E: the insert gives A,B,C,D,B,E and
        /// removing index 1 gives A,C,D,B,E. From 4 to 1: the insert gives A,E,B,C,D,E and removing
        /// index 5 gives A,E,B,C,D.
        /// </summary>
        private void MoveItem(int itemFromIndex, int itemToIndex)
        {
            var itemValue = Items[itemFromIndex];

            Items.Insert(itemToIndex, itemValue);
            if (itemFromIndex > itemToIndex)
            {
                Items.RemoveAt(itemFromIndex + 1);
            }
            else
            {
                Items.RemoveAt(itemFromIndex);
            }

            InvalidateViews();
            OnDragCompleted();
        }

        /// <summary>
        /// Empty hook for subclasses, run after each completed move.
        /// </summary>
        protected virtual void OnDragCompleted()
        {
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            if (m_lastIndexUnderDrag != -1)
            {
				// Maps the adapter position to a child index; GetChildAt returns null when that
				// row has scrolled out of view.
				View underDragView = GetChildAt(m_lastIndexUnderDrag - FirstVisiblePosition);

                if (underDragView != null)
                {
                    // A 2-pixel strip ending at the hovered cell's top edge marks where the item
                    // will be inserted.
                    Rect dropZoneRect = new Rect(underDragView.Left, underDragView.Top - 2, underDragView.Right, underDragView.Top);
                    canvas.DrawRect(dropZoneRect, m_dropZonePaint);
                }
            }
        }
    }
}
