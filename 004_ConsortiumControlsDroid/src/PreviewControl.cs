/*
 * A horizontal Gallery whose items come from a CollectionAdapter built from layout attributes.
 * Selecting, clicking or long-clicking an item passes the adapter's raw item to SelectedCommand
 * when selection is allowed and the command can execute. Flings are slowed to a fifth of their
 * speed. When captureHorizontalScroll is on, the touch intercept decides on the first move of each
 * gesture whether it is mainly horizontal, and so scrolls the gallery, or mainly vertical, and so
 * is left to the children.
 */
using System;
using System.Windows.Input;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core.Extensions;
using System.Collections;
using Android.Graphics.Drawables;

namespace Consortium.Controls.Droid
{
	public class PreviewControl : Gallery
	{
		/// <summary>
		/// Turns the custom intercept and scroll handling on; it defaults to true from the
		/// attribute.
		/// </summary>
		private bool mCaptureHorizontalScroll;
		float mInitialX;
		float mInitialY;
		/// <summary>
		/// Set on each Down so that the first scroll step of a gesture is forced to zero horizontal
		/// distance.
		/// </summary>
		private bool mNeedToResetDirection;
		/// <summary>
		/// Becomes true when a gesture's first move is more vertical than horizontal, and stays
		/// true until the next Down.
		/// </summary>
		private bool mIgnoreTouchEventsInSelf;

		public IList Items
		{
			get
			{
				return ItemAdapter.ItemsSource;
			}
			set
			{
				ItemAdapter.ItemsSource = value;
			}
		}

		public ICommand SelectedCommand
		{
			get;
			set;
		}

		public int CenteredIndex
		{
			// The getter always returns 0; only the setter has an effect, by moving the selection.
			get{ return 0;}
			set
			{
				this.SetSelection (value);
			}
		}

		CollectionAdapter ItemAdapter
		{
			get
			{
				// The cast gives null if Adapter has been replaced with another adapter type, and
				// Items would then throw.
				return Adapter as CollectionAdapter;
			}
			set
			{
				Adapter = value;
			}
		}

		public bool AllowsSelection
		{
			get;
			set;
		}

		public PreviewControl (Context context) : base (context)
		{
			Initialize (null, 0);
		}

		public PreviewControl (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (attrs, 0);
		}

		public PreviewControl (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize (attrs, defStyle);
		}

		private void Initialize(IAttributeSet attrs, int defStyle)
		{
			ItemAdapter = new CollectionAdapter (Context);
			TypedArray ta = Context.Theme.ObtainStyledAttributes (attrs, Resource.Styleable.CollectionControl, defStyle, 0);
			TypedArray tp = Context.Theme.ObtainStyledAttributes (attrs, Resource.Styleable.PreviewControl, defStyle, 0);

			// Two styled arrays are read because the settings are split between the shared
			// CollectionControl attributes and the PreviewControl attributes.
			ItemAdapter.ItemTemplateId = ta.GetResourceId (Resource.Styleable.CollectionControl_itemLayout, 0);
			ItemAdapter.LayoutWeight = tp.GetFloat (Resource.Styleable.PreviewControl_containerWeight, 1.0f);
			AllowsSelection = ta.GetBoolean (Resource.Styleable.CollectionControl_allowsSelection, true);

			// The gallery's own layout attributes are handed to the adapter, presumably as the
			// layout parameters for its item containers.
			ItemAdapter.ParentParameters = attrs != null ? GenerateLayoutParams (attrs) : GenerateDefaultLayoutParams ();

			if (tp.GetBoolean (Resource.Styleable.PreviewControl_childMatchParentWidth, false))
			{
				ItemAdapter.ChildWidth = ViewGroup.LayoutParams.MatchParent;
			}

			if (tp.GetBoolean (Resource.Styleable.PreviewControl_childMatchParentHeight, false))
			{
				ItemAdapter.ChildHeight = ViewGroup.LayoutParams.MatchParent;
			}

			// The spacing between items defaults to 100 when the attribute is absent.
			int spacing = ta.GetInteger (Resource.Styleable.CollectionControl_spacing, 100);
			SetSpacing (spacing);
			ta.Recycle ();

			mCaptureHorizontalScroll = tp.GetBoolean(Resource.Styleable.PreviewControl_captureHorizontalScroll, true);
			tp.Recycle ();
		}

		protected override void OnAttachedToWindow ()
		{
			base.OnAttachedToWindow ();

			ItemSelected += OnItemSelected;
			ItemClick += OnItemClick;
			ItemLongClick += OnItemLongClick;
		}

		protected override void OnDetachedFromWindow ()
		{
			base.OnDetachedFromWindow ();
			ItemSelected -= OnItemSelected;
			ItemClick -= OnItemClick;
			ItemLongClick -= OnItemLongClick;
		}

		void OnItemSelected(object sender, ItemSelectedEventArgs e)
		{
			ExecuteCommandOnItem (SelectedCommand, e.Position);
		}

		void OnItemClick(object sender, ItemClickEventArgs e)
		{
			ExecuteCommandOnItem (SelectedCommand, e.Position);
		}

		void OnItemLongClick(object sender, ItemLongClickEventArgs e)
		{
			ExecuteCommandOnItem (SelectedCommand, e.Position);
		}

		/// <summary>
		/// Registers a view to use to populate items in the proxy.
		/// </summary>
		/// <typeparam name="T">Type of Item inheriting CollectionItemView</typeparam>
		public void RegisterView<T>() where T : CollectionItemView
		{
			var adapter = ItemAdapter;
			if (adapter != null)
				adapter.RegisterView<T>();
		}

		protected virtual void ExecuteCommandOnItem(ICommand command, int position)
		{
			// All four conditions must pass: a command, selection allowed, a non-null item at the
			// position, and CanExecute true.
			if(command == null || AllowsSelection == false)
				return;
			
			var item = ItemAdapter.GetRawItem(position);
			if(item == null)
				return;

			if(command.CanExecute(item) == false)
				return;

			command.ExecuteWithRethrow(item);
		}

		/// <summary>
		/// Slows down flinging by reducing the velocity.
		/// </summary>
		/// <param name="e1">E1.</param>
		/// <param name="e2">E2.</param>
		/// <param name="velocityX">Velocity x.</param>
		/// <param name="velocityY">Velocity y.</param>
		public override bool OnFling (Android.Views.MotionEvent e1, Android.Views.MotionEvent e2, float velocityX, float velocityY)
		{
			// Example: a fling at 1000 px/s is passed on as 200 px/s.
			return base.OnFling (e1, e2, velocityX / 5.0f, velocityY / 5.0f);
		}

		public override bool OnScroll (Android.Views.MotionEvent e1, Android.Views.MotionEvent e2, float distanceX, float distanceY)
		{
			if(mCaptureHorizontalScroll == false)
			{
				return base.OnScroll(e1,e2, distanceX, distanceY);
			}
			// Zeroes the horizontal part of the first scroll after a Down, so the jump in position
			// before the intercept decision does not move the gallery.
			if (mNeedToResetDirection)
			{
				mNeedToResetDirection = false;
				distanceX = 0;
			}

			return base.OnScroll(e1, e2, distanceX, distanceY);
		}

		public override bool OnInterceptTouchEvent(MotionEvent e)
		{
			if(mCaptureHorizontalScroll == false)
			{
				return base.OnInterceptTouchEvent(e);
			}
			switch (e.Action)
			{
				case MotionEventActions.Down:
					mIgnoreTouchEventsInSelf = false;
					mNeedToResetDirection = true;
					mInitialX = e.GetX();
					mInitialY = e.GetY();
					return false;

				case MotionEventActions.Move:
					// Decided on the first move only. Returning true takes over the gesture, so
					// later events skip this method, and once it is ignored later moves fall to
					// the final return false.
					if (!mIgnoreTouchEventsInSelf)
					{
						float x = System.Math.Abs(e.GetX() - mInitialX);
						float y = System.Math.Abs(e.GetY() - mInitialY);
						// Ties count as horizontal: moves of dx 5 and dy 5 are intercepted, while
						// dx 3 and dy 10 are left to the children.
						mIgnoreTouchEventsInSelf = x < y;
						return !mIgnoreTouchEventsInSelf;
					}
					break;

				default:
					return base.OnInterceptTouchEvent(e);
			}
			return false;
		}
	}
}
