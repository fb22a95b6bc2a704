// Stand-in for Android.App (Activity, its attributes, ActionBar, Dialog, AlertDialog, ProgressDialog, Result) of Mono.Android: StartActivity makes the activity and runs its lifecycle on the UI loop; the ActivityStack holds the running activities; dialogs show over them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public string Label { get; set; }
		public string Theme { get; set; }
		public bool NoHistory { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public bool Immersive { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class ApplicationAttribute : Attribute
	{
		public bool Debuggable { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class MetaDataAttribute : Attribute
	{
		public string Value { get; set; }
	}

	/// <summary>The running activities, oldest first; the launcher reads Current and the dialogs/popups over it.</summary>
	public static class ActivityStack
	{
		static readonly List<Activity> s_activities = new List<Activity>();
		public static IReadOnlyList<Activity> Activities { get { return s_activities; } }
		public static Activity Current { get { return s_activities.LastOrDefault(a => !a.IsFinishing); } }
		public static event EventHandler Changed;

		/// <summary>The class marked [Activity(MainLauncher = true)] in the loaded assemblies.</summary>
		public static Type MainActivityType
		{
			get
			{
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
				{
					Type[] types;
					try { types = asm.GetTypes(); }
					catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
					var main = types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract && (t.GetCustomAttributes(typeof(ActivityAttribute), false).FirstOrDefault() as ActivityAttribute)?.MainLauncher == true);
					if (main != null)
					{
						return main;
					}
				}
				return null;
			}
		}

		/// <summary>Starts the activity the intent names, on the UI loop: the caller pauses, the new one is created, started and resumed, the caller stops.</summary>
		public static void Start(Context from, Intent intent, int requestCode)
		{
			// An intent that names no activity class is only added to ExternalIntents. Android
			// resolves such an intent through the package manager and throws
			// ActivityNotFoundException when nothing handles it.
			if (intent.Component == null || !typeof(Activity).IsAssignableFrom(intent.Component))
			{
				ExternalIntents.Add(intent);
				return;
			}
			var caller = from as Activity;
			Looper.MainLooper.Post(() => Launch(caller, intent, requestCode));
		}

		/// <summary>Intents for outside apps (browser, dialer ...): recorded, as nothing here handles them.</summary>
		public static readonly List<Intent> ExternalIntents = new List<Intent>();

		static void Launch(Activity caller, Intent intent, int requestCode)
		{
			var previous = Current;
			previous?.PerformPause();
			var activity = (Activity)Activator.CreateInstance(intent.Component);
			activity.Intent = intent;
			activity.Caller = requestCode >= 0 ? caller : null;
			activity.RequestCode = requestCode;
			// ClearTask empties the stack on its own here; Android honours
			// FLAG_ACTIVITY_CLEAR_TASK only together with FLAG_ACTIVITY_NEW_TASK.
			if ((intent.Flags & ActivityFlags.ClearTask) != 0)
			{
				foreach (var a in s_activities.ToList())
				{
					a.FinishNow(false);
				}
			}
			else if ((intent.Flags & ActivityFlags.ClearTop) != 0)
			{
				var existing = s_activities.FindLastIndex(a => a.GetType() == intent.Component);
				if (existing >= 0)
				{
					foreach (var a in s_activities.Skip(existing).ToList())
					{
						a.FinishNow(false);
					}
				}
			}
			s_activities.Add(activity);
			// The saved state is always null here. Android passes the Bundle written by
			// onSaveInstanceState when it recreates an activity.
			activity.PerformCreate(null);
			activity.PerformStart();
			activity.PerformResume();
			if (previous != null && !previous.IsFinishing && s_activities.Contains(previous))
			{
				previous.PerformStop();
				if ((intent.Flags & ActivityFlags.NoHistory) != 0 || previous.NoHistory)
				{
					previous.FinishNow(false);
				}
			}
			Changed?.Invoke(null, EventArgs.Empty);
		}

		internal static void Remove(Activity activity, bool resumeBelow)
		{
			var wasTop = Current == activity || s_activities.LastOrDefault() == activity;
			s_activities.Remove(activity);
			if (resumeBelow && wasTop && Current != null)
			{
				var below = Current;
				if (activity.Caller == below && activity.RequestCode >= 0)
				{
					// The result arrives here before OnRestart and OnStart; Android calls
					// onActivityResult after those, just before onResume.
					below.DeliverResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
				}
				below.PerformRestart();
				below.PerformResume();
			}
			Changed?.Invoke(null, EventArgs.Empty);
		}

		/// <summary>The back key for the top window: a shown dialog first, else the current activity.</summary>
		public static void Back()
		{
			var dialog = Dialog.Showing.LastOrDefault();
			if (dialog != null)
			{
				dialog.OnBackPressed();
				return;
			}
			var current = Current;
			if (current != null && !current.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Back)))
			{
				current.OnBackPressed();
			}
		}
	}

	public class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper() { }
	}

	public partial class Activity : ContextThemeWrapper
	{
		Window m_window;
		ActionBar m_actionBar;
		bool m_resumed, m_started;
		public Activity() { }

		internal Activity Caller;
		internal int RequestCode = -1;
		internal Result ResultCode = Result.Canceled;
		internal Intent ResultData;
		internal bool NoHistory { get { return (GetType().GetCustomAttributes(typeof(ActivityAttribute), true).FirstOrDefault() as ActivityAttribute)?.NoHistory == true; } }

		public Intent Intent { get; set; }
		public Application Application { get { return Application.Context as Application; } }
		public Window Window { get { return m_window ?? (m_window = new Window(this)); } }
		public IWindowManager WindowManager { get { return Window.WindowManager; } }
		public LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }
		public ActionBar ActionBar { get { return Window.HasFeature(WindowFeatures.NoTitle) ? null : m_actionBar ?? (m_actionBar = new ActionBar(this)); } }
		public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
		public bool Immersive { get; set; }
		public bool IsFinishing { get; private set; }
		public bool IsDestroyed { get; private set; }
		public bool IsResumed { get { return m_resumed; } }
		public View CurrentFocus { get { return Window.CurrentFocus; } }
		public string Title { get; set; }
		public void SetTitle(int titleId) { Title = GetString(titleId); }
		/// <summary>The last transition asked for by OverridePendingTransition (enter, exit).</summary>
		public (int Enter, int Exit) PendingTransition { get; private set; }

		public bool RequestWindowFeature(WindowFeatures featureId) { return Window.RequestFeature(featureId); }
		public virtual void SetContentView(int layoutResID) { Window.ContentFrame.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, Window.ContentFrame, true); OnContentChanged(); }
		public virtual void SetContentView(View view) { Window.SetContentView(view); OnContentChanged(); }
		public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; Window.SetContentView(view); OnContentChanged(); }
		public virtual void OnContentChanged() { }
		public View FindViewById(int id) { return Window.FindViewById(id); }
		public T FindViewById<T>(int id) where T : View { return (T)Window.FindViewById(id); }

		public void RunOnUiThread(Action action)
		{
			if (Looper.MainLooper.IsCurrentThread)
			{
				action();
			}
			else
			{
				Looper.MainLooper.Post(action);
			}
		}
		public void RunOnUiThread(Java.Lang.IRunnable action) { RunOnUiThread(action.Run); }

		public override void StartActivity(Intent intent) { ActivityStack.Start(this, intent, -1); }
		public virtual void StartActivityForResult(Intent intent, int requestCode) { ActivityStack.Start(this, intent, requestCode); }
		public void StartActivityForResult(Type activityType, int requestCode) { StartActivityForResult(new Intent(this, activityType), requestCode); }
		public void SetResult(Result resultCode) { ResultCode = resultCode; }
		public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
		/// <summary>
		/// The pair is only recorded and no animation runs; Android applies these animations to the
		/// transition that follows.
		/// </summary>
		public void OverridePendingTransition(int enterAnim, int exitAnim) { PendingTransition = (enterAnim, exitAnim); }

		public virtual void Finish()
		{
			if (IsFinishing)
			{
				return;
			}
			IsFinishing = true;
			Looper.MainLooper.Post(() => FinishNow(true));
		}

		internal void FinishNow(bool resumeBelow)
		{
			IsFinishing = true;
			if (IsDestroyed)
			{
				return;
			}
			PerformPause();
			PerformStop();
			IsDestroyed = true;
			OnDestroy();
			Window.DecorView.DispatchAttached(false);
			ActivityStack.Remove(this, resumeBelow);
		}

		internal void PerformCreate(Bundle state)
		{
			OnCreate(state);
			OnPostCreate(state);
			Window.DecorView.DispatchAttached(true);
		}
		internal void PerformStart() { if (!m_started) { m_started = true; OnStart(); DispatchFragments(f => f.PerformStart()); Window.DecorView.DispatchWindowVisibility(ViewStates.Visible); } }
		internal void PerformRestart() { if (!m_started) { OnRestart(); PerformStart(); } }
		internal void PerformResume()
		{
			if (m_resumed || IsFinishing)
			{
				return;
			}
			m_resumed = true;
			OnResume();
			DispatchFragments(f => f.PerformResume());
			OnPostResume();
			OnWindowFocusChanged(true);
		}
		internal void PerformPause() { if (m_resumed) { m_resumed = false; DispatchFragments(f => f.PerformPause()); OnPause(); OnWindowFocusChanged(false); } }
		internal void PerformStop() { if (m_started) { m_started = false; DispatchFragments(f => f.PerformStop()); OnStop(); Window.DecorView.DispatchWindowVisibility(ViewStates.Gone); } }
		internal virtual void DispatchFragments(Action<Android.Support.V4.App.Fragment> action) { }
		internal void DeliverResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnPostCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPostResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		/// <summary>
		/// Nothing in this stub calls OnSaveInstanceState; Android calls it when an activity is
		/// stopped and may be killed.
		/// </summary>
		protected virtual void OnSaveInstanceState(Bundle outState) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnBackPressed() { Finish(); }
		public virtual void OnUserInteraction() { }
		public virtual void OnWindowFocusChanged(bool hasFocus) { }
		public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
		public virtual bool OnPrepareOptionsMenu(IMenu menu) { return true; }

		/// <summary>A touch for this activity: user interaction on down, then the window's views, then OnTouchEvent.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent ev)
		{
			if (ev.ActionMasked == MotionEventActions.Down)
			{
				OnUserInteraction();
			}
			return Window.DecorView.DispatchTouchEvent(ev) || OnTouchEvent(ev);
		}
		public virtual bool OnTouchEvent(MotionEvent e) { return false; }

		/// <summary>A key for this activity: the focused view first, then OnKeyDown/Up (back on its up calls OnBackPressed).</summary>
		public virtual bool DispatchKeyEvent(KeyEvent e)
		{
			OnUserInteraction();
			var focus = CurrentFocus;
			if (focus != null && focus.DispatchKeyEvent(e))
			{
				return true;
			}
			return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
		}
		public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) { return false; }
		public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
		{
			if (keyCode == Keycode.Back)
			{
				OnBackPressed();
				return true;
			}
			return false;
		}

		public override string ToString() { return GetType().FullName; }
	}

	/// <summary>An activity's action bar: its custom view sits above the content in the window's decor.</summary>
	public class ActionBar : Java.Lang.Object
	{
		readonly Activity m_activity;
		FrameLayout m_bar;
		internal ActionBar(Activity activity) { m_activity = activity; }
		public bool IsShowing { get; private set; } = true;
		public string Title { get; set; }
		public float Elevation { get; set; }
		public ActionBarDisplayOptions DisplayOptions { get; set; }
		public View CustomView { get { return m_customView; } set { SetCustomView(value); } }
		View m_customView;
		public void Show() { IsShowing = true; Sync(); }
		public void Hide() { IsShowing = false; Sync(); }
		void Option(ActionBarDisplayOptions o, bool on) { DisplayOptions = on ? DisplayOptions | o : DisplayOptions & ~o; Sync(); }
		public void SetDisplayHomeAsUpEnabled(bool on) { Option(ActionBarDisplayOptions.HomeAsUp, on); }
		public void SetDisplayShowCustomEnabled(bool on) { Option(ActionBarDisplayOptions.ShowCustom, on); }
		public void SetDisplayShowTitleEnabled(bool on) { Option(ActionBarDisplayOptions.ShowTitle, on); }
		public void SetDisplayShowHomeEnabled(bool on) { Option(ActionBarDisplayOptions.ShowHome, on); }
		public void SetCustomView(View view) { SetCustomView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)); }
		public void SetCustomView(View view, ViewGroup.LayoutParams layoutParams)
		{
			if (m_bar == null)
			{
				m_bar = new FrameLayout(m_activity) { IdName = "action_bar" };
				// the bar's own height (?attr/actionBarSize, 56dp): a custom view matching its parent fills the bar, not the screen
				((ViewGroup)m_activity.Window.DecorView).AddView(m_bar, 0, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)(56 * m_activity.Resources.DisplayMetrics.Density)));
			}
			m_bar.RemoveAllViews();
			m_customView = view;
			if (view != null)
			{
				m_bar.AddView(view, layoutParams);
			}
			Sync();
		}
		/// <summary>
		/// Only the custom view is drawn: without ShowCustom the bar is gone even while shown.
		/// Android's action bar still shows the title when ShowTitle is set.
		/// </summary>
		void Sync() { if (m_bar != null) m_bar.Visibility = IsShowing && (DisplayOptions & ActionBarDisplayOptions.ShowCustom) != 0 ? ViewStates.Visible : ViewStates.Gone; }
	}

	[Flags]
	public enum ActionBarDisplayOptions { UseLogo = 1, ShowHome = 2, HomeAsUp = 4, ShowTitle = 8, ShowCustom = 16 }

	/// <summary>A dialog: its views sit in a window the launcher shows over the current activity while it is showing.</summary>
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		internal static readonly List<Dialog> s_showing = new List<Dialog>();
		public static IReadOnlyList<Dialog> Showing { get { return s_showing; } }

		public Dialog(Context context) : this(context, 0) { }
		/// <summary>
		/// The theme id is ignored here; Android styles the dialog's window with it.
		/// </summary>
		public Dialog(Context context, int themeResId) { Context = context; Window = new Window(context); }
		public Context Context { get; }
		public Window Window { get; }
		public bool IsShowing { get; private set; }
		public bool Cancelable { get; private set; } = true;
		public bool CanceledOnTouchOutside { get; private set; } = true;
		public string Title { get; private set; }
		public LayoutInflater LayoutInflater { get { return LayoutInflater.From(Context); } }
		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;
		public event EventHandler ShowEvent;
		public event EventHandler<DialogKeyEventArgs> KeyPress;
		IDialogInterfaceOnDismissListener m_dismissListener;
		IDialogInterfaceOnKeyListener m_keyListener;

		public virtual void SetTitle(string title) { Title = title; }
		public void SetTitle(int titleId) { SetTitle(Context.GetString(titleId)); }
		public void SetCancelable(bool flag) { Cancelable = flag; }
		public void SetCanceledOnTouchOutside(bool cancel) { CanceledOnTouchOutside = cancel; }
		public void SetOnDismissListener(IDialogInterfaceOnDismissListener l) { m_dismissListener = l; }
		public void SetOnKeyListener(IDialogInterfaceOnKeyListener l) { m_keyListener = l; }
		public virtual void SetContentView(View view) { Window.SetContentView(view); }
		public virtual void SetContentView(int layoutResID) { Window.ContentFrame.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, Window.ContentFrame, true); }
		public View FindViewById(int id) { return Window.FindViewById(id); }
		public T FindViewById<T>(int id) where T : View { return (T)Window.FindViewById(id); }
		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnStop() { }
		bool m_created;

		public virtual void Show()
		{
			// A dialog that is already showing returns at once, so one hidden by Hide stays
			// hidden. Android's show makes the hidden window visible again.
			if (IsShowing)
			{
				return;
			}
			if (!m_created)
			{
				m_created = true;
				OnCreate(null);
			}
			IsShowing = true;
			s_showing.Add(this);
			Window.DecorView.DispatchAttached(true);
			OnStart();
			ShowEvent?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Dismiss()
		{
			if (!IsShowing)
			{
				return;
			}
			IsShowing = false;
			s_showing.Remove(this);
			Window.DecorView.DispatchAttached(false);
			OnStop();
			DismissEvent?.Invoke(this, EventArgs.Empty);
			m_dismissListener?.OnDismiss(this);
		}

		public void Hide() { Window.DecorView.Visibility = ViewStates.Gone; }

		public virtual void Cancel()
		{
			CancelEvent?.Invoke(this, EventArgs.Empty);
			Dismiss();
		}

		public virtual void OnBackPressed()
		{
			var e = new KeyEvent(KeyEventActions.Up, Keycode.Back);
			if (m_keyListener != null && m_keyListener.OnKey(this, Keycode.Back, e))
			{
				return;
			}
			if (KeyPress != null)
			{
				var args = new DialogKeyEventArgs(true, Keycode.Back, e);
				KeyPress(this, args);
				if (args.Handled)
				{
					return;
				}
			}
			if (Cancelable)
			{
				Cancel();
			}
		}

		public class DialogKeyEventArgs : EventArgs
		{
			public DialogKeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
			public bool Handled { get; set; }
			public Keycode KeyCode { get; }
			public KeyEvent Event { get; }
		}
	}

	/// <summary>An alert: title, message, items and buttons are views (ids alertTitle, message, text1 per item, button1/2/3) that dismiss it when clicked.</summary>
	public class AlertDialog : Dialog
	{
		readonly LinearLayout m_layout;
		readonly TextView m_title, m_message;
		readonly FrameLayout m_custom;
		readonly LinearLayout m_items, m_buttons;
		protected AlertDialog(Context context) : this(context, 0) { }
		protected AlertDialog(Context context, int theme) : base(context, theme)
		{
			m_layout = new LinearLayout(context) { Orientation = Orientation.Vertical, IdName = "parentPanel" };
			m_title = new TextView(context) { IdName = "alertTitle", Visibility = ViewStates.Gone, Id = Android.Resource.Id.Title };
			m_message = new TextView(context) { IdName = "message", Visibility = ViewStates.Gone, Id = Android.Resource.Id.Message };
			m_custom = new FrameLayout(context) { IdName = "custom", Id = Android.Resource.Id.Custom };
			m_items = new LinearLayout(context) { Orientation = Orientation.Vertical, IdName = "select_dialog_listview", Id = Android.Resource.Id.List };
			m_buttons = new LinearLayout(context) { Orientation = Orientation.Horizontal, IdName = "buttonPanel" };
			foreach (var v in new View[] { m_title, m_message, m_custom, m_items, m_buttons })
			{
				m_layout.AddView(v);
			}
			Window.SetContentView(m_layout);
		}

		public string Message { get { return m_message.Text; } }
		public override void SetTitle(string title) { base.SetTitle(title); m_title.Text = title; m_title.Visibility = title == null ? ViewStates.Gone : ViewStates.Visible; }
		public void SetMessage(string message) { m_message.Text = message; m_message.Visibility = message == null ? ViewStates.Gone : ViewStates.Visible; }
		public void SetView(View view) { m_custom.RemoveAllViews(); if (view != null) m_custom.AddView(view); }
		public override void SetContentView(View view) { SetView(view); }
		/// <summary>
		/// A button that was never set gives null here; once the dialog is created, Android returns
		/// that button, hidden.
		/// </summary>
		public Button GetButton(int whichButton) { return m_buttons.Descendants(false).OfType<Button>().FirstOrDefault(b => b.Id == ButtonId(whichButton)); }
		static int ButtonId(int which) { return which == (int)DialogButtonType.Positive ? Android.Resource.Id.Button1 : which == (int)DialogButtonType.Negative ? Android.Resource.Id.Button2 : Android.Resource.Id.Button3; }

		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
		{
			var existing = GetButton(whichButton);
			if (existing != null)
			{
				m_buttons.RemoveView(existing);
			}
			var b = new Button(Context) { Text = text, Id = ButtonId(whichButton), IdName = "button" + (whichButton == -1 ? 1 : whichButton == -2 ? 2 : 3) };
			b.Click += (s, e) =>
			{
				handler?.Invoke(this, new DialogClickEventArgs(whichButton));
				Dismiss();
			};
			m_buttons.AddView(b);
		}
		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) { SetButton(-1, text, handler); }

		internal void SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
		{
			m_items.RemoveAllViews();
			for (var i = 0; i < items.Length; i++)
			{
				var which = i;
				var t = new TextView(Context) { Text = items[i], IdName = "text1", Id = Android.Resource.Id.Text1, Clickable = true };
				t.Click += (s, e) =>
				{
					handler?.Invoke(this, new DialogClickEventArgs(which));
					Dismiss();
				};
				m_items.AddView(t);
			}
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context m_context;
			readonly int m_theme;
			readonly List<Action<AlertDialog>> m_steps = new List<Action<AlertDialog>>();
			public Builder(Context context) : this(context, 0) { }
			public Builder(Context context, int theme) { m_context = context; m_theme = theme; }
			public Context Context { get { return m_context; } }
			Builder Step(Action<AlertDialog> a) { m_steps.Add(a); return this; }
			static EventHandler<DialogClickEventArgs> Of(IDialogInterfaceOnClickListener l) { return l == null ? (EventHandler<DialogClickEventArgs>)null : (s, e) => l.OnClick((IDialogInterface)s, e.Which); }
			public Builder SetTitle(string title) { return Step(d => d.SetTitle(title)); }
			public Builder SetTitle(int titleId) { return SetTitle(m_context.GetString(titleId)); }
			public Builder SetMessage(string message) { return Step(d => d.SetMessage(message)); }
			public Builder SetMessage(int messageId) { return SetMessage(m_context.GetString(messageId)); }
			public Builder SetView(View view) { return Step(d => d.SetView(view)); }
			public Builder SetView(int layoutResId) { return Step(d => d.SetView(LayoutInflater.From(m_context).Inflate(layoutResId, null))); }
			public Builder SetCancelable(bool cancelable) { return Step(d => d.SetCancelable(cancelable)); }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return Step(d => d.SetButton(-1, text, handler)); }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { return Step(d => d.SetButton(-2, text, handler)); }
			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { return Step(d => d.SetButton(-3, text, handler)); }
			public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetPositiveButton(m_context.GetString(textId), handler); }
			public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetNegativeButton(m_context.GetString(textId), handler); }
			public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener l) { return SetPositiveButton(text, Of(l)); }
			public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener l) { return SetNegativeButton(text, Of(l)); }
			public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener l) { return SetNeutralButton(text, Of(l)); }
			public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { return Step(d => d.SetItems(items, handler)); }
			public Builder SetItems(string[] items, IDialogInterfaceOnClickListener l) { return SetItems(items, Of(l)); }
			public AlertDialog Create() { var d = new AlertDialog(m_context, m_theme); m_steps.ForEach(s => s(d)); return d; }
			public AlertDialog Show() { var d = Create(); d.Show(); return d; }
		}
	}

	public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context) : base(context) { }
		public bool Indeterminate { get; set; } = true;
		/// <summary>
		/// Progress and Max are only stored and no view shows them; Android's ProgressDialog draws
		/// them in its bar in the horizontal style.
		/// </summary>
		public int Progress { get; set; }
		public int Max { get; set; } = 100;
		public ProgressDialogStyle Style { get; private set; }
		public void SetProgressStyle(ProgressDialogStyle style) { Style = style; }
		public static ProgressDialog Show(Context context, string title, string message) { return Show(context, title, message, true, false); }
		public static ProgressDialog Show(Context context, string title, string message, bool indeterminate) { return Show(context, title, message, indeterminate, false); }
		public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable)
		{
			var d = new ProgressDialog(context) { Indeterminate = indeterminate };
			d.SetTitle(title);
			d.SetMessage(message);
			d.SetCancelable(cancelable);
			d.Show();
			return d;
		}
	}
}
