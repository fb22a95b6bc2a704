// Stand-in for Android.Views (MotionEvent, KeyEvent, Window, Display, IWindowManager, menus, gestures, ViewPropertyAnimator, surfaces), Android.Views.InputMethods and Android.Views.Animations of Mono.Android: events are plain values the launcher delivers; animations end at once with their listeners called.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Graphics.Drawables;

namespace Android.Views
{
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, HoverMove = 7, Scroll = 8, HoverEnter = 9, HoverExit = 10, Mask = 255, PointerIndexMask = 65280, PointerIndexShift = 8 }
	public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }
	public enum Keycode { Unknown = 0, Home = 3, Back = 4, Call = 5, Num0 = 7, Num1 = 8, DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22, DpadCenter = 23, VolumeUp = 24, VolumeDown = 25, Power = 26, Camera = 27, Space = 62, Enter = 66, Del = 67, Menu = 82, Search = 84, Escape = 111 }
	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0, AxisSpecified = 1, AxisPullBefore = 2, AxisPullAfter = 4, AxisXShift = 0, AxisYShift = 4,
		Top = 48, Bottom = 80, Left = 3, Right = 5, CenterVertical = 16, FillVertical = 112, CenterHorizontal = 1, FillHorizontal = 7, Center = 17, Fill = 119,
		ClipVertical = 128, ClipHorizontal = 8, HorizontalGravityMask = 7, VerticalGravityMask = 112, Start = 8388611, End = 8388613, RelativeLayoutDirection = 8388608,
	}
	public enum WindowFeatures { OptionsPanel = 0, NoTitle = 1, Progress = 2, LeftIcon = 3, RightIcon = 4, IndeterminateProgress = 5, ContextMenu = 6, CustomTitle = 7, ActionBar = 8, ActionBarOverlay = 9, ActionModeOverlay = 10, ContentTransitions = 12 }
	[Flags]
	public enum SoftInput { StateUnspecified = 0, StateUnchanged = 1, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, StateAlwaysVisible = 5, AdjustUnspecified = 0, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48 }
	public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4 }

	public sealed class MotionEvent : Java.Lang.Object
	{
		float m_x, m_y;
		MotionEvent() { }
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
		{
			return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, m_x = x, m_y = y, RawX = x, RawY = y, MetaState = metaState };
		}
		public static MotionEvent Obtain(MotionEvent other) { return (MotionEvent)other.MemberwiseClone(); }
		public static MotionEvent ObtainNoHistory(MotionEvent other) { return Obtain(other); }
		public MotionEventActions Action { get; set; }
		public MotionEventActions ActionMasked { get { return Action & MotionEventActions.Mask; } }
		public int ActionIndex { get { return ((int)Action & (int)MotionEventActions.PointerIndexMask) >> 8; } }
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public int MetaState { get; private set; }
		public float RawX { get; private set; }
		public float RawY { get; private set; }
		public float GetX() { return m_x; }
		public float GetY() { return m_y; }
		/// <summary>
		/// The pointer index is ignored and PointerCount is fixed at 1, so this stub carries a
		/// single pointer, unlike Android's multi-touch events.
		/// </summary>
		public float GetX(int pointerIndex) { return m_x; }
		public float GetY(int pointerIndex) { return m_y; }
		public int PointerCount { get { return 1; } }
		public void OffsetLocation(float dx, float dy) { m_x += dx; m_y += dy; }
	}

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}

	public class DragEvent : Java.Lang.Object
	{
		public DragEvent(DragAction action, float x, float y, ClipData data, Java.Lang.Object localState) { Action = action; X = x; Y = y; ClipData = data; LocalState = localState; }
		public DragAction Action { get; }
		public float X { get; }
		public float Y { get; }
		public float GetX() { return X; }
		public float GetY() { return Y; }
		public ClipData ClipData { get; }
		public Java.Lang.Object LocalState { get; }
	}

	public interface IMenuItem : IJavaObject
	{
		int ItemId { get; }
		string TitleFormatted { get; }
		bool IsVisible { get; }
		IMenuItem SetVisible(bool visible);
		IMenuItem SetEnabled(bool enabled);
		IMenuItem SetIcon(int iconRes);
		IMenuItem SetShowAsAction(ShowAsAction actionEnum);
	}

	public interface IMenu : IJavaObject
	{
		IMenuItem Add(int groupId, int itemId, int order, string title);
		IMenuItem Add(string title);
		IMenuItem FindItem(int id);
		IMenuItem GetItem(int index);
		int Size();
		void Clear();
		void RemoveItem(int id);
	}

	/// <summary>A menu keeping the items it is given.</summary>
	public class Menu : Java.Lang.Object, IMenu
	{
		readonly List<Item> m_items = new List<Item>();
		/// <summary>
		/// Group id and order are ignored and items stay in insertion order, whereas Android sorts
		/// menu items by their order value.
		/// </summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title) { var i = new Item(itemId, title); m_items.Add(i); return i; }
		public IMenuItem Add(string title) { return Add(0, 0, 0, title); }
		public IMenuItem FindItem(int id) { return m_items.FirstOrDefault(i => i.ItemId == id); }
		public IMenuItem GetItem(int index) { return m_items[index]; }
		public int Size() { return m_items.Count; }
		public void Clear() { m_items.Clear(); }
		public void RemoveItem(int id) { m_items.RemoveAll(i => i.ItemId == id); }

		sealed class Item : Java.Lang.Object, IMenuItem
		{
			public Item(int id, string title) { ItemId = id; TitleFormatted = title; }
			public int ItemId { get; }
			public string TitleFormatted { get; }
			public bool IsVisible { get; private set; } = true;
			public bool IsEnabled { get; private set; } = true;
			public int Icon { get; private set; }
			public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
			public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
			public IMenuItem SetIcon(int iconRes) { Icon = iconRes; return this; }
			/// <summary>
			/// The show-as-action mode is dropped in this stub, whereas Android keeps it on the
			/// item.
			/// </summary>
			public IMenuItem SetShowAsAction(ShowAsAction actionEnum) { return this; }
		}
	}

	public class Display : Java.Lang.Object
	{
		public int Width { get { return Application.Metrics.WidthPixels; } }
		public int Height { get { return Application.Metrics.HeightPixels; } }
		public void GetSize(Point outSize) { outSize.X = Width; outSize.Y = Height; }

		static class Application
		{
			public static DisplayMetrics Metrics { get { return Android.App.Application.Context.Resources.DisplayMetrics; } }
		}
	}

	public interface IWindowManager : IJavaObject
	{
		Display DefaultDisplay { get; }
		void AddView(View view, ViewGroup.LayoutParams @params);
		void RemoveView(View view);
		void UpdateViewLayout(View view, ViewGroup.LayoutParams @params);
	}

	/// <summary>The window manager: keeps the views added over the activities (popups, toasts) in order.</summary>
	public sealed class WindowManager : Java.Lang.Object, IWindowManager
	{
		public static readonly WindowManager Instance = new WindowManager();
		public readonly List<View> Views = new List<View>();
		public Display DefaultDisplay { get { return new Display(); } }
		/// <summary>
		/// Adding a view twice lists it twice here, where Android throws. Removing a view that was
		/// never added is ignored here, where Android also throws.
		/// </summary>
		public void AddView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; Views.Add(view); view.DispatchAttached(true); }
		public void RemoveView(View view) { if (Views.Remove(view)) view.DispatchAttached(false); }
		public void UpdateViewLayout(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; }

		public class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams(int w, int h) : base(w, h) { }
			public int X;
			public int Y;
			public float Alpha = 1f;
		}
	}

	/// <summary>An activity's window: a decor frame whose content frame (Android.Resource.Id.Content) holds the content view.</summary>
	public class Window : Java.Lang.Object
	{
		readonly HashSet<WindowFeatures> m_features = new HashSet<WindowFeatures>();
		public Window(Context context)
		{
			Context = context;
			DecorView = new Android.Widget.LinearLayout(context) { IdName = "decor", Orientation = Android.Widget.Orientation.Vertical, OwnerWindow = this };
			ContentFrame = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content, IdName = "content" };
			ContentFrame.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			((ViewGroup)DecorView).AddView(ContentFrame);
		}
		public Context Context { get; }
		public View DecorView { get; }
		public Android.Widget.FrameLayout ContentFrame { get; }
		public View CurrentFocus { get { return DecorView.FindFocus(); } }
		public SoftInput SoftInputMode { get; private set; }
		public IWindowManager WindowManager { get { return Android.Views.WindowManager.Instance; } }
		public bool RequestFeature(WindowFeatures featureId) { return m_features.Add(featureId); }
		public bool HasFeature(WindowFeatures feature) { return m_features.Contains(feature); }
		public void SetSoftInputMode(SoftInput mode) { SoftInputMode = mode; }
		/// <summary>
		/// Android's SetContentView(View) always uses match_parent layout parameters, while this
		/// stub keeps the view's own parameters when it has them.
		/// </summary>
		public void SetContentView(View view) { ContentFrame.RemoveAllViews(); ContentFrame.AddView(view, view.LayoutParameters ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)); }
		public View FindViewById(int id) { return DecorView.FindViewById(id); }

		/// <summary>Measures and lays out the decor at the display's size (the launcher runs this before showing the tree).</summary>
		bool m_layoutScheduled;
		internal void ScheduleLayout()
		{
			if (!m_layoutScheduled)
			{
				m_layoutScheduled = true;
				Looper.MainLooper.Post(PerformLayout, 0, this);
			}
		}

		public void PerformLayout()
		{
			m_layoutScheduled = false;
			var dm = Context.Resources.DisplayMetrics;
			DecorView.Measure(View.MeasureSpec.MakeMeasureSpec(dm.WidthPixels, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(dm.HeightPixels, MeasureSpecMode.Exactly));
			DecorView.Layout(0, 0, dm.WidthPixels, dm.HeightPixels);
			foreach (var v in DecorView.Descendants(true).ToList())
			{
				v.ViewTreeObserver.DispatchOnGlobalLayout();
			}
		}
	}

	public class GestureDetector : Java.Lang.Object
	{
		readonly IOnGestureListener m_listener;
		MotionEvent m_down;
		public GestureDetector(IOnGestureListener listener) { m_listener = listener; }

		/// <summary>A down, then an up near it is a single tap; an up far from it is a fling with the distance as velocity.</summary>
		public bool OnTouchEvent(MotionEvent e)
		{
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down:
					m_down = MotionEvent.Obtain(e);
					return m_listener.OnDown(e);
				case MotionEventActions.Move:
					// The scroll distance here is measured from the down event, while Android
					// passes the distance moved since the previous move event.
					return m_down != null && m_listener.OnScroll(m_down, e, m_down.GetX() - e.GetX(), m_down.GetY() - e.GetY());
				case MotionEventActions.Up:
					if (m_down == null)
					{
						return false;
					}
					float dx = e.GetX() - m_down.GetX(), dy = e.GetY() - m_down.GetY();
					var down = m_down;
					m_down = null;
					// A fixed 16-pixel threshold stands in for Android's configured touch slop.
					// OnSingleTapConfirmed fires at once without waiting for a double-tap timeout,
					// and long press, show press and double taps are never reported.
					if (Math.Abs(dx) < 16 && Math.Abs(dy) < 16)
					{
						var handled = m_listener.OnSingleTapUp(e);
						if (m_listener is IOnDoubleTapListener d)
						{
							handled |= d.OnSingleTapConfirmed(e);
						}
						return handled;
					}
					// Velocity here is the total distance times ten, rather than Android's tracked
					// velocity in pixels per second, and no minimum fling velocity is checked.
					return m_listener.OnFling(down, e, dx * 10, dy * 10);
			}
			return false;
		}

		public interface IOnGestureListener : IJavaObject
		{
			bool OnDown(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress(MotionEvent e);
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress(MotionEvent e);
			bool OnSingleTapUp(MotionEvent e);
		}

		public interface IOnDoubleTapListener : IJavaObject
		{
			bool OnDoubleTap(MotionEvent e);
			bool OnDoubleTapEvent(MotionEvent e);
			bool OnSingleTapConfirmed(MotionEvent e);
		}
	}

	public static class ViewConfiguration
	{
		public static Config Get(Context context) { return new Config(); }
		public sealed class Config : Java.Lang.Object
		{
		}
	}

	/// <summary>Sets the end values at Start (or at once after its delay on the UI loop) and calls the end action: no frames in between.</summary>
	public class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View m_view;
		readonly List<Action> m_steps = new List<Action>();
		Action m_endAction, m_startAction;
		internal ViewPropertyAnimator(View view) { m_view = view; }
		public long Duration { get; private set; } = 300;
		public long StartDelay { get; private set; }
		public ViewPropertyAnimator SetDuration(long duration) { Duration = duration; return this; }
		public ViewPropertyAnimator SetStartDelay(long startDelay) { StartDelay = startDelay; return this; }
		/// <summary>
		/// The interpolator is ignored, since the end values are applied in one step.
		/// </summary>
		public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator interpolator) { return this; }
		public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable) { m_endAction = runnable.Run; return this; }
		ViewPropertyAnimator Step(Action a) { m_steps.Add(a); ScheduleStart(); return this; }
		public ViewPropertyAnimator Alpha(float value) { return Step(() => m_view.Alpha = value); }
		public ViewPropertyAnimator TranslationX(float value) { return Step(() => m_view.TranslationX = value); }
		public ViewPropertyAnimator TranslationY(float value) { return Step(() => m_view.TranslationY = value); }
		// as on a device, a By animation runs from the value at the call: two on one property before either ends end at the last one's
		public ViewPropertyAnimator TranslationXBy(float value) { var from = m_view.TranslationX; return Step(() => m_view.TranslationX = from + value); }
		public ViewPropertyAnimator TranslationYBy(float value) { var from = m_view.TranslationY; return Step(() => m_view.TranslationY = from + value); }
		public ViewPropertyAnimator ScaleX(float value) { return Step(() => m_view.ScaleX = value); }
		public ViewPropertyAnimator ScaleY(float value) { return Step(() => m_view.ScaleY = value); }
		public ViewPropertyAnimator ScaleXBy(float value) { return Step(() => m_view.ScaleX += value); }
		public ViewPropertyAnimator ScaleYBy(float value) { return Step(() => m_view.ScaleY += value); }
		public ViewPropertyAnimator RotationBy(float value) { return Step(() => m_view.Rotation += value); }
		bool m_scheduled;
		void ScheduleStart() { if (!m_scheduled) { m_scheduled = true; Looper.MainLooper.Post(Start, 0, this); } }

		/// <summary>Runs the queued changes after the start delay plus duration, then the end action and listener.</summary>
		public void Start()
		{
			var steps = m_steps.ToList();
			var end = m_endAction;
			var start = m_startAction;
			m_steps.Clear();
			m_endAction = m_startAction = null;
			m_scheduled = false;
			Looper.MainLooper.Remove((a, t) => ReferenceEquals(t, this));
			if (steps.Count == 0 && end == null && start == null)
			{
				return;
			}
			Looper.MainLooper.Post(() =>
			{
				start?.Invoke();
				steps.ForEach(s => s());
				end?.Invoke();
			}, StartDelay + Duration, m_view);
		}
		public void Cancel() { m_steps.Clear(); m_endAction = null; Looper.MainLooper.Remove((a, t) => ReferenceEquals(t, this)); }
	}

	public class Surface : Java.Lang.Object
	{
		public Surface(SurfaceTexture texture) { Texture = texture; }
		public SurfaceTexture Texture { get; }
		public void Release() { Dispose(); }
	}

	public interface ISurfaceHolder : IJavaObject
	{
		Surface Surface { get; }
		Rect SurfaceFrame { get; }
		void SetFormat(Format format);
		void AddCallback(ISurfaceHolderCallback callback);
		void SetFixedSize(int width, int height);
	}

	public interface ISurfaceHolderCallback : IJavaObject
	{
		void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);
		void SurfaceCreated(ISurfaceHolder holder);
		void SurfaceDestroyed(ISurfaceHolder holder);
	}

	public class SurfaceView : View
	{
		public SurfaceView(Context context) : base(context) { }
		public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ISurfaceHolder Holder { get { return m_holder ?? (m_holder = new SurfaceHolder(this)); } }
		SurfaceHolder m_holder;
		public bool ZOrderOnTop { get; private set; }
		public void SetZOrderOnTop(bool onTop) { ZOrderOnTop = onTop; }

		/// <summary>The surface of a surface view: its frame is the view's size; callbacks are kept.</summary>
		sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
		{
			readonly SurfaceView m_view;
			public SurfaceHolder(SurfaceView view) { m_view = view; }
			public readonly List<ISurfaceHolderCallback> Callbacks = new List<ISurfaceHolderCallback>();
			public Surface Surface { get; } = new Surface(null);
			public Rect SurfaceFrame { get { return new Rect(0, 0, m_view.Width, m_view.Height); } }
			public Format Format { get; private set; }
			public void SetFormat(Format format) { Format = format; }
			public void AddCallback(ISurfaceHolderCallback callback) { Callbacks.Add(callback); }
			/// <summary>
			/// This is ignored in this stub, whereas Android fixes the surface's buffer size to
			/// these values.
			/// </summary>
			public void SetFixedSize(int width, int height) { }
		}
	}

	/// <summary>A texture view with a surface texture made when it is attached, its listener told.</summary>
	public class TextureView : View
	{
		public TextureView(Context context) : base(context) { }
		public TextureView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public TextureView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		public ISurfaceTextureListener SurfaceTextureListener { get; set; }
		public SurfaceTexture SurfaceTexture { get; private set; }
		Matrix m_transform = new Matrix();
		public void SetTransform(Matrix transform) { m_transform = transform; }
		protected override void OnAttachedToWindow()
		{
			base.OnAttachedToWindow();
			// The texture is made as soon as the view is attached, with whatever size the view has
			// then, which can be 0 before layout. Android makes it available once the view is
			// first drawn with hardware acceleration.
			SurfaceTexture = new SurfaceTexture(0);
			SurfaceTextureListener?.OnSurfaceTextureAvailable(SurfaceTexture, Width, Height);
			SurfaceTextureAvailable?.Invoke(this, new SurfaceTextureAvailableEventArgs(SurfaceTexture, Width, Height));
		}
		protected override void OnDetachedFromWindow()
		{
			if (SurfaceTexture != null)
			{
				SurfaceTextureListener?.OnSurfaceTextureDestroyed(SurfaceTexture);
				SurfaceTextureDestroyed?.Invoke(this, new SurfaceTextureDestroyedEventArgs(SurfaceTexture));
			}
			SurfaceTexture = null;
			base.OnDetachedFromWindow();
		}
		public event EventHandler<SurfaceTextureAvailableEventArgs> SurfaceTextureAvailable;
		public event EventHandler<SurfaceTextureDestroyedEventArgs> SurfaceTextureDestroyed;
		public class SurfaceTextureAvailableEventArgs : EventArgs { public SurfaceTextureAvailableEventArgs(SurfaceTexture s, int w, int h) { Surface = s; Width = w; Height = h; } public SurfaceTexture Surface { get; } public int Width { get; } public int Height { get; } }
		public class SurfaceTextureDestroyedEventArgs : EventArgs { public SurfaceTextureDestroyedEventArgs(SurfaceTexture s) { Surface = s; } public SurfaceTexture Surface { get; } }
		public interface ISurfaceTextureListener : IJavaObject
		{
			void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height);
			bool OnSurfaceTextureDestroyed(SurfaceTexture surface);
			void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height);
			void OnSurfaceTextureUpdated(SurfaceTexture surface);
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7, ImeNull = 0 }
	[Flags]
	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
	[Flags]
	public enum ShowFlags { Implicit = 1, Forced = 2 }

	/// <summary>Records whether the soft keyboard is shown and for which view.</summary>
	public class InputMethodManager : Java.Lang.Object
	{
		public static readonly InputMethodManager Instance = new InputMethodManager();
		public View ServedView { get; private set; }
		public bool ShowSoftInput(View view, ShowFlags flags) { ServedView = view; return true; }
		/// <summary>
		/// The window token and flags are ignored, and whichever view was last shown is cleared.
		/// </summary>
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) { var shown = ServedView != null; ServedView = null; return shown; }
	}
}

namespace Android.Views.Animations
{
	public interface IInterpolator : Android.Animation.ITimeInterpolator { }

	public class BaseInterpolator : Java.Lang.Object, IInterpolator
	{
		readonly Func<float, float> m_f;
		protected BaseInterpolator(Func<float, float> f) { m_f = f; }
		public float GetInterpolation(float input) { return m_f(input); }
	}
	public class LinearInterpolator : BaseInterpolator { public LinearInterpolator() : base(t => t) { } }
	public class AccelerateInterpolator : BaseInterpolator { public AccelerateInterpolator() : base(t => t * t) { } }
	public class AccelerateDecelerateInterpolator : BaseInterpolator { public AccelerateDecelerateInterpolator() : base(t => (float)(Math.Cos((t + 1) * Math.PI) / 2 + 0.5)) { } }
	public enum RepeatMode { Restart = 1, Reverse = 2 }

	/// <summary>A view animation: applies its end state when run (after its offset and duration on the UI loop) and tells its listener.</summary>
	public class Animation : Java.Lang.Object
	{
		public const int Infinite = -1;
		bool m_cancelled;
		public long Duration { get; set; }
		public long StartOffset { get; set; }
		public bool FillAfter { get; set; }
		public bool FillBefore { get; set; } = true;
		public bool FillEnabled { get; set; }
		public int RepeatCount { get; set; }
		public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;
		public bool HasStarted { get; private set; }
		public bool HasEnded { get; private set; }
		public event EventHandler<AnimationStartEventArgs> AnimationStart;
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;
		public void Reset() { HasStarted = HasEnded = m_cancelled = false; }
		/// <summary>
		/// On Android, cancelling a running animation raises its end event. Here the pending end
		/// callback returns without raising anything.
		/// </summary>
		public void Cancel() { m_cancelled = true; }
		protected virtual void ApplyEnd(View view) { }

		internal void Run(View view)
		{
			m_cancelled = false;
			HasStarted = true;
			AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
			if (RepeatCount == Infinite)
			{
				return;
			}
			// There are no repeat events. The end is posted once after StartOffset + Duration ×
			// (RepeatCount + 1), so Duration 300, RepeatCount 2 and StartOffset 100 end after 1000
			// ms.
			Looper.MainLooper.Post(() =>
			{
				if (m_cancelled)
				{
					return;
				}
				if (FillAfter)
				{
					ApplyEnd(view);
				}
				HasEnded = true;
				if (view.Animation == this)
				{
					view.Animation = null;
				}
				AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
			}, StartOffset + Duration * (RepeatCount + 1), view);
		}

		public interface IAnimationListener : IJavaObject
		{
			void OnAnimationEnd(Animation animation);
			void OnAnimationRepeat(Animation animation);
			void OnAnimationStart(Animation animation);
		}

		public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
		public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
	}

	public class AlphaAnimation : Animation
	{
		public AlphaAnimation(float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }
		public float FromAlpha { get; }
		public float ToAlpha { get; }
		/// <summary>
		/// This sets the view's Alpha property itself, which persists. Android's view animations
		/// change only how the view is drawn and leave its properties unchanged.
		/// </summary>
		protected override void ApplyEnd(View view) { view.Alpha = ToAlpha; }
	}
}
