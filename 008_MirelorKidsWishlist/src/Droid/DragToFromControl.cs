/*
 * Lets the user drag an item out of a source view and drop it elsewhere inside this frame. A touch
 * down inside the visible source is intercepted, the source supplies a view for that spot, and
 * that view is added here as a child positioned by its margins. Move events shift those margins.
 * Leaving the frame, or releasing over the source, animates the item back; releasing elsewhere
 * reports the drop through OnItemAdded. End removes the item, hands it back to the source and
 * resets state, and m_isBeingCancelled blocks new drags while a return animation runs.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Util;
using Android.Animation;
using Android.Views.Animations;

using System.Drawing;

namespace Mirelor.KidsWishlist.Droid
{
	public class DragToFromControl : FrameLayout
	{
		public bool         DragEnabled                { get; set; }
		public IDragSource  Source                     { get; set; }
		/// <summary>
		/// Receives the drop position, as the item's left and top margins in this frame, together
		/// with the context object the source returned with the item.
		/// </summary>
		public Action<PointF, object> OnItemAdded      { get; set; }

		private View      m_dragView;
		/// <summary>
		/// The item's frame in this control's coordinates when the drag began; it is the origin for
		/// moves and the target of the return animation.
		/// </summary>
		private RectangleF m_startFrame;
		/// <summary>
		/// Touch-down point relative to this control.
		/// </summary>
		private PointF      m_startPos;
		private object    m_context;
		private bool      m_isBeingCancelled;

		public DragToFromControl (Context context) : base (context)
		{
			Initialize(context, null, 0);
		}

		public DragToFromControl (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize(context, attrs, 0);
		}
		
		public DragToFromControl (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize(context, attrs, defStyle);
		}

		private void Initialize(Context context, IAttributeSet attrs, int defStyle)
		{
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing) 
			{
				
			}
			
			base.Dispose (disposing);
		}

		public override bool OnTouchEvent (MotionEvent e) 
		{
			if(!DragEnabled || m_dragView == null || m_isBeingCancelled)
				return base.OnTouchEvent(e);
			
			// The drag view was added with this frame's layout parameters, so its margins hold its
			// current position.
			LayoutParams lp = (LayoutParams)m_dragView.LayoutParameters;
			
			if(e.ActionMasked == MotionEventActions.Move)
			{
				PointF rel = GetRelativeTouch(e);
				
				// The new position is the start frame moved by the finger's offset since touch
				// down: with start frame X 40, the down event at 60 and the finger now at 160, the
				// margin becomes 140.
				lp.LeftMargin = (int)(m_startFrame.X + rel.X - m_startPos.X);
				lp.TopMargin = (int)(m_startFrame.Y + rel.Y - m_startPos.Y);
				
				m_dragView.LayoutParameters = lp;
				
				if(!IsInBounds())
				{			
					// Set before the animation starts, so further moves and the up event go
					// straight to the base handler until End clears the flag.
					m_isBeingCancelled = true;
					
					// The margins stay where the finger left them, so the animation translates the
					// view by the difference back to the start frame instead of changing the
					// margins.
					m_dragView.Animate()
						.SetDuration (500)
						.SetInterpolator(new AccelerateDecelerateInterpolator())
						.TranslationXBy(m_startFrame.X - lp.LeftMargin)
						.TranslationYBy(m_startFrame.Y - lp.TopMargin)
						.WithEndAction (new Java.Lang.Runnable (End));
				}
				
			}
			else if(e.ActionMasked == MotionEventActions.Up)
			{
				if(IsInBounds())
				{
					// Dropping with the item's centre over the source counts as putting it back,
					// so the item returns and nothing is added.
					if(InSource())
					{
						m_isBeingCancelled = true;
						
						m_dragView.Animate()
							.SetDuration (500)
							.SetInterpolator(new AccelerateDecelerateInterpolator())
							.TranslationXBy(m_startFrame.X - lp.LeftMargin)
							.TranslationYBy(m_startFrame.Y - lp.TopMargin)
							.WithEndAction (new Java.Lang.Runnable (End));
						
						// Returns early so that End runs from the animation's end action rather
						// than removing the view at once.
						return true;
					}
					
					if(OnItemAdded != null)
					{
						OnItemAdded(new PointF(lp.LeftMargin, lp.TopMargin), m_context);
					}
					
				}

				// An up event outside the bounds also ends here; while a return animation runs,
				// events never reach this point because the first check hands them to the base
				// handler.
				End();
			}
			else if(e.ActionMasked == MotionEventActions.Cancel)
			{
				End();
			}
			
			return true;
		}
		
		public override bool OnInterceptTouchEvent (MotionEvent ev) 
		{			
			// Only a fresh down event can start a drag, and only while dragging is on and neither
			// an item nor a return animation is in progress; every other event gets the base
			// behaviour.
			if(!DragEnabled || m_dragView != null || m_isBeingCancelled ||
				ev.ActionMasked != MotionEventActions.Down )
				return base.OnInterceptTouchEvent(ev);
			
			m_startPos = GetRelativeTouch(ev);

			// Source must also be a View, since its position and size within this control are
			// measured here.
			View target = (View)Source;
			
			RectangleF sourceFrame = new RectangleF(
				ViewUtility.GetRelativeLeft(target, this),
				ViewUtility.GetRelativeTop(target, this),
				target.Width,
				target.Height);

			// Touch point relative to the source's own top-left corner, which is the form CanDrag
			// and GetDragItemForPosition take.
			PointF rel = new PointF(m_startPos.X - sourceFrame.Left, m_startPos.Y - sourceFrame.Top );

			if(target.Visibility == ViewStates.Visible && sourceFrame.Contains(m_startPos) &&
				Source.CanDrag(rel) )			
			{			
				View dragItem = Source.GetDragItemForPosition(rel, out m_context);
				
				if(dragItem != null)
				{
					m_dragView = dragItem;

					LayoutParams lp = (LayoutParams)m_dragView.LayoutParameters;
					
					// The item's margins are read as its offset inside the source, so its start
					// frame is the source position plus those margins. Width and height come from
					// the layout parameters, which therefore need explicit pixel sizes.
					m_startFrame = new RectangleF(sourceFrame.X + lp.LeftMargin, sourceFrame.Y + lp.TopMargin, lp.Width, lp.Height);

					lp.LeftMargin = (int)m_startFrame.X;
					lp.TopMargin = (int)m_startFrame.Y;

					AddView(m_dragView, lp);
					
					// Returning true takes the gesture away from the children, so the rest of its
					// events go to OnTouchEvent.
					return true;
				}
				
			}
			
			return base.OnInterceptTouchEvent(ev);
		}

		private void End()
		{
			// End is reached both from the up handler and from an animation's end action; the null
			// check makes a second call do nothing.
			if(m_dragView == null)
				return;
			
			this.RemoveView(m_dragView);
			
			Source.DisposeItem(m_dragView);

			m_dragView = null;
			m_context = null;
			m_isBeingCancelled = false;
		}
		
		private bool IsInBounds()
		{
			if(m_dragView == null)
				return false;
			
			LayoutParams lp 	= (LayoutParams)m_dragView.LayoutParameters;

			PointF topLeft 	= new PointF(lp.LeftMargin, lp.TopMargin);
			
			// The lower edge tested is half the item's height, so the bottom half may leave the
			// frame. In a 400 by 600 frame, a 100 by 80 item at margin (290, 550) tests (390, 590)
			// and counts as in bounds, even though it reaches 630.
			PointF bottomRight = new PointF(lp.LeftMargin + lp.Width, lp.TopMargin + (lp.Height * 0.5f));
							   
			RectangleF bounds = new RectangleF(0, 0, Width, Height);
			
			return bounds.Contains(topLeft) && bounds.Contains(bottomRight);
		}
		
		private bool InSource()
		{
			if(m_dragView == null)
				return false;
			
			View target = (View)Source;
			
			RectangleF sourceFrame = new RectangleF(
				ViewUtility.GetRelativeLeft(target, this),
				ViewUtility.GetRelativeTop(target, this),
				target.Width,
				target.Height);
			
			LayoutParams lp = (LayoutParams)m_dragView.LayoutParameters;
			
			// Uses the item's centre: a 100 by 80 item at margin (50, 20) is tested at (100, 60).
			PointF mid = new PointF(lp.LeftMargin + lp.Width / 2f, lp.TopMargin + lp.Height / 2f);
							   
			return sourceFrame.Contains(mid);
		}

		protected PointF GetRelativeTouch(MotionEvent e)
		{
			int[] drawerLoc = new int[2];
			this.GetLocationOnScreen(drawerLoc);

			// RawX and RawY are screen coordinates, so subtracting this control's screen position
			// gives local ones: a raw X of 300 with the control at screen X 50 gives 250.
			float x = e.RawX - drawerLoc[0];
			float y = e.RawY - drawerLoc[1];
			
			return new PointF(x, y);
		}
    }
}
