// Stand-in for the device: starts the back-end stand-ins (stubs/Servers), creates the app's [Application] and runs its OnCreate,
// starts the [Activity(MainLauncher = true)] class, pumps the UI loop, and shows, taps, drags, types and goes back as a user would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using KidsWishlist.Servers;

namespace KidsWishlist.Launcher
{
	public class Device
	{
		private const string c_appFolder = "008_MirelorKidsWishlist";
		private const string c_appAssembly = "Mirelor.KidsWishlist.Droid";
		private static readonly string[] s_libraryFolders = { "002_ConsortiumClientDroid", "004_ConsortiumControlsDroid" };

		private readonly TextWriter m_output;
		private BackEndServers m_servers;
		private int m_externalShown;

		public Device(TextWriter output)
		{
			m_output = output;
		}

		/// <summary>
		/// The windows shown, bottom first: the activity in front, the popups over it, the dialogs over them.
		/// </summary>
		public IEnumerable<KeyValuePair<string, View>> Windows
		{
			get
			{
				var activity = ActivityStack.Current;
				if (activity != null)
				{
					yield return new KeyValuePair<string, View>("screen " + activity.GetType().Name, activity.Window.DecorView);
				}
				foreach (var popup in WindowManager.Instance.Views.ToList())
				{
					yield return new KeyValuePair<string, View>("popup", popup);
				}
				foreach (var dialog in Dialog.Showing.ToList())
				{
					yield return new KeyValuePair<string, View>("dialog " + dialog.GetType().Name + (dialog.Title != null ? " \"" + dialog.Title + "\"" : string.Empty), dialog.Window.DecorView);
				}
			}
		}

		/// <summary>
		/// Starts the servers, the application and its main activity, and lets the UI loop settle.
		/// </summary>
		public void Start(bool startServers = true)
		{
			Looper.PrepareMainLooper();

			// as on the device, the app's personal folder (System.Environment.SpecialFolder.Personal, $HOME/Documents) lies in the device's storage
			Directory.CreateDirectory(Path.Combine(Application.DataRoot, "Documents"));
			System.Environment.SetEnvironmentVariable("HOME", Application.DataRoot);

			// and its shared storage holds the public folders the system makes (the album's pictures)
			Directory.CreateDirectory(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath);

			var root = FindRoot(AppContext.BaseDirectory);
			foreach (var folder in s_libraryFolders)
			{
				Application.ResourceRoots.Add(Path.Combine(root, folder));
			}
			Application.ResourceRoot = Path.Combine(root, c_appFolder);

			if (startServers)
			{
				StartServers(Path.Combine(root, c_appFolder, "Properties", "AndroidManifest.xml"));
			}

			var app = Assembly.Load(c_appAssembly);
			var assemblies = new[] { app }.Concat(app.GetReferencedAssemblies().Select(Assembly.Load)).ToList();

			var applicationType = assemblies.SelectMany(a => a.GetTypes()).First(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
			var application = (Application)Activator.CreateInstance(applicationType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);

			// as on a device, the main activity's launch is queued before the application's OnCreate runs,
			// so that what OnCreate posts to the UI loop runs after the activity is created
			var intent = new Intent(application, ActivityStack.MainActivityType);
			intent.AddFlags(ActivityFlags.NewTask);
			application.StartActivity(intent);

			application.OnCreate();

			// the main activity is the splash: the start is over when the app has moved on from it
			var mainType = ActivityStack.MainActivityType;
			var deadline = DateTime.UtcNow.AddSeconds(10);
			while (DateTime.UtcNow < deadline && (ActivityStack.Current == null || ActivityStack.Current.GetType() == mainType))
			{
				Looper.MainLooper.RunFor(50);
			}

			Settle();
		}

		/// <summary>
		/// Runs what the UI loop has due.
		/// </summary>
		public void Pump()
		{
			try
			{
				Looper.MainLooper.RunPending();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("error: " + ex);
			}
		}

		/// <summary>
		/// Carries out one command line; false when the command is quit.
		/// </summary>
		public bool Execute(string line)
		{
			var parts = (line ?? string.Empty).Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				return true;
			}

			try
			{
				switch (parts[0].ToLowerInvariant())
				{
					case "show":
						Show();
						break;

					case "tap":
						Tap(parts.Length > 1 ? parts[1] : null, parts.Length > 2 ? int.Parse(parts[2]) : 0);
						break;

					case "drag":
						var by = parts[2].Split(' ');
						Drag(parts[1], int.Parse(by[0]), int.Parse(by[1]));
						break;

					case "type":
						Type(parts.Length > 1 ? parts[1] : null, parts.Length > 2 ? parts[2] : string.Empty);
						break;

					case "back":
						ActivityStack.Back();
						break;

					case "wait":
						Looper.MainLooper.RunFor(parts.Length > 1 ? int.Parse(parts[1]) : 0);
						break;

					case "quit":
						return false;

					default:
						m_output.WriteLine("unknown command: " + parts[0] + " (show, tap ID [N], drag ID DX DY, type ID TEXT, back, wait MS, quit)");
						break;
				}
			}
			catch (Exception ex)
			{
				m_output.WriteLine("error: " + ex.Message);
				Console.Error.WriteLine(ex);
			}

			Settle();
			return true;
		}

		public void Stop()
		{
			m_output.Flush();

			if (m_servers != null)
			{
				m_servers.Dispose();
				m_servers = null;
			}
		}

		/// <summary>
		/// Prints what is shown: each window's views with their class, id name, text, visibility and state, then the sounds playing and the intents sent to outside apps since the last show.
		/// </summary>
		public void Show()
		{
			var any = false;
			foreach (var window in Windows)
			{
				any = true;
				m_output.WriteLine(window.Key);
				Print(window.Value, 1);
			}

			if (!any)
			{
				m_output.WriteLine("(no screen)");
			}

			// what the speaker plays now (a looping player is music)
			foreach (var player in Android.Media.MediaPlayer.Playing.ToList())
			{
				m_output.WriteLine("playing " + Path.GetFileName(player.DataSource) + (player.Looping ? " (looping)" : string.Empty));
			}

			// what went to an outside app (browser, mail ...) since the last show
			for (; m_externalShown < ActivityStack.ExternalIntents.Count; m_externalShown++)
			{
				var intent = ActivityStack.ExternalIntents[m_externalShown];
				m_output.WriteLine("outside app: " + intent.Action + " " + intent.Data);
			}
		}

		private void Print(View view, int depth)
		{
			var line = new StringBuilder(new string(' ', depth * 2));
			line.Append(view.GetType().Name);

			var name = IdName(view);
			if (name != null)
			{
				line.Append(" #").Append(name);
			}

			var image = ImageName(view);
			if (image != null)
			{
				line.Append(" [").Append(image).Append(']');
			}

			var text = view as TextView;
			if (text != null && !string.IsNullOrEmpty(text.Text))
			{
				line.Append(" \"").Append(text.Text.Replace("\n", "\\n")).Append('"');
			}

			var compound = view as CompoundButton;
			if (compound != null)
			{
				line.Append(compound.Checked ? " on" : " off");
			}

			var progress = view as ProgressBar;
			if (progress != null)
			{
				line.Append(" progress=").Append(progress.Progress);
			}

			if (view.Visibility != ViewStates.Visible)
			{
				line.Append(' ').Append(view.Visibility.ToString().ToLowerInvariant());
			}

			if (!view.Enabled)
			{
				line.Append(" disabled");
			}

			m_output.WriteLine(line.ToString());

			var group = view as ViewGroup;
			if (group != null && view.Visibility != ViewStates.Gone)
			{
				for (var i = 0; i < group.ChildCount; i++)
				{
					Print(group.GetChildAt(i), depth + 1);
				}
			}
		}

		/// <summary>
		/// Taps the index-th shown view with that id name (or showing the image of that name), the top window's first: a down and an up at its centre, as a finger would.
		/// </summary>
		private void Tap(string id, int index)
		{
			var target = Find(id, index);
			if (target.DeliverTap())
			{
				return;
			}

			// as on a device, a touch that the view under the finger does not take goes to its parents, nearest first
			for (var parent = target.Parent as View; parent != null; parent = parent.Parent as View)
			{
				float x = parent.Width / 2f, y = parent.Height / 2f;
				if (parent.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0)))
				{
					parent.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, y, 0));
					return;
				}
			}

			m_output.WriteLine("nothing takes the tap on " + id);
		}

		/// <summary>
		/// Drags the first shown view with that id name (or image) by DX, DY pixels, as a finger would: a down at its centre, a move and an up.
		/// As on a device, a parent that intercepts the down (nearest the window first) takes the whole gesture; else the view does.
		/// </summary>
		private void Drag(string id, int dx, int dy)
		{
			var target = Find(id, 0);
			var at = new int[2];
			target.GetLocationOnScreen(at);
			float x = at[0] + target.Width / 2f, y = at[1] + target.Height / 2f;

			var parents = new List<ViewGroup>();
			for (var parent = target.Parent as ViewGroup; parent != null; parent = parent.Parent as ViewGroup)
			{
				parents.Insert(0, parent);
			}
			var interceptor = parents.FirstOrDefault(p => p.OnInterceptTouchEvent(At(p, MotionEventActions.Down, x, y)));
			var taker = (View)interceptor;
			if (interceptor != null)
			{
				interceptor.OnTouchEvent(At(interceptor, MotionEventActions.Down, x, y));
			}
			for (var view = target; taker == null && view != null; view = view.Parent as View)
			{
				taker = view.DispatchTouchEvent(At(view, MotionEventActions.Down, x, y)) ? view : null;
			}
			if (taker == null)
			{
				m_output.WriteLine("nothing takes the drag on " + id);
				return;
			}

			foreach (var action in new[] { MotionEventActions.Move, MotionEventActions.Up })
			{
				var e = At(taker, action, x + dx, y + dy);
				if (taker == interceptor)
				{
					taker.OnTouchEvent(e);
				}
				else
				{
					taker.DispatchTouchEvent(e);
				}
			}
		}

		/// <summary>
		/// A touch at a point of the screen, in the view's own coordinates (its raw coordinates stay the screen's).
		/// </summary>
		private static MotionEvent At(View view, MotionEventActions action, float x, float y)
		{
			var at = new int[2];
			view.GetLocationOnScreen(at);
			var e = MotionEvent.Obtain(0, 0, action, x, y, 0);
			e.OffsetLocation(-at[0], -at[1]);
			return e;
		}

		/// <summary>
		/// Types the text into a text field; on a seek bar, drags it to that progress.
		/// </summary>
		private void Type(string id, string text)
		{
			var seekBar = Find(id, 0) as SeekBar;
			if (seekBar != null)
			{
				seekBar.SetProgressFromUser(int.Parse(text));
				return;
			}

			var view = Find(id, 0) as TextView;
			if (view == null)
			{
				throw new InvalidOperationException(id + " is no text field");
			}

			view.RequestFocus();
			view.Text = text;
		}

		private View Find(string id, int index)
		{
			var found = new List<View>();
			foreach (var window in Windows.Reverse())
			{
				Collect(window.Value, id, found);
			}

			if (found.Count <= index)
			{
				throw new InvalidOperationException("no shown view #" + id + (index > 0 ? " " + index : string.Empty));
			}

			return found[index];
		}

		private void Collect(View view, string id, List<View> found)
		{
			if (view.Visibility != ViewStates.Visible)
			{
				return;
			}

			if (IdName(view) == id || ImageName(view) == id)
			{
				found.Add(view);
			}

			var group = view as ViewGroup;
			if (group != null)
			{
				for (var i = 0; i < group.ChildCount; i++)
				{
					Collect(group.GetChildAt(i), id, found);
				}
			}
		}

		/// <summary>
		/// The name of the drawable an image view shows (what a user sees on a button with no id).
		/// </summary>
		private static string ImageName(View view)
		{
			var image = view as ImageView;
			return image == null || image.Drawable == null ? null : image.Drawable.Source;
		}

		private static string IdName(View view)
		{
			if (view.IdName != null || view.Id <= 0)
			{
				return view.IdName;
			}

			try
			{
				return view.Resources.GetResourceEntryName(view.Id);
			}
			catch (Exception)
			{
				return "0x" + view.Id.ToString("x");
			}
		}

		private void Settle()
		{
			try
			{
				Looper.MainLooper.RunUntilIdle(50, 3000);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("error: " + ex);
			}
		}

		/// <summary>
		/// Starts the back-end stand-ins in this process at the app's base address (the manifest's ApiBaseUrl).
		/// </summary>
		private void StartServers(string manifestPath)
		{
			var android = XNamespace.Get("http://schemas.android.com/apk/res/android");
			var setting = XDocument.Load(manifestPath).Descendants("meta-data").First(e => (string)e.Attribute(android + "name") == "ApiBaseUrl");

			var url = (string)setting.Attribute(android + "value");
			try
			{
				m_servers = BackEndServers.Start(url);
			}
			catch (System.Net.HttpListenerException ex)
			{
				// another launcher's stand-ins already serve this address: the app uses them
				Console.Error.WriteLine("servers not started at " + url + " (" + ex.Message + "); using the ones there");
			}
		}

		/// <summary>
		/// The checkout's root: the nearest folder above this program that holds the app's folder.
		/// </summary>
		private static string FindRoot(string start)
		{
			for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				if (Directory.Exists(Path.Combine(dir.FullName, c_appFolder)))
				{
					return dir.FullName;
				}
			}

			throw new DirectoryNotFoundException(c_appFolder + " not found above " + start);
		}
	}
}
