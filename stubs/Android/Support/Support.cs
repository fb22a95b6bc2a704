// Stand-in for the Android Support Library v4 (Android.Support.V4.App, .View, .Widget) of Xamarin.Android.Support.v4: fragments run their lifecycle with their activity; transactions commit at once, with a back stack that pops them; the pager holds the pages its adapter makes; the drawer opens and closes its drawer view.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
	public class Fragment : Java.Lang.Object
	{
		enum State { Initial, Created, ViewCreated, Started, Resumed }
		State m_state;
		public Fragment() { }
		public FragmentActivity Activity { get; internal set; }
		public Context Context { get { return Activity; } }
		public Android.Views.View View { get; private set; }
		public FragmentManager FragmentManager { get; internal set; }
		public string Tag { get; internal set; }
		public int Id { get; internal set; }
		public int ContainerId { get; internal set; }
		public bool IsHidden { get; internal set; }
		public bool IsRemoving { get; internal set; }
		public Resources Resources { get { return Activity.Resources; } }
		public LayoutInflater LayoutInflater { get { return LayoutInflater.From(Activity); } }
		public string GetString(int resId) { return Activity.GetString(resId); }
		public void StartActivityForResult(Intent intent, int requestCode) { Activity.StartActivityForResult(intent, requestCode); }

		public virtual void OnAttach(Android.App.Activity activity) { }
		public virtual void OnAttach(Context context) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
		public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }
		public virtual void OnDetach() { }
		public virtual void OnSaveInstanceState(Bundle outState) { }
		public virtual void OnHiddenChanged(bool hidden) { }
		public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
		public virtual void OnConfigurationChanged(Configuration newConfig) { }

		/// <summary>Attach, create, make the view into the container, and catch up with the activity's state.</summary>
		internal void PerformAdd(FragmentActivity activity, FragmentManager manager, ViewGroup container)
		{
			Activity = activity;
			FragmentManager = manager;
			// Both overloads are called here; in the support library the framework calls only
			// OnAttach(Context), whose base reaches OnAttach(Activity), so an override that skips
			// base never sees the Activity one there.
			OnAttach((Android.App.Activity)activity);
			OnAttach((Context)activity);
			activity.OnAttachFragment(this);
			OnCreate(null);
			m_state = State.Created;
			View = OnCreateView(LayoutInflater.From(activity), container, null);
			if (View != null)
			{
				if (container != null)
				{
					container.AddView(View);
				}
				OnViewCreated(View, null);
				if (IsHidden)
				{
					View.Visibility = ViewStates.Gone;
				}
			}
			OnActivityCreated(null);
			m_state = State.ViewCreated;
			if (activity.IsStartedForFragments)
			{
				PerformStart();
			}
			if (activity.IsResumed)
			{
				PerformResume();
			}
		}

		internal void PerformStart() { if (m_state == State.ViewCreated) { m_state = State.Started; OnStart(); } }
		internal void PerformResume() { PerformStart(); if (m_state == State.Started) { m_state = State.Resumed; OnResume(); } }
		internal void PerformPause() { if (m_state == State.Resumed) { m_state = State.Started; OnPause(); } }
		internal void PerformStop() { PerformPause(); if (m_state == State.Started) { m_state = State.ViewCreated; OnStop(); } }

		internal void PerformRemove()
		{
			IsRemoving = true;
			PerformStop();
			if (View != null)
			{
				OnDestroyView();
				(View.Parent as ViewGroup)?.RemoveView(View);
				View = null;
			}
			OnDestroy();
			OnDetach();
			m_state = State.Initial;
			Activity = null;
			IsRemoving = false;
		}

		internal void SetHidden(bool hidden)
		{
			if (IsHidden == hidden)
			{
				return;
			}
			IsHidden = hidden;
			if (View != null)
			{
				View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
			}
			OnHiddenChanged(hidden);
		}
	}

	public class DialogFragment : Fragment
	{
		public Dialog Dialog { get; private set; }
		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) { return new Dialog(Activity); }
		/// <summary>
		/// The dialog is made only after the add has run OnCreateView and the rest of the
		/// lifecycle, whereas the support library makes it before OnCreateView, so Dialog is null
		/// inside those callbacks here.
		/// </summary>
		public void Show(FragmentManager manager, string tag) { manager.BeginTransaction().Add(this, tag).Commit(); Dialog = OnCreateDialog(null); if (View != null) Dialog.SetContentView(View); Dialog.Show(); }
		public void Dismiss() { Dialog?.Dismiss(); FragmentManager?.BeginTransaction().Remove(this).Commit(); }
	}

	public class FragmentActivity : Android.App.Activity
	{
		FragmentManager m_manager;
		public FragmentActivity() { }
		public FragmentManager SupportFragmentManager { get { return m_manager ?? (m_manager = new FragmentManager(this)); } }
		internal bool IsStartedForFragments { get; private set; }
		public virtual void OnAttachFragment(Fragment fragment) { }
		internal override void DispatchFragments(Action<Fragment> action)
		{
			IsStartedForFragments = !IsFinishing && !IsDestroyed;
			foreach (var f in SupportFragmentManager.Fragments.ToList())
			{
				action(f);
			}
		}
		protected override void OnStop() { base.OnStop(); IsStartedForFragments = false; }
		protected override void OnStart() { base.OnStart(); IsStartedForFragments = true; }
		protected override void OnDestroy()
		{
			foreach (var f in SupportFragmentManager.Fragments.ToList())
			{
				f.PerformRemove();
			}
			base.OnDestroy();
		}
		/// <summary>Back pops the fragment back stack first, else finishes.</summary>
		public override void OnBackPressed()
		{
			if (!SupportFragmentManager.PopBackStackImmediate())
			{
				Finish();
			}
		}
		protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
		{
			// Every fragment gets every result with the request code unchanged; the support
			// library delivers a result only to the fragment that started the request.
			foreach (var f in SupportFragmentManager.Fragments.ToList())
			{
				f.OnActivityResult(requestCode, (int)resultCode, data);
			}
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity m_activity;
		readonly List<Fragment> m_fragments = new List<Fragment>();
		readonly List<FragmentTransaction> m_backStack = new List<FragmentTransaction>();
		internal FragmentManager(FragmentActivity activity) { m_activity = activity; }
		public IList<Fragment> Fragments { get { return m_fragments.ToList(); } }
		public int BackStackEntryCount { get { return m_backStack.Count; } }
		public event EventHandler BackStackChanged;
		public FragmentTransaction BeginTransaction() { return new FragmentTransaction(this); }
		public void PopBackStack() { Looper.MainLooper.Post(() => PopBackStackImmediate()); }
		public const int PopBackStackInclusive = 1;
		public void PopBackStack(string name, int flags) { Looper.MainLooper.Post(() => PopBackStackImmediate(name, flags)); }
		/// <summary>Undoes the last transaction put on the back stack.</summary>
		public bool PopBackStackImmediate()
		{
			if (m_backStack.Count == 0)
			{
				return false;
			}
			var t = m_backStack[m_backStack.Count - 1];
			m_backStack.RemoveAt(m_backStack.Count - 1);
			t.Undo();
			BackStackChanged?.Invoke(this, EventArgs.Empty);
			return true;
		}
		public bool PopBackStackImmediate(string name, int flags)
		{
			// With a null name, flags 0 pops nothing and the inclusive flag pops only the top
			// entry; the support library pops the top entry for the former and the whole stack for
			// the latter.
			var index = name == null ? m_backStack.Count - 1 : m_backStack.FindLastIndex(t => t.Name == name);
			if (index < 0)
			{
				return false;
			}
			var stop = (flags & PopBackStackInclusive) != 0 ? index : index + 1;
			while (m_backStack.Count > stop)
			{
				PopBackStackImmediate();
			}
			return true;
		}

		internal void DoAdd(Fragment f, int containerId, string tag)
		{
			f.Tag = tag ?? f.Tag;
			f.ContainerId = containerId;
			f.Id = containerId;
			var container = containerId == 0 ? null : m_activity.FindViewById(containerId) as ViewGroup;
			if (containerId != 0 && container == null)
			{
				throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + containerId.ToString("x") + " for fragment " + f.GetType().Name);
			}
			m_fragments.Add(f);
			f.PerformAdd(m_activity, this, container);
		}
		internal void DoRemove(Fragment f) { if (m_fragments.Remove(f)) f.PerformRemove(); }
		internal void PushBackStack(FragmentTransaction t) { m_backStack.Add(t); BackStackChanged?.Invoke(this, EventArgs.Empty); }
		public interface IBackStackEntry : IJavaObject { string Name { get; } int Id { get; } }
		public interface IOnBackStackChangedListener : IJavaObject { void OnBackStackChanged(); }
	}


	/// <summary>A transaction: its operations run in order at Commit; one added to the back stack is undone by popping it.</summary>
	public class FragmentTransaction : Java.Lang.Object, FragmentManager.IBackStackEntry
	{
		static int s_ids;
		readonly FragmentManager m_manager;
		readonly List<(string Op, Fragment Fragment, int Container, string Tag)> m_ops = new List<(string, Fragment, int, string)>();
		readonly List<Action> m_undo = new List<Action>();
		bool m_addToBackStack, m_committed;
		internal FragmentTransaction(FragmentManager manager) { m_manager = manager; }
		public string Name { get; private set; }
		public int Id { get; private set; } = -1;
		public (int Enter, int Exit, int PopEnter, int PopExit) CustomAnimations { get; private set; }
		public FragmentTransaction Add(int containerViewId, Fragment fragment) { return Add(containerViewId, fragment, null); }
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { m_ops.Add(("add", fragment, containerViewId, tag)); return this; }
		public FragmentTransaction Add(Fragment fragment, string tag) { m_ops.Add(("add", fragment, 0, tag)); return this; }
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) { return Replace(containerViewId, fragment, null); }
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { m_ops.Add(("replace", fragment, containerViewId, tag)); return this; }
		public FragmentTransaction Remove(Fragment fragment) { m_ops.Add(("remove", fragment, 0, null)); return this; }
		public FragmentTransaction Hide(Fragment fragment) { m_ops.Add(("hide", fragment, 0, null)); return this; }
		public FragmentTransaction Show(Fragment fragment) { m_ops.Add(("show", fragment, 0, null)); return this; }
		public FragmentTransaction SetCustomAnimations(int enter, int exit) { CustomAnimations = (enter, exit, 0, 0); return this; }
		public FragmentTransaction AddToBackStack(string name) { m_addToBackStack = true; Name = name; return this; }
		/// <summary>
		/// Operations run here at once, while the support library's Commit schedules them for a
		/// later pass of the main thread.
		/// </summary>
		public int Commit()
		{
			if (m_committed)
			{
				throw new Java.Lang.IllegalStateException("commit already called");
			}
			m_committed = true;
			foreach (var (op, f, container, tag) in m_ops)
			{
				switch (op)
				{
					case "add":
						m_manager.DoAdd(f, container, tag);
						m_undo.Add(() => m_manager.DoRemove(f));
						break;
					case "replace":
						foreach (var old in m_manager.Fragments.Where(x => x.ContainerId == container).ToList())
						{
							// Removed fragments, even those kept for the back stack, get OnDestroy
							// and OnDetach, and popping re-adds them through OnAttach and
							// OnCreate; the support library only destroys the view of a
							// back-stacked fragment and recreates that view on pop.
							m_manager.DoRemove(old);
							m_undo.Add(() => m_manager.DoAdd(old, container, old.Tag));
						}
						m_manager.DoAdd(f, container, tag);
						m_undo.Add(() => m_manager.DoRemove(f));
						break;
					case "remove":
						var c = f.ContainerId;
						m_manager.DoRemove(f);
						m_undo.Add(() => m_manager.DoAdd(f, c, f.Tag));
						break;
					case "hide":
						f.SetHidden(true);
						m_undo.Add(() => f.SetHidden(false));
						break;
					case "show":
						f.SetHidden(false);
						m_undo.Add(() => f.SetHidden(true));
						break;
				}
			}
			if (m_addToBackStack)
			{
				Id = ++s_ids;
				m_manager.PushBackStack(this);
			}
			return Id;
		}
		public int CommitAllowingStateLoss() { return Commit(); }
		internal void Undo() { for (var i = m_undo.Count - 1; i >= 0; i--) m_undo[i](); }
	}
}

namespace Android.Support.V4.View
{
	public static class ViewCompat
	{
		public static void SetBackgroundTintList(Android.Views.View view, ColorStateList tint) { view.BackgroundTintList = tint; }
	}

	public abstract class PagerAdapter : Java.Lang.Object
	{
		public const int PositionUnchanged = -1;
		public const int PositionNone = -2;
		internal event EventHandler Changed;
		protected PagerAdapter() { }
		public abstract int Count { get; }
		public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
		public virtual Java.Lang.Object InstantiateItem(Android.Views.View container, int position) { throw new Java.Lang.UnsupportedOperationException("Required method instantiateItem was not overridden"); }
		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) { return InstantiateItem((Android.Views.View)container, position); }
		public virtual void DestroyItem(Android.Views.View container, int position, Java.Lang.Object @object) { throw new Java.Lang.UnsupportedOperationException("Required method destroyItem was not overridden"); }
		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { DestroyItem((Android.Views.View)container, position, @object); }
		public virtual int GetItemPosition(Java.Lang.Object @object) { return PositionUnchanged; }
		public virtual void StartUpdate(ViewGroup container) { }
		public virtual void FinishUpdate(ViewGroup container) { }
		public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
	}

	/// <summary>A pager: once in a window, the adapter instantiates the current page and its neighbours (OffscreenPageLimit each side) into the pager; changing page tells the listeners.</summary>
	public class ViewPager : ViewGroup
	{
		PagerAdapter m_adapter;
		int m_current;
		readonly Dictionary<int, Java.Lang.Object> m_items = new Dictionary<int, Java.Lang.Object>();
		readonly List<IOnPageChangeListener> m_listeners = new List<IOnPageChangeListener>();
		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
		/// <summary>
		/// Values below 1 are taken as given, and a negative one leaves even the current page
		/// uncreated; the support library raises them to 1.
		/// </summary>
		public int OffscreenPageLimit { get; set; } = 1;
		public int PageMargin { get; set; }
		public PagerAdapter Adapter
		{
			get { return m_adapter; }
			set
			{
				foreach (var kv in m_items.ToList()) m_adapter?.DestroyItem(this, kv.Key, kv.Value);
				m_items.Clear();
				if (m_adapter != null) m_adapter.Changed -= OnChanged;
				m_adapter = value;
				if (m_adapter != null) m_adapter.Changed += OnChanged;
				m_current = 0;
				m_firstLayout = true;
				Populate();
			}
		}
		bool m_firstLayout;
		void OnChanged(object sender, EventArgs e)
		{
			foreach (var kv in m_items.ToList())
			{
				if (m_adapter.GetItemPosition(kv.Value) == PagerAdapter.PositionNone || kv.Key >= m_adapter.Count)
				{
					m_adapter.DestroyItem(this, kv.Key, kv.Value);
					m_items.Remove(kv.Key);
				}
			}
			m_current = Math.Max(0, Math.Min(m_current, m_adapter.Count - 1));
			Populate();
		}
		// as on a device, the pages are made at the first layout after the pager is in a window, not when the adapter is set during OnCreate
		protected override void OnAttachedToWindow() { Populate(); }
		void Populate()
		{
			if (m_adapter == null || !IsAttachedToWindow)
			{
				return;
			}
			m_adapter.StartUpdate(this);
			var lo = Math.Max(0, m_current - OffscreenPageLimit);
			var hi = Math.Min(m_adapter.Count - 1, m_current + OffscreenPageLimit);
			foreach (var kv in m_items.Where(kv => kv.Key < lo || kv.Key > hi).ToList())
			{
				m_adapter.DestroyItem(this, kv.Key, kv.Value);
				m_items.Remove(kv.Key);
			}
			for (var i = lo; i <= hi; i++)
			{
				if (!m_items.ContainsKey(i))
				{
					m_items[i] = m_adapter.InstantiateItem(this, i);
				}
			}
			if (m_items.TryGetValue(m_current, out var primary))
			{
				m_adapter.SetPrimaryItem(this, m_current, primary);
			}
			m_adapter.FinishUpdate(this);
			for (var i = 0; i < ChildCount; i++)
			{
				var child = GetChildAt(i);
				var isCurrent = m_items.TryGetValue(m_current, out var cur) && m_adapter.IsViewFromObject(child, cur);
				// Pages are stacked at the pager's origin and all but the current one made
				// invisible, where the support library lays them side by side.
				child.Visibility = isCurrent ? ViewStates.Visible : ViewStates.Invisible;
			}
		}
		public int CurrentItem { get { return m_current; } set { SetCurrentItem(value, true); } }
		public void SetCurrentItem(int item, bool smoothScroll)
		{
			if (m_adapter == null || m_adapter.Count == 0)
			{
				return;
			}
			item = Math.Max(0, Math.Min(m_adapter.Count - 1, item));
			var changed = item != m_current;
			m_current = item;
			Populate();
			if (changed)
			{
				foreach (var l in m_listeners.ToList())
				{
					// smoothScroll is ignored: listeners get state 0 and the selection with no
					// scroll steps, where the support library reports settling, scrolled offsets,
					// then idle for a smooth scroll.
					l.OnPageScrollStateChanged(0);
					l.OnPageSelected(item);
				}
				PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
			}
		}
		public event EventHandler<PageSelectedEventArgs> PageSelected;
		public void SetOnPageChangeListener(IOnPageChangeListener listener) { m_listeners.Clear(); if (listener != null) m_listeners.Add(listener); }
		/// <summary>The first layout after the adapter is set scrolls to the current page, telling the listeners it is scrolled to.</summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			for (var i = 0; i < ChildCount; i++)
			{
				var c = GetChildAt(i);
				c.Layout(0, 0, r - l, b - t);
			}
			if (m_firstLayout && m_adapter != null && m_adapter.Count > 0)
			{
				m_firstLayout = false;
				foreach (var listener in m_listeners.ToList())
				{
					listener.OnPageScrolled(m_current, 0, 0);
				}
			}
		}
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			SetMeasuredDimension(GetDefaultSize(0, widthMeasureSpec), GetDefaultSize(0, heightMeasureSpec));
			for (var i = 0; i < ChildCount; i++)
			{
				GetChildAt(i).Measure(MeasureSpec.MakeMeasureSpec(MeasuredWidth, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(MeasuredHeight, MeasureSpecMode.Exactly));
			}
		}
		public interface IOnPageChangeListener : IJavaObject
		{
			void OnPageScrollStateChanged(int state);
			void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
			void OnPageSelected(int position);
		}
		public interface IPageTransformer : IJavaObject { void TransformPage(Android.Views.View page, float position); }
		public class PageSelectedEventArgs : EventArgs { public PageSelectedEventArgs(int position) { Position = position; } public int Position { get; } }
	}
}

namespace Android.Support.V4.Widget
{
	/// <summary>A drawer layout: its first child is the content, others are drawers (by layout gravity) that open and close at once, telling the listener.</summary>
	public class DrawerLayout : ViewGroup
	{
		readonly HashSet<Android.Views.View> m_open = new HashSet<Android.Views.View>();
		IDrawerListener m_listener;
		public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new FrameLayout.LayoutParams(Context, attrs); }
		public void SetDrawerListener(IDrawerListener listener) { m_listener = listener; }
		/// <summary>
		/// Does nothing here; the support library draws the given shadow beside an open drawer.
		/// </summary>
		public void SetDrawerShadow(int resId, int gravity) { }
		public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
		public event EventHandler<DrawerClosedEventArgs> DrawerClosed;
		Android.Views.View Drawer(int gravity)
		{
			for (var i = 1; i < ChildCount; i++)
			{
				var c = GetChildAt(i);
				var g = (int)((c.LayoutParameters as FrameLayout.LayoutParams)?.Gravity ?? GravityFlags.NoGravity);
				if ((g & gravity & 7) != 0 || (g & 0x800000) != 0 && (gravity & 0x800000) != 0 || gravity == 0)
				{
					return c;
				}
			}
			// With no drawer matching the gravity the second child is used; the support library's
			// IsDrawerOpen(int) gives false when no drawer has that gravity.
			return ChildCount > 1 ? GetChildAt(1) : null;
		}
		public bool IsDrawerOpen(int gravity) { var d = Drawer(gravity); return d != null && m_open.Contains(d); }
		public bool IsDrawerOpen(Android.Views.View drawer) { return m_open.Contains(drawer); }
		public void OpenDrawer(Android.Views.View drawer)
		{
			if (drawer == null || !m_open.Add(drawer))
			{
				return;
			}
			// Drawers open with no animation and OnDrawerStateChanged is never called; the support
			// library reports dragging, settling and idle states as the drawer moves.
			m_listener?.OnDrawerSlide(drawer, 1f);
			m_listener?.OnDrawerOpened(drawer);
			DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(drawer));
		}
		public void CloseDrawer(Android.Views.View drawer)
		{
			if (drawer == null || !m_open.Remove(drawer))
			{
				return;
			}
			m_listener?.OnDrawerSlide(drawer, 0f);
			m_listener?.OnDrawerClosed(drawer);
			DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(drawer));
		}
		public interface IDrawerListener : IJavaObject
		{
			void OnDrawerClosed(Android.Views.View drawerView);
			void OnDrawerOpened(Android.Views.View drawerView);
			void OnDrawerSlide(Android.Views.View drawerView, float slideOffset);
			void OnDrawerStateChanged(int newState);
		}
		public class SimpleDrawerListener : Java.Lang.Object, IDrawerListener
		{
			public virtual void OnDrawerClosed(Android.Views.View drawerView) { }
			public virtual void OnDrawerOpened(Android.Views.View drawerView) { }
			public virtual void OnDrawerSlide(Android.Views.View drawerView, float slideOffset) { }
			public virtual void OnDrawerStateChanged(int newState) { }
		}
		public class DrawerOpenedEventArgs : EventArgs { public DrawerOpenedEventArgs(Android.Views.View v) { DrawerView = v; } public Android.Views.View DrawerView { get; } }
		public class DrawerClosedEventArgs : EventArgs { public DrawerClosedEventArgs(Android.Views.View v) { DrawerView = v; } public Android.Views.View DrawerView { get; } }
	}

	/// <summary>Pull to refresh: Refreshing is kept; PerformRefresh (the launcher's pull) sets it and raises Refresh.</summary>
	public class SwipeRefreshLayout : ViewGroup
	{
		public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public bool Refreshing { get; set; }
		public event EventHandler Refresh;
		public void SetColorScheme(params int[] colors) { }
		public void PerformRefresh()
		{
			Refreshing = true;
			Refresh?.Invoke(this, EventArgs.Empty);
		}
		public interface IOnRefreshListener : IJavaObject { void OnRefresh(); }
	}
}
