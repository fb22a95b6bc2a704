// Stand-in for the device: starts the back-end stand-ins (stubs/Servers), creates the app's [Application] and runs its OnCreate,
// starts the [Activity(MainLauncher = true)] class, pumps the UI loop, and shows, taps, types and goes back as a user would.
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

using Consortium.Client.Droid;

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

		public Device(TextWriter output)
		{
			m_output = output;
		}

		/// <summary>
		/// The activity in front (the one started or resumed last).
		/// </summary>
		public Activity CurrentActivity
		{
			get { return ConsortiumApp.CurrentActivity; }
		}

		/// <summary>
		/// Starts the servers, the application and its main activity, and lets the UI loop settle.
		/// </summary>
		public void Start(bool startServers = true)
		{
			Looper.PrepareMainLooper();

			// as on the device, the app's personal folder (System.Environment.SpecialFolder.Personal) is its files folder
			var files = Path.Combine(Application.DataRoot, "files");
			Directory.CreateDirectory(files);
			Environment.SetEnvironmentVariable("HOME", files);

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
			application.OnCreate();

			var mainType = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			var intent = new Intent(application, mainType);
			intent.AddFlags(ActivityFlags.NewTask);
			application.StartActivity(intent);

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

					case "type":
						Type(parts.Length > 1 ? parts[1] : null, parts.Length > 2 ? parts[2] : string.Empty);
						break;

					case "back":
						CurrentActivity.OnBackPressed();
						break;

					case "wait":
						Looper.MainLooper.RunFor(parts.Length > 1 ? int.Parse(parts[1]) : 0);
						break;

					case "quit":
						return false;

					default:
						m_output.WriteLine("unknown command: " + parts[0] + " (show, tap ID [N], type ID TEXT, back, wait MS, quit)");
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
		/// Prints the screen in front: each view's class, id name, text, visibility and state.
		/// </summary>
		public void Show()
		{
			var activity = CurrentActivity;
			if (activity == null)
			{
				m_output.WriteLine("(no screen)");
				return;
			}

			m_output.WriteLine("screen " + activity.GetType().Name);
			Print(activity.Window.DecorView, 1);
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
		/// Taps the index-th shown view with that id name: the click goes to it or to the first of its parents that takes clicks,
		/// and a tap inside a list's cell selects the cell.
		/// </summary>
		private void Tap(string id, int index)
		{
			var target = Find(id, index);
			View child = null;

			for (var view = target; view != null; child = view, view = view.Parent as View)
			{
				if (!view.Enabled)
				{
					m_output.WriteLine("not enabled: " + (IdName(view) ?? view.GetType().Name));
					return;
				}

				var list = view as AdapterView;
				if (list != null && child != null)
				{
					list.PerformItemClick(child, list.FirstVisiblePosition + list.IndexOfChild(child), 0);
					return;
				}

				// a switch toggles on its own click; other views take the tap when a click listener ran
				if (view is CompoundButton)
				{
					view.PerformClick();
					return;
				}

				if (view.PerformClick())
				{
					return;
				}
			}

			m_output.WriteLine("nothing takes the tap on " + id);
		}

		private void Type(string id, string text)
		{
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
			var activity = CurrentActivity;
			var found = new List<View>();
			if (activity != null)
			{
				Collect(activity.Window.DecorView, id, found);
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

			if (IdName(view) == id)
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

		private static string IdName(View view)
		{
			if (view.Id <= 0)
			{
				return null;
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

			m_servers = BackEndServers.Start((string)setting.Attribute(android + "value"));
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
