// Stand-in for Android.Widget adapters and adapter views (BaseAdapter, AdapterView, AbsListView, ListView, GridView, Gallery), pickers, VideoView, MediaController and Toolbar of Mono.Android: adapter views hold one child per adapter item, remade when the data set changes; item clicks fire when delivered.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Graphics.Drawables;

namespace Android.Widget
{
	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		int GetItemViewType(int position);
		int ViewTypeCount { get; }
		bool HasStableIds { get; }
		bool IsEmpty { get; }
		void RegisterDataSetObserver(DataSetObserver observer);
		void UnregisterDataSetObserver(DataSetObserver observer);
	}

	public interface IListAdapter : IAdapter
	{
		bool AreAllItemsEnabled();
		bool IsEnabled(int position);
	}

	public interface ISpinnerAdapter : IAdapter
	{
		View GetDropDownView(int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		readonly List<DataSetObserver> m_observers = new List<DataSetObserver>();
		protected BaseAdapter() { }
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) { return GetView(position, convertView, parent); }
		public virtual int GetItemViewType(int position) { return 0; }
		public virtual int ViewTypeCount { get { return 1; } }
		public virtual bool HasStableIds { get { return false; } }
		public virtual bool IsEmpty { get { return Count == 0; } }
		public virtual bool AreAllItemsEnabled() { return true; }
		public virtual bool IsEnabled(int position) { return true; }
		public void RegisterDataSetObserver(DataSetObserver observer) { m_observers.Add(observer); }
		public void UnregisterDataSetObserver(DataSetObserver observer) { m_observers.Remove(observer); }
		public virtual void NotifyDataSetChanged() { foreach (var o in m_observers.ToList()) o.OnChanged(); }
	}

	/// <summary>An adapter view: one child per item, made by the adapter and remade on each data-set change; a tap on a child is an item click.</summary>
	public abstract class AdapterView : ViewGroup
	{
		public const int InvalidPosition = -1;
		IAdapter m_adapter;
		readonly Observer m_observer;
		protected AdapterView(Context context) : base(context) { m_observer = new Observer(this); }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { m_observer = new Observer(this); }
		protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { m_observer = new Observer(this); }

		protected IAdapter RawAdapter
		{
			get { return m_adapter; }
			set
			{
				m_adapter?.UnregisterDataSetObserver(m_observer);
				m_adapter = value;
				m_adapter?.RegisterDataSetObserver(m_observer);
				Populate();
			}
		}

		public int Count { get { return m_adapter?.Count ?? 0; } }
		/// <summary>
		/// Always 0 in this stub, since nothing scrolls; on Android it follows the scroll position.
		/// </summary>
		public int FirstVisiblePosition { get { return 0; } }
		public int LastVisiblePosition { get { return Math.Max(0, ChildCount - 1); } }
		public int SelectedItemPosition { get; private set; } = InvalidPosition;
		public View EmptyView { get; set; }
		public long GetItemIdAtPosition(int position) { return m_adapter?.GetItemId(position) ?? -1; }

		/// <summary>Remakes a child for each item, handing the old child of the same type as convert view.</summary>
		protected virtual void Populate()
		{
			// Unlike Android, where a ListView builds and recycles only the rows on screen, this
			// stub makes a child for every item on each change. It offers the old child at the
			// same index as the convert view without matching its view type.
			var old = Enumerable.Range(0, ChildCount).Select(GetChildAt).ToList();
			RemoveAllViews();
			for (var i = 0; i < Count; i++)
			{
				var convert = i < old.Count && m_adapter.GetItemViewType(i) >= 0 ? old[i] : null;
				var child = m_adapter.GetView(i, convert, this);
				if (child != null)
				{
					if (child.Parent is ViewGroup p)
					{
						p.RemoveView(child);
					}
					AddView(child);
				}
			}
			if (EmptyView != null)
			{
				EmptyView.Visibility = Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			}
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;
		public event EventHandler<NothingSelectedEventArgs> NothingSelected;

		public virtual bool PerformItemClick(View view, int position, long id)
		{
			var handled = false;
			if (ItemClick != null)
			{
				ItemClick(this, new ItemClickEventArgs(this, view, position, id));
				handled = true;
			}
			return handled;
		}

		public virtual void SetSelection(int position)
		{
			SelectedItemPosition = position;
			if (position >= 0 && position < Count)
			{
				ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, m_adapter.GetItemId(position)));
			}
			else
			{
				NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
			}
		}

		/// <summary>A touch that no child takes is an item click on the child under it (on the up).</summary>
		public override bool DispatchTouchEvent(MotionEvent e)
		{
			if (base.DispatchTouchEvent(e))
			{
				return true;
			}
			if (e.ActionMasked != MotionEventActions.Up)
			{
				return e.ActionMasked == MotionEventActions.Down;
			}
			for (var i = ChildCount - 1; i >= 0; i--)
			{
				var c = GetChildAt(i);
				if (e.GetX() >= c.GetX() && e.GetX() < c.GetX() + c.Width && e.GetY() >= c.GetY() && e.GetY() < c.GetY() + c.Height)
				{
					return PerformItemClick(c, i, GetItemIdAtPosition(i));
				}
			}
			return false;
		}

		sealed class Observer : DataSetObserver
		{
			readonly AdapterView m_view;
			public Observer(AdapterView view) { m_view = view; }
			public override void OnChanged() { m_view.Populate(); }
		}

		public interface IOnItemClickListener : IJavaObject { void OnItemClick(AdapterView parent, View view, int position, long id); }
		public class ItemClickEventArgs : EventArgs { public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; } public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; } }
		public class ItemLongClickEventArgs : EventArgs { public View View { get; } public int Position { get; } }
		public class ItemSelectedEventArgs : EventArgs { public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; } public AdapterView Parent { get; } public View View { get; } public int Position { get; } public long Id { get; } }
		public class NothingSelectedEventArgs : EventArgs { public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; } public AdapterView Parent { get; } }
	}

	public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
	{
		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public virtual T Adapter { get { return (T)RawAdapter; } set { RawAdapter = value; } }
	}

	public abstract class AbsListView : AdapterView<IListAdapter>
	{
		protected AbsListView(Context context) : base(context) { }
		protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		/// <summary>
		/// Ignored in this stub; Android sets the selector drawable drawn behind the pressed or
		/// selected item.
		/// </summary>
		public void SetSelector(int resId) { }
		public void InvalidateViews() { Populate(); }
		public event EventHandler<ScrollEventArgs> Scroll;
		public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
		protected void OnScrollChanged(int first, int visible, int total) { Scroll?.Invoke(this, new ScrollEventArgs(this, first, visible, total)); }
		protected virtual bool OverScrollBy(int deltaX, int deltaY, int scrollX, int scrollY, int scrollRangeX, int scrollRangeY, int maxOverScrollX, int maxOverScrollY, bool isTouchEvent)
		{
			ScrollTo(Math.Max(-maxOverScrollX, Math.Min(scrollRangeX + maxOverScrollX, scrollX + deltaX)), Math.Max(-maxOverScrollY, Math.Min(scrollRangeY + maxOverScrollY, scrollY + deltaY)));
			// Always false in this stub; Android returns true when the scroll was clamped at its
			// range.
			return false;
		}
		protected override void Populate() { base.Populate(); OnScrollChanged(0, ChildCount, Count); }
		public class ScrollEventArgs : EventArgs { public ScrollEventArgs(AbsListView view, int first, int visible, int total) { View = view; FirstVisibleItem = first; VisibleItemCount = visible; TotalItemCount = total; } public AbsListView View { get; } public int FirstVisibleItem { get; } public int VisibleItemCount { get; } public int TotalItemCount { get; } }
		public class ScrollStateChangedEventArgs : EventArgs { public AbsListView View { get; } public ScrollState ScrollState { get; } }

		public new class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
		}
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent); }
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) { return new LayoutParams(p); }
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) { return p != null; }
	}

	public class ListView : AbsListView
	{
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public enum StretchMode { NoStretch = 0, StretchSpacing = 1, ColumnStretch = 2, StretchColumnWidth = 2, StretchSpacingUniform = 3 }

	public class GridView : AbsListView
	{
		public GridView(Context context) : base(context) { }
		public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public GridView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		int m_columns = 1;
		/// <summary>
		/// Values below 1 become 1 in this stub, so Android's AUTO_FIT of -1 gives one column here
		/// rather than as many as fit.
		/// </summary>
		public int NumColumns { get { return m_columns; } set { m_columns = Math.Max(1, value); RequestLayout(); } }
		public int ColumnWidth { get; private set; }
		public int HorizontalSpacing { get; private set; }
		public int VerticalSpacing { get; private set; }
		public StretchMode StretchMode { get; set; }
		public GravityFlags Gravity { get; private set; }
		public void SetGravity(GravityFlags gravity) { Gravity = gravity; }

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			// StretchMode is not applied here and leftover width stays empty, where Android
			// stretches the columns or the spacing by the mode.
			var cw = ColumnWidth > 0 ? ColumnWidth : (r - l - PaddingLeft - PaddingRight) / NumColumns;
			int y = PaddingTop, rowH = 0;
			for (var i = 0; i < ChildCount; i++)
			{
				var c = GetChildAt(i);
				var col = i % NumColumns;
				if (col == 0 && i > 0) { y += rowH + VerticalSpacing; rowH = 0; }
				var x = PaddingLeft + col * (cw + HorizontalSpacing);
				c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
				rowH = Math.Max(rowH, c.MeasuredHeight);
			}
		}
	}

	public class Gallery : AbsSpinner
	{
		public Gallery(Context context) : base(context) { }
		public Gallery(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Gallery(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public int Spacing { get; private set; }
		public void SetSpacing(int spacing) { Spacing = spacing; }
		public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { SetSelection(Math.Max(0, Math.Min(Count - 1, SelectedItemPosition + (velocityX < 0 ? 1 : -1)))); return true; }
		/// <summary>
		/// Returns true without moving anything in this stub, unlike Android's Gallery, which
		/// scrolls its children.
		/// </summary>
		public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return true; }
	}

	public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
	{
		protected AbsSpinner(Context context) : base(context) { }
		protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected AbsSpinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
	}

	public class Spinner : AbsSpinner
	{
		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	/// <summary>A number picker: Value is kept between MinValue and MaxValue; changes tell the listeners.</summary>
	public class NumberPicker : LinearLayout
	{
		int m_value;
		public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public int MinValue { get; set; }
		public int MaxValue { get; set; }
		public void SetDisplayedValues(string[] values) { m_displayed = values; }
		string[] m_displayed;
		public int Value
		{
			get { return m_value; }
			set
			{
				// This stub tells ValueChanged of every change, including ones made in code;
				// Android's setValue does not notify the listener, which hears only changes made
				// by the user.
				var v = Math.Max(MinValue, Math.Min(MaxValue, value));
				var old = m_value;
				m_value = v;
				if (old != v)
				{
					ValueChanged?.Invoke(this, new ValueChangeEventArgs(this, old, v));
				}
			}
		}
		public event EventHandler<ValueChangeEventArgs> ValueChanged;
		public interface IOnValueChangeListener : IJavaObject { void OnValueChange(NumberPicker picker, int oldVal, int newVal); }
		public class ValueChangeEventArgs : EventArgs { public ValueChangeEventArgs(NumberPicker p, int o, int n) { Picker = p; OldVal = o; NewVal = n; } public NumberPicker Picker { get; } public int OldVal { get; } public int NewVal { get; } }
	}

	public class TimePicker : FrameLayout
	{
		int m_hour, m_minute;
		public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Java.Lang.Integer CurrentHour { get { return new Java.Lang.Integer(m_hour); } set { m_hour = value.IntValue(); Changed(); } }
		public Java.Lang.Integer CurrentMinute { get { return new Java.Lang.Integer(m_minute); } set { m_minute = value.IntValue(); Changed(); } }
		void Changed() { TimeChanged?.Invoke(this, new TimeChangedEventArgs(this, m_hour, m_minute)); }
		public event EventHandler<TimeChangedEventArgs> TimeChanged;
		public interface IOnTimeChangedListener : IJavaObject { void OnTimeChanged(TimePicker view, int hourOfDay, int minute); }
		public class TimeChangedEventArgs : EventArgs { public TimeChangedEventArgs(TimePicker v, int h, int m) { View = v; HourOfDay = h; Minute = m; } public TimePicker View { get; } public int HourOfDay { get; } public int Minute { get; } }
	}

	/// <summary>A date picker: the date it is given (month 0-based, as Android), its listener told of each change.</summary>
	public class DatePicker : FrameLayout
	{
		IOnDateChangedListener m_listener;
		public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { var now = DateTime.Now; Year = now.Year; Month = now.Month - 1; DayOfMonth = now.Day; }
		public int Year { get; private set; }
		public int Month { get; private set; }
		public int DayOfMonth { get; private set; }
		public bool CalendarViewShown { get; set; }
		public bool SpinnersShown { get; set; } = true;
		public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener listener) { Year = year; Month = monthOfYear; DayOfMonth = dayOfMonth; m_listener = listener; }
		public interface IOnDateChangedListener : IJavaObject { void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth); }
		public class DateChangedEventArgs : EventArgs { public int Year { get; } public int DayOfMonth { get; } }
	}

	/// <summary>A video view: records the source; Start plays nothing and reports completion on the UI loop (after Prepared).</summary>
	public class VideoView : SurfaceView, MediaController.IMediaPlayerControl
	{
		Android.Media.MediaPlayer.IOnCompletionListener m_completion;
		object m_playback;
		public VideoView(Context context) : base(context) { }
		public VideoView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public VideoView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }
		public string VideoPath { get; private set; }
		public Android.Net.Uri VideoUri { get; private set; }
		public MediaController MediaController { get; private set; }
		public bool IsPlaying { get; private set; }
		/// <summary>
		/// Stays where it was set while playing in this stub; on Android it follows the playing
		/// video.
		/// </summary>
		public int CurrentPosition { get; private set; }
		/// <summary>The video's length as its file's movie header gives it (0 when there is none).</summary>
		public int Duration { get; private set; }
		public event EventHandler Prepared;
		public event EventHandler Completion;
		public event EventHandler<Android.Media.MediaPlayer.ErrorEventArgs> Error;
		public void SetVideoPath(string path) { VideoPath = path; Prepare(); }
		public void SetVideoURI(Android.Net.Uri uri) { VideoUri = uri; Prepare(); }
		public void SetMediaController(MediaController controller) { MediaController = controller; controller?.SetMediaPlayer(this); }
		public void SetOnCompletionListener(Android.Media.MediaPlayer.IOnCompletionListener l) { m_completion = l; }
		void Prepare()
		{
			Duration = ReadDuration(VideoPath ?? VideoUri?.ToString());
			CurrentPosition = 0;
			Android.OS.Looper.MainLooper.Post(() =>
			{
				Prepared?.Invoke(this, EventArgs.Empty);
			}, 0, this);
		}

		/// <summary>An android.resource://package/raw/name path is the app's Resources/raw/name.*; a plain path is a file.</summary>
		static int ReadDuration(string path)
		{
			const string scheme = "android.resource://";
			if (path != null && path.StartsWith(scheme))
			{
				var parts = path.Substring(scheme.Length).Split('/');
				var folder = System.IO.Path.Combine(Android.App.Application.ResourceRoot, "Resources", parts[1]);
				path = System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder, parts[2] + ".*").FirstOrDefault() : null;
			}
			if (path == null || !System.IO.File.Exists(path))
			{
				return 0;
			}

			// an MP4 'mvhd' box: version, flags, creation and modification times, then the time scale and the duration
			var bytes = System.IO.File.ReadAllBytes(path);
			for (var i = 0; i + 32 <= bytes.Length; i++)
			{
				if (bytes[i] == 'm' && bytes[i + 1] == 'v' && bytes[i + 2] == 'h' && bytes[i + 3] == 'd')
				{
					var wide = bytes[i + 4] == 1;
					var at = i + (wide ? 24 : 16);
					long scale = ReadBigEndian(bytes, at, 4), length = ReadBigEndian(bytes, at + 4, wide ? 8 : 4);
					return scale == 0 ? 0 : (int)(length * 1000 / scale);
				}
			}
			return 0;
		}

		static long ReadBigEndian(byte[] bytes, int at, int count)
		{
			long value = 0;
			for (var i = 0; i < count && at + i < bytes.Length; i++)
			{
				value = (value << 8) | bytes[at + i];
			}
			return value;
		}

		/// <summary>Plays for the rest of the video's length, then completes.</summary>
		public void Start()
		{
			IsPlaying = true;
			var playback = m_playback = new object();
			Android.OS.Looper.MainLooper.Post(() =>
			{
				if (!IsPlaying || playback != m_playback)
				{
					return;
				}
				IsPlaying = false;
				CurrentPosition = Duration;
				Completion?.Invoke(this, EventArgs.Empty);
				// The listener gets null here, where Android passes the MediaPlayer that
				// completed.
				m_completion?.OnCompletion(null);
			}, Math.Max(0, Duration - CurrentPosition), this);
		}

		/// <summary>As on a device, the video stops when its window is no longer shown (its surface goes).</summary>
		protected override void OnWindowVisibilityChanged(ViewStates visibility)
		{
			if (visibility != ViewStates.Visible)
			{
				StopPlayback();
			}
		}
		public void Pause() { IsPlaying = false; }
		/// <summary>
		/// Empty in this stub; Android's resume reopens the video.
		/// </summary>
		public void Resume() { }
		public void StopPlayback() { IsPlaying = false; Android.OS.Looper.MainLooper.Remove((a, t) => ReferenceEquals(t, this)); }
		public void SeekTo(int msec) { CurrentPosition = msec; }
	}

	public class MediaController : FrameLayout
	{
		public MediaController(Context context) : base(context) { }
		public MediaController(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public IMediaPlayerControl Player { get; private set; }
		public View AnchorView { get; private set; }
		public bool IsShowing { get; private set; }
		public void SetMediaPlayer(IMediaPlayerControl player) { Player = player; }
		public void SetAnchorView(View view) { AnchorView = view; }
		public void Show() { IsShowing = true; }
		/// <summary>
		/// The timeout is ignored here and the controller stays showing until Hide, where Android
		/// hides it once the timeout passes.
		/// </summary>
		public void Show(int timeout) { IsShowing = true; }
		public void Hide() { IsShowing = false; }
		public interface IMediaPlayerControl : IJavaObject
		{
			bool IsPlaying { get; }
			int CurrentPosition { get; }
			int Duration { get; }
			void Start();
			void Pause();
			void SeekTo(int pos);
		}
	}

	public class Toolbar : ViewGroup
	{
		public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public string Title { get; set; }
		public int ContentInsetLeft { get; private set; }
		public int ContentInsetRight { get; private set; }
		public void SetContentInsetsAbsolute(int contentInsetLeft, int contentInsetRight) { ContentInsetLeft = contentInsetLeft; ContentInsetRight = contentInsetRight; }
	}
}

namespace Android.Database
{
	public abstract class DataSetObserver : Java.Lang.Object
	{
		public virtual void OnChanged() { }
	}

	public interface ICursor : IJavaObject
	{
		int Count { get; }
		bool MoveToFirst();
		bool MoveToNext();
		string GetString(int columnIndex);
		int GetColumnIndex(string columnName);
		void Close();
	}
}
