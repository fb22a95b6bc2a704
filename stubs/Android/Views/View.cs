// Stand-in for Android.Views.View and ViewGroup of Mono.Android: views keep their properties, children and listeners; events fire when delivered (PerformClick, DispatchTouchEvent ...); measure and layout are a plain box model.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
	/// <summary>
	/// Imitates the Android view tree so view code can run without a device. Each view keeps its
	/// properties, listeners and focus state in plain fields. A ViewGroup keeps an ordered child
	/// list and passes attach state, touches, drawing and measure and layout passes down it, while
	/// RequestLayout climbs to the root and its owning window. Touches, clicks, drags and layout
	/// happen only when a caller delivers them. A group measures and places every child in the same
	/// padded box, moved only by gravity.
	/// </summary>
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum LayerType { None = 0, Software = 1, Hardware = 2 }
	public enum MeasureSpecMode { Unspecified = 0, AtMost = -2147483648, Exactly = 1073741824 }
	public enum DragAction { Started = 1, Location = 2, Drop = 3, Ended = 4, Entered = 5, Exited = 6 }
	[Flags]
	public enum StatusBarVisibility { Visible = 0, Hidden = 1 }
	[Flags]
	public enum SystemUiFlags { Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LayoutStable = 256, LayoutHideNavigation = 512, LayoutFullscreen = 1024, Immersive = 2048, ImmersiveSticky = 4096 }

	public interface IViewParent : IJavaObject
	{
		IViewParent Parent { get; }
		void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
		void RequestLayout();
		void BringChildToFront(View child);
	}

	public partial class View : Java.Lang.Object
	{
		public static readonly int NoId = -1;
		Dictionary<int, Java.Lang.Object> m_keyedTags;
		ViewStates m_visibility;
		bool m_enabled = true;
		bool m_selected, m_pressed, m_activated;
		IOnClickListener m_clickListener;
		IOnTouchListener m_touchListener;
		Drawable m_background;
		internal IViewParent m_parent;
		bool m_attached;
		ViewGroup.LayoutParams m_layoutParams;

		public View(Context context) { Context = context ?? Android.App.Application.Context; }
		public View(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { if (attrs != null) ApplyAttributes(attrs); }

		/// <summary>Reads the android: attributes every view takes (id, visibility, enabled, tag, padding, alpha, background ...).</summary>
		void ApplyAttributes(IAttributeSet attrs)
		{
			var a = attrs as XmlAttributeSet;
			string v;
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "id")) != null)
			{
				IdName = XmlAttributeSet.RefName(v);
				Id = a != null ? a.ResolveId(v) : 0;
			}
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "visibility")) != null)
			{
				m_visibility = v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			}
			m_enabled = attrs.GetAttributeBooleanValue(XmlAttributeSet.AndroidNs, "enabled", true);
			Clickable = attrs.GetAttributeBooleanValue(XmlAttributeSet.AndroidNs, "clickable", Clickable);
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "tag")) != null)
			{
				Tag = XmlAttributeSet.Text(v);
			}
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "contentDescription")) != null)
			{
				ContentDescription = XmlAttributeSet.Text(v);
			}
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "alpha")) != null)
			{
				Alpha = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
			}
			var dm = Context.Resources.DisplayMetrics;
			var p = ResourceTable.ParseDimension(ResourceTable.Resolve(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "padding")), dm);
			float Pad(string name) { var s = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, name); return s == null ? p : ResourceTable.ParseDimension(ResourceTable.Resolve(s), dm); }
			PaddingLeft = (int)Pad("paddingLeft");
			PaddingTop = (int)Pad("paddingTop");
			PaddingRight = (int)Pad("paddingRight");
			PaddingBottom = (int)Pad("paddingBottom");
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "background")) != null)
			{
				m_background = Drawable.FromAttribute(Context, v);
			}
		}

		public Context Context { get; private set; }
		public Resources Resources { get { return Context.Resources; } }
		public virtual int Id { get; set; }
		/// <summary>The name of the view's id as the layout gave it (stand-in only; FindViewById also matches views by this name).</summary>
		public string IdName { get; set; }
		public virtual Java.Lang.Object Tag { get; set; }
		public void SetTag(int key, Java.Lang.Object tag) { (m_keyedTags ?? (m_keyedTags = new Dictionary<int, Java.Lang.Object>()))[key] = tag; }
		public Java.Lang.Object GetTag(int key) { return m_keyedTags != null && m_keyedTags.TryGetValue(key, out var t) ? t : null; }
		public virtual ViewStates Visibility { get { return m_visibility; } set { if (m_visibility != value) { m_visibility = value; OnVisibilityChanged(this, value); RequestLayout(); } } }
		protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility) { }
		public virtual float Alpha { get; set; } = 1f;
		public virtual bool Enabled { get { return m_enabled; } set { m_enabled = value; } }
		public virtual bool Selected { get { return m_selected; } set { m_selected = value; } }
		public virtual bool Pressed { get { return m_pressed; } set { m_pressed = value; } }
		public virtual bool Activated { get { return m_activated; } set { m_activated = value; } }
		public virtual bool Clickable { get; set; }
		public virtual bool LongClickable { get; set; }
		public virtual bool Focusable { get; set; }
		public virtual bool FocusableInTouchMode { get; set; }
		public bool IsFocused { get { return RootView.m_focused == this; } }
		public bool HasFocus { get { var f = RootView.m_focused; for (var v = f; v != null; v = v.m_parent as View) if (v == this) return true; return false; } }
		View m_focused;
		public View FindFocus() { return RootView.m_focused; }
		/// <summary>
		/// Always takes focus and returns true, even for a view that is not focusable; Android
		/// returns false and leaves focus where it was when the view cannot take focus.
		/// </summary>
		public virtual bool RequestFocus() { var old = RootView.m_focused; RootView.m_focused = this; if (old != this) { old?.OnFocusChanged(false); OnFocusChanged(true); } return true; }
		public bool RequestFocusFromTouch() { return RequestFocus(); }
		/// <summary>
		/// Gives whether the view is attached to a window, so any attached view reports window
		/// focus; Android reports whether its window currently has input focus.
		/// </summary>
		public bool HasWindowFocus { get { return m_attached; } }
		public virtual void ClearFocus() { if (IsFocused) { RootView.m_focused = null; OnFocusChanged(false); } }
		void OnFocusChanged(bool hasFocus) { FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus)); }
		public bool SoundEffectsEnabled { get; set; } = true;
		public bool WillNotDraw { get; private set; }
		public void SetWillNotDraw(bool willNotDraw) { WillNotDraw = willNotDraw; }
		public LayerType LayerType { get; private set; }
		public void SetLayerType(LayerType layerType, Paint paint) { LayerType = layerType; }
		public virtual Java.Lang.ICharSequence ContentDescriptionFormatted { get; set; }
		public string ContentDescription { get { return ContentDescriptionFormatted?.ToString(); } set { ContentDescriptionFormatted = value == null ? null : new Java.Lang.String(value); } }
		public StatusBarVisibility SystemUiVisibility { get; set; }
		public int MinimumWidth { get; private set; }
		public int MinimumHeight { get; private set; }
		public void SetMinimumWidth(int w) { MinimumWidth = w; }
		public void SetMinimumHeight(int h) { MinimumHeight = h; }
		protected int SuggestedMinimumWidth { get { return MinimumWidth; } }
		protected int SuggestedMinimumHeight { get { return MinimumHeight; } }
		public int ScrollX { get; set; }
		public int ScrollY { get; set; }
		public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
		public IBinder WindowToken { get { return m_attached ? RootToken.Instance : null; } }
		sealed class RootToken : Java.Lang.Object, IBinder { public static readonly RootToken Instance = new RootToken(); }

		// Parents and tree
		public IViewParent Parent { get { return m_parent; } }
		public View RootView { get { var v = this; while (v.m_parent is View p) v = p; return v; } }
		public bool IsAttachedToWindow { get { return m_attached; } }
		public bool IsShown { get { for (View v = this; v != null; v = v.m_parent as View) if (v.m_visibility != ViewStates.Visible) return false; return m_attached; } }

		internal void DispatchAttached(bool attached)
		{
			if (m_attached == attached)
			{
				return;
			}
			m_attached = attached;
			if (attached) OnAttachedToWindow(); else OnDetachedFromWindow();
			if (this is ViewGroup g)
			{
				foreach (var c in g.Children.ToList())
				{
					c.DispatchAttached(attached);
				}
			}
			(attached ? ViewAttachedToWindow : ViewDetachedFromWindow)?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void OnAttachedToWindow() { }
		protected virtual void OnDetachedFromWindow() { }
		internal void DispatchWindowVisibility(ViewStates visibility)
		{
			OnWindowVisibilityChanged(visibility);
			if (this is ViewGroup g)
			{
				foreach (var c in g.Children.ToList())
				{
					c.DispatchWindowVisibility(visibility);
				}
			}
		}
		protected virtual void OnWindowVisibilityChanged(ViewStates visibility) { }
		protected virtual void OnFinishInflate() { }
		internal void FinishInflate() { OnFinishInflate(); }
		public event EventHandler ViewAttachedToWindow;
		public event EventHandler ViewDetachedFromWindow;
		public virtual void OnWindowFocusChanged(bool hasWindowFocus) { }

		public View FindViewById(int id) { return FindViewTraversal(id, true) ?? FindViewTraversal(id, false); }
		public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }

		/// <summary>A view matches by its number, or (second pass) by its layout id name when the caller's Resource class numbers that name otherwise.</summary>
		View FindViewTraversal(int id, bool exact)
		{
			if (id == NoId || id == 0)
			{
				return null;
			}
			HashSet<string> names = null;
			if (!exact)
			{
				names = new HashSet<string>(ResourceTable.NamesOf("Id", id).Select(n => n.Name));
				if (names.Count == 0)
				{
					return null;
				}
			}
			return Descendants(true).FirstOrDefault(v => exact ? v.Id == id : v.IdName != null && names.Contains(v.IdName));
		}

		/// <summary>This view and every view below it, depth first.</summary>
		public IEnumerable<View> Descendants(bool includeSelf)
		{
			if (includeSelf)
			{
				yield return this;
			}
			if (this is ViewGroup g)
			{
				foreach (var c in g.Children.ToList())
				{
					foreach (var d in c.Descendants(true))
					{
						yield return d;
					}
				}
			}
		}

		public static View Inflate(Context context, int resource, ViewGroup root) { return LayoutInflater.From(context).Inflate(resource, root); }

		// Layout parameters and geometry
		public virtual ViewGroup.LayoutParams LayoutParameters { get { return m_layoutParams; } set { m_layoutParams = value; RequestLayout(); } }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width { get { return Right - Left; } }
		public int Height { get { return Bottom - Top; } }
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public virtual void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; RequestLayout(); }
		public bool IsLayoutRequested { get; private set; }
		public float TranslationX { get; set; }
		public float TranslationY { get; set; }
		public float TranslationZ { get; set; }
		public float Elevation { get; set; }
		public float Z { get { return Elevation + TranslationZ; } set { TranslationZ = value - Elevation; } }
		public float ScaleX { get; set; } = 1f;
		public float ScaleY { get; set; } = 1f;
		public float PivotX { get; set; }
		public float PivotY { get; set; }
		public float Rotation { get; set; }
		public float GetX() { return Left + TranslationX; }
		public float GetY() { return Top + TranslationY; }
		public void SetX(float x) { TranslationX = x - Left; }
		public void SetY(float y) { TranslationY = y - Top; }

		/// <summary>
		/// Adds only each view's position and translation, minus the parents' scroll offsets.
		/// Android also applies each view's scale, rotation and pivot, and the window's own
		/// position on screen, so scaled or rotated views land elsewhere on a device.
		/// </summary>
		public void GetLocationOnScreen(int[] location)
		{
			float x = 0, y = 0;
			for (View v = this; v != null; v = v.m_parent as View)
			{
				x += v.GetX() - (v == this ? 0 : v.ScrollX);
				y += v.GetY() - (v == this ? 0 : v.ScrollY);
			}
			location[0] = (int)x;
			location[1] = (int)y;
		}
		public void GetDrawingRect(Rect outRect) { outRect.Set(ScrollX, ScrollY, ScrollX + Width, ScrollY + Height); }
		public bool GetGlobalVisibleRect(Rect r) { var l = new int[2]; GetLocationOnScreen(l); r.Set(l[0], l[1], l[0] + Width, l[1] + Height); return IsShown && Width > 0 && Height > 0; }
		/// <summary>
		/// The globalOffset argument is ignored here; Android fills it with the view's offset in
		/// the window.
		/// </summary>
		public bool GetGlobalVisibleRect(Rect r, Point globalOffset) { return GetGlobalVisibleRect(r); }

		/// <summary>
		/// Calls OnMeasure on every call and never checks that it set a size; Android caches
		/// measure results and throws IllegalStateException when onMeasure does not call
		/// setMeasuredDimension.
		/// </summary>
		public void Measure(int widthMeasureSpec, int heightMeasureSpec) { OnMeasure(widthMeasureSpec, heightMeasureSpec); }
		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			SetMeasuredDimension(GetDefaultSize(SuggestedMinimumWidth, widthMeasureSpec), GetDefaultSize(SuggestedMinimumHeight, heightMeasureSpec));
		}
		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }
		public static int GetDefaultSize(int size, int measureSpec)
		{
			var mode = MeasureSpec.GetMode(measureSpec);
			return mode == MeasureSpecMode.AtMost || mode == MeasureSpecMode.Exactly ? MeasureSpec.GetSize(measureSpec) : size;
		}
		public static int ResolveSize(int size, int measureSpec)
		{
			var specSize = MeasureSpec.GetSize(measureSpec);
			switch (MeasureSpec.GetMode(measureSpec))
			{
				case MeasureSpecMode.Exactly: return specSize;
				case MeasureSpecMode.AtMost: return Math.Min(size, specSize);
				default: return size;
			}
		}

		public void Layout(int l, int t, int r, int b)
		{
			var changed = l != Left || t != Top || r != Right || b != Bottom;
			int ow = Width, oh = Height;
			Left = l; Top = t; Right = r; Bottom = b;
			if (changed && (ow != Width || oh != Height))
			{
				OnSizeChanged(Width, Height, ow, oh);
			}
			OnLayout(changed, l, t, r, b);
			IsLayoutRequested = false;
			if (changed)
			{
				LayoutChange?.Invoke(this, new LayoutChangeEventArgs(l, t, r, b));
			}
		}
		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
		public event EventHandler<LayoutChangeEventArgs> LayoutChange;

		internal Window OwnerWindow;
		public virtual void RequestLayout()
		{
			IsLayoutRequested = true;
			if (m_parent == null)
			{
				OwnerWindow?.ScheduleLayout();
			}
			if (m_parent != null && !(m_parent is View pv && pv.IsLayoutRequested))
			{
				m_parent.RequestLayout();
			}
		}
		public void ForceLayout() { IsLayoutRequested = true; }

		// Drawing: nothing is drawn; Invalidate is counted and Draw runs OnDraw on a recording canvas when asked.
		public int InvalidateCount { get; private set; }
		/// <summary>
		/// Only counts the calls; Android schedules a redraw of the view.
		/// </summary>
		public virtual void Invalidate() { InvalidateCount++; }
		public void PostInvalidateDelayed(long delayMilliseconds) { PostDelayed(Invalidate, delayMilliseconds); }
		public virtual void Draw(Canvas canvas) { m_background?.Draw(canvas); OnDraw(canvas); DispatchDraw(canvas); }
		protected virtual void OnDraw(Canvas canvas) { }
		protected virtual void DispatchDraw(Canvas canvas) { }
		public Drawable Background { get { return m_background; } set { m_background = value; Invalidate(); } }
		public void SetBackgroundDrawable(Drawable d) { Background = d; }
		public virtual void SetBackgroundColor(Color color) { Background = new ColorDrawable(color); }
		public virtual void SetBackgroundResource(int resid) { Background = resid == 0 ? null : Resources.GetDrawable(resid); }
		public ColorStateList BackgroundTintList { get; set; }

		// Posting to the UI loop
		public bool Post(Action action) { Looper.MainLooper.Post(action, 0, this); return true; }
		public bool Post(Java.Lang.IRunnable action) { Looper.MainLooper.Post(action.Run, 0, action); return true; }
		public bool PostDelayed(Action action, long delayMillis) { Looper.MainLooper.Post(action, delayMillis, this); return true; }
		public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) { Looper.MainLooper.Post(action.Run, delayMillis, action); return true; }
		public bool RemoveCallbacks(Java.Lang.IRunnable action) { Looper.MainLooper.Remove((a, t) => ReferenceEquals(t, action)); return true; }
		public bool RemoveCallbacks(Action action) { Looper.MainLooper.Remove((a, t) => a == action); return true; }
		public ViewTreeObserver ViewTreeObserver { get { return m_observer ?? (m_observer = new ViewTreeObserver()); } }
		ViewTreeObserver m_observer;

		// Animation
		ViewPropertyAnimator m_animator;
		public ViewPropertyAnimator Animate() { return m_animator ?? (m_animator = new ViewPropertyAnimator(this)); }
		public Android.Views.Animations.Animation Animation { get; set; }
		public void StartAnimation(Android.Views.Animations.Animation animation) { Animation = animation; animation?.Run(this); }
		public void ClearAnimation() { Animation?.Cancel(); Animation = null; }

		// Input
		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<DragEventArgs> Drag;
		public event EventHandler<KeyEventArgs> KeyPress;
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public bool HasOnClickListeners { get { return Click != null || m_clickListener != null; } }
		public void SetOnClickListener(IOnClickListener l) { m_clickListener = l; Clickable = true; }
		public void SetOnTouchListener(IOnTouchListener l) { m_touchListener = l; }

		public virtual bool PerformClick()
		{
			var handled = false;
			if (m_clickListener != null)
			{
				m_clickListener.OnClick(this);
				handled = true;
			}
			if (Click != null)
			{
				Click(this, EventArgs.Empty);
				handled = true;
			}
			return handled;
		}
		public bool CallOnClick() { return PerformClick(); }

		/// <summary>A tap from the launcher (stand-in only): the activity hears of the interaction, then a down and an up at the view's centre go
		/// through DispatchTouchEvent; a tap that no view takes goes to the parents in turn, as it would on a device: inside an adapter view it is an item click.</summary>
		public bool DeliverTap()
		{
			(Context as Android.App.Activity)?.OnUserInteraction();
			float x = Math.Max(0, Width / 2f), y = Math.Max(0, Height / 2f);
			var handled = DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0));
			handled |= DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, y, 0));
			for (View v = this; !handled && v.m_parent is View p; v = p)
			{
				if (p is Android.Widget.AdapterView list)
				{
					var position = list.IndexOfChild(v);
					handled = list.PerformItemClick(v, position, list.GetItemIdAtPosition(position));
				}
				else
				{
					handled = p.TouchSelf(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0));
					handled |= p.TouchSelf(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, y, 0));
				}
			}
			return handled;
		}

		/// <summary>Touch listeners first, then OnTouchEvent; a clickable, enabled view clicks on the up that follows a down on it.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			return TouchSelf(e);
		}

		bool TouchSelf(MotionEvent e)
		{
			if (m_enabled && m_touchListener != null && m_touchListener.OnTouch(this, e))
			{
				return true;
			}
			if (m_enabled && Touch != null)
			{
				var args = new TouchEventArgs(true, e);
				Touch(this, args);
				if (args.Handled)
				{
					return true;
				}
			}
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			var clickable = Clickable || LongClickable || HasOnClickListeners;
			if (!clickable)
			{
				return false;
			}
			if (!m_enabled)
			{
				return true;
			}
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down: Pressed = true; break;
				case MotionEventActions.Up:
					if (Pressed)
					{
						Pressed = false;
						PerformClick();
					}
					break;
				case MotionEventActions.Cancel: Pressed = false; break;
			}
			return true;
		}

		public virtual bool DispatchKeyEvent(KeyEvent e)
		{
			if (KeyPress != null)
			{
				var args = new KeyEventArgs(true, e.KeyCode, e);
				KeyPress(this, args);
				if (args.Handled)
				{
					return true;
				}
			}
			return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
		}
		public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) { return false; }
		public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e) { return false; }
		public virtual bool OnKeyPreIme(Keycode keyCode, KeyEvent e) { return false; }

		public bool StartDrag(ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags)
		{
			DragState = myLocalState;
			DragData = data;
			// Only this view gets the Started event, and the method always returns true; Android
			// sends the drag-started event to the visible views in the window and returns false
			// when the drag cannot start.
			DispatchDragEvent(new DragEvent(DragAction.Started, 0, 0, data, myLocalState));
			return true;
		}
		/// <summary>The local state and data of the drag this view started (the launcher delivers drops with it).</summary>
		public Java.Lang.Object DragState { get; private set; }
		public ClipData DragData { get; private set; }
		public virtual bool DispatchDragEvent(DragEvent e)
		{
			if (Drag != null)
			{
				var args = new DragEventArgs(true, e);
				Drag(this, args);
				return args.Handled;
			}
			return OnDragEvent(e);
		}
		public virtual bool OnDragEvent(DragEvent e) { return false; }

		public override string ToString() { return GetType().FullName + (IdName != null ? "{" + IdName + "}" : ""); }

		public interface IOnClickListener : IJavaObject { void OnClick(View v); }
		public interface IOnLongClickListener : IJavaObject { bool OnLongClick(View v); }
		public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }
		public interface IOnFocusChangeListener : IJavaObject { void OnFocusChange(View v, bool hasFocus); }
		public interface IOnDragListener : IJavaObject { bool OnDrag(View v, DragEvent e); }
		public interface IOnKeyListener : IJavaObject { bool OnKey(View v, Keycode keyCode, KeyEvent e); }

		public class LongClickEventArgs : EventArgs { }
		public class TouchEventArgs : EventArgs { public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; } public bool Handled { get; set; } public MotionEvent Event { get; } }
		public class DragEventArgs : EventArgs { public DragEventArgs(bool handled, DragEvent e) { Handled = handled; Event = e; } public bool Handled { get; set; } public DragEvent Event { get; } }
		public class KeyEventArgs : EventArgs { public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; } public bool Handled { get; set; } public Keycode KeyCode { get; } public KeyEvent Event { get; } }
		public class FocusChangeEventArgs : EventArgs { public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; } public bool HasFocus { get; } }
		public class LayoutChangeEventArgs : EventArgs { public LayoutChangeEventArgs(int l, int t, int r, int b) { Left = l; Top = t; Right = r; Bottom = b; } public int Left { get; } public int Top { get; } public int Right { get; } public int Bottom { get; } }

		public static class MeasureSpec
		{
			public static int MakeMeasureSpec(int size, MeasureSpecMode mode) { return (size & 0x3fffffff) | (int)mode; }
			public static MeasureSpecMode GetMode(int measureSpec) { return (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000)); }
			public static int GetSize(int measureSpec) { return measureSpec & 0x3fffffff; }
		}

		public class DragShadowBuilder : Java.Lang.Object
		{
			public DragShadowBuilder(View view) { View = view; }
			public View View { get; }
		}
	}

	public class ViewTreeObserver : Java.Lang.Object
	{
		public event EventHandler GlobalLayout;
		public event EventHandler<PreDrawEventArgs> PreDraw;
		/// <summary>Fires the global-layout listeners (the launcher's layout pass calls this).</summary>
		public void DispatchOnGlobalLayout() { GlobalLayout?.Invoke(this, EventArgs.Empty); m_layoutListeners.ToList().ForEach(l => l.OnGlobalLayout()); PreDraw?.Invoke(this, new PreDrawEventArgs()); }
		readonly List<IOnGlobalLayoutListener> m_layoutListeners = new List<IOnGlobalLayoutListener>();
		public interface IOnGlobalLayoutListener : IJavaObject { void OnGlobalLayout(); }
		public class PreDrawEventArgs : EventArgs { }
	}

	/// <summary>
	/// Android's ViewGroup is abstract and leaves onLayout to subclasses. Here it can be created
	/// directly, and it measures and lays out its children itself, each from the padding corner
	/// plus margins.
	/// </summary>
	public class ViewGroup : View, IViewParent
	{
		readonly List<View> m_children = new List<View>();
		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		internal IReadOnlyList<View> Children { get { return m_children; } }
		public int ChildCount { get { return m_children.Count; } }
		public View GetChildAt(int index) { return index >= 0 && index < m_children.Count ? m_children[index] : null; }
		public int IndexOfChild(View child) { return m_children.IndexOf(child); }
		public bool ClipChildren { get; private set; } = true;
		public bool ClipToPadding { get; private set; } = true;
		public void SetClipChildren(bool clipChildren) { ClipChildren = clipChildren; }
		public void SetClipToPadding(bool clipToPadding) { ClipToPadding = clipToPadding; }
		public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { m_disallowIntercept = disallowIntercept; m_parent?.RequestDisallowInterceptTouchEvent(disallowIntercept); }
		bool m_disallowIntercept;

		public virtual void AddView(View child) { AddView(child, -1); }
		public virtual void AddView(View child, int index) { AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams()); }
		public virtual void AddView(View child, LayoutParams @params) { AddView(child, -1, @params); }
		public virtual void AddView(View child, int index, LayoutParams @params)
		{
			if (child.m_parent != null)
			{
				throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			}
			if (@params == null || !CheckLayoutParams(@params))
			{
				@params = GenerateLayoutParams(@params ?? GenerateDefaultLayoutParams());
			}
			child.LayoutParameters = @params;
			if (index < 0 || index > m_children.Count)
			{
				index = m_children.Count;
			}
			m_children.Insert(index, child);
			child.m_parent = this;
			OnViewAdded(child);
			ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
			if (IsAttachedToWindow)
			{
				child.DispatchAttached(true);
			}
			RequestLayout();
		}
		public virtual void RemoveView(View view) { RemoveViewAt(m_children.IndexOf(view)); }
		public virtual void RemoveViewAt(int index)
		{
			if (index < 0 || index >= m_children.Count)
			{
				return;
			}
			var child = m_children[index];
			m_children.RemoveAt(index);
			child.m_parent = null;
			child.DispatchAttached(false);
			OnViewRemoved(child);
			ChildViewRemoved?.Invoke(this, new ChildViewRemovedEventArgs(this, child));
			RequestLayout();
		}
		public virtual void RemoveAllViews() { while (m_children.Count > 0) RemoveViewAt(m_children.Count - 1); }
		public virtual void BringChildToFront(View child) { if (m_children.Remove(child)) { m_children.Add(child); RequestLayout(); } }
		public virtual void OnViewAdded(View child) { }
		public virtual void OnViewRemoved(View child) { }
		public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;
		public event EventHandler<ChildViewRemovedEventArgs> ChildViewRemoved;
		public class ChildViewAddedEventArgs : EventArgs { public ChildViewAddedEventArgs(View parent, View child) { Parent = parent; Child = child; } public View Parent { get; } public View Child { get; } }
		public class ChildViewRemovedEventArgs : EventArgs { public ChildViewRemovedEventArgs(View parent, View child) { Parent = parent; Child = child; } public View Parent { get; } public View Child { get; } }

		protected virtual LayoutParams GenerateDefaultLayoutParams() { return new MarginLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); }
		public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new MarginLayoutParams(Context, attrs); }
		protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) { return p is MarginLayoutParams m ? new MarginLayoutParams(m) : new MarginLayoutParams(p); }
		protected virtual bool CheckLayoutParams(LayoutParams p) { return p != null; }

		/// <summary>Intercepted touches go to this group; else the topmost visible child under the point gets the event first.</summary>
		public override bool DispatchTouchEvent(MotionEvent e)
		{
			if (!m_disallowIntercept && OnInterceptTouchEvent(e))
			{
				return base.DispatchTouchEvent(e);
			}
			// Every event runs its own hit test from the topmost child down. Android routes a
			// gesture's later events to the child that took its Down, so a Move or Up that leaves
			// that child still reaches it on a device but not here.
			for (var i = m_children.Count - 1; i >= 0; i--)
			{
				var c = m_children[i];
				if (c.Visibility != ViewStates.Visible)
				{
					continue;
				}
				float x = e.GetX() + ScrollX - c.GetX(), y = e.GetY() + ScrollY - c.GetY();
				if (x < 0 || y < 0 || x >= c.Width || y >= c.Height)
				{
					continue;
				}
				var local = MotionEvent.ObtainNoHistory(e);
				local.OffsetLocation(x - e.GetX(), y - e.GetY());
				if (c.DispatchTouchEvent(local))
				{
					return true;
				}
			}
			return base.DispatchTouchEvent(e);
		}
		public virtual bool OnInterceptTouchEvent(MotionEvent ev) { return false; }
		protected virtual bool DrawChild(Canvas canvas, View child, long drawingTime) { child.Draw(canvas); return false; }
		protected override void DispatchDraw(Canvas canvas) { foreach (var c in m_children.ToList()) if (c.Visibility == ViewStates.Visible) DrawChild(canvas, c, 0); }

		/// <summary>Children measured against the group's size as their layout parameters ask (exact, match parent, wrap content).</summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int w = 0, h = 0;
			foreach (var c in m_children.Where(c => c.Visibility != ViewStates.Gone))
			{
				MeasureChildWithMargins(c, widthMeasureSpec, 0, heightMeasureSpec, 0);
				var m = c.LayoutParameters as MarginLayoutParams;
				w = Math.Max(w, c.MeasuredWidth + (m?.LeftMargin ?? 0) + (m?.RightMargin ?? 0));
				h = Math.Max(h, c.MeasuredHeight + (m?.TopMargin ?? 0) + (m?.BottomMargin ?? 0));
			}
			SetMeasuredDimension(ResolveSize(Math.Max(w + PaddingLeft + PaddingRight, SuggestedMinimumWidth), widthMeasureSpec), ResolveSize(Math.Max(h + PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec));
		}

		protected virtual void MeasureChildWithMargins(View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
		{
			var m = child.LayoutParameters as MarginLayoutParams;
			var lp = child.LayoutParameters ?? GenerateDefaultLayoutParams();
			child.Measure(
				GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight + (m?.LeftMargin ?? 0) + (m?.RightMargin ?? 0) + widthUsed, lp.Width),
				GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom + (m?.TopMargin ?? 0) + (m?.BottomMargin ?? 0) + heightUsed, lp.Height));
		}

		public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
		{
			var size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
			var mode = MeasureSpec.GetMode(spec);
			if (childDimension >= 0)
			{
				return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
			}
			if (childDimension == LayoutParams.MatchParent)
			{
				return MeasureSpec.MakeMeasureSpec(size, mode == MeasureSpecMode.Unspecified ? MeasureSpecMode.Unspecified : mode);
			}
			return MeasureSpec.MakeMeasureSpec(size, mode == MeasureSpecMode.Unspecified ? MeasureSpecMode.Unspecified : MeasureSpecMode.AtMost);
		}

		/// <summary>Children placed at the padding corner plus margins, moved by gravity when their layout parameters carry one.</summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			foreach (var c in m_children.Where(c => c.Visibility != ViewStates.Gone))
			{
				var m = c.LayoutParameters as MarginLayoutParams;
				int x = PaddingLeft + (m?.LeftMargin ?? 0), y = PaddingTop + (m?.TopMargin ?? 0);
				var gravity = (c.LayoutParameters as Android.Widget.FrameLayout.LayoutParams)?.Gravity ?? GravityFlags.NoGravity;
				int aw = r - l - PaddingLeft - PaddingRight, ah = b - t - PaddingTop - PaddingBottom;
				if ((gravity & GravityFlags.HorizontalGravityMask) == GravityFlags.CenterHorizontal) x = PaddingLeft + (aw - c.MeasuredWidth) / 2;
				else if ((gravity & GravityFlags.HorizontalGravityMask) == GravityFlags.Right) x = PaddingLeft + aw - c.MeasuredWidth - (m?.RightMargin ?? 0);
				if ((gravity & GravityFlags.VerticalGravityMask) == GravityFlags.CenterVertical) y = PaddingTop + (ah - c.MeasuredHeight) / 2;
				else if ((gravity & GravityFlags.VerticalGravityMask) == GravityFlags.Bottom) y = PaddingTop + ah - c.MeasuredHeight - (m?.BottomMargin ?? 0);
				c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
			}
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;
			public int Width;
			public int Height;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
			public LayoutParams(Context c, IAttributeSet attrs)
			{
				Width = Size(c, attrs, "layout_width");
				Height = Size(c, attrs, "layout_height");
			}
			protected static int Size(Context c, IAttributeSet attrs, string name)
			{
				var v = attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, name);
				switch (v)
				{
					// A missing layout_width or layout_height gives WrapContent in this stub;
					// Android throws when a layout omits either attribute.
					case null: return WrapContent;
					case "match_parent":
					case "fill_parent": return MatchParent;
					case "wrap_content": return WrapContent;
					default: return (int)ResourceTable.ParseDimension(ResourceTable.Resolve(v), c.Resources.DisplayMetrics);
				}
			}
			protected static int Margin(Context c, IAttributeSet attrs, string name, int all)
			{
				var v = attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, name);
				return v == null ? all : (int)ResourceTable.ParseDimension(ResourceTable.Resolve(v), c.Resources.DisplayMetrics);
			}
		}

		public class MarginLayoutParams : LayoutParams
		{
			public int LeftMargin;
			public int TopMargin;
			public int RightMargin;
			public int BottomMargin;
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public MarginLayoutParams(LayoutParams source) : base(source) { }
			public MarginLayoutParams(MarginLayoutParams source) : base(source) { LeftMargin = source.LeftMargin; TopMargin = source.TopMargin; RightMargin = source.RightMargin; BottomMargin = source.BottomMargin; }
			public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				var all = Margin(c, attrs, "layout_margin", 0);
				LeftMargin = Margin(c, attrs, "layout_marginLeft", Margin(c, attrs, "layout_marginStart", all));
				TopMargin = Margin(c, attrs, "layout_marginTop", all);
				RightMargin = Margin(c, attrs, "layout_marginRight", Margin(c, attrs, "layout_marginEnd", all));
				BottomMargin = Margin(c, attrs, "layout_marginBottom", all);
			}
			public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
		}
	}
}
