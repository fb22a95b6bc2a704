// Stand-in for Android.OS of Mono.Android: the main looper is a plain queue the launcher pumps; AsyncTask runs on the thread pool; storage lives under Application.DataRoot.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;

namespace Android.OS
{
	/// <summary>The UI loop: a queue of actions run on the thread that pumps it (the launcher's or a test's).</summary>
	public sealed class Looper : Java.Lang.Object
	{
		sealed class Item
		{
			public Action Action;
			public long Due;
			public long Seq;
			public object Token;
		}

		static Looper s_main = new Looper();
		readonly List<Item> m_queue = new List<Item>();
		long m_seq;
		readonly System.Diagnostics.Stopwatch m_clock = System.Diagnostics.Stopwatch.StartNew();

		public static Looper MainLooper { get { return s_main; } }

		/// <summary>Makes the calling thread the UI thread (the launcher calls this once before pumping).</summary>
		public static void PrepareMainLooper()
		{
			s_main.Thread = System.Threading.Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(Application.SynchronizationContext);
		}

		public System.Threading.Thread Thread { get; private set; }
		/// <summary>
		/// Reports true on any thread until one is recorded; an Android Looper answers true only on
		/// its own thread.
		/// </summary>
		public bool IsCurrentThread { get { return Thread == null || Thread == System.Threading.Thread.CurrentThread; } }
		public long UptimeMillis { get { return m_clock.ElapsedMilliseconds; } }
		public int PendingCount { get { lock (m_queue) return m_queue.Count; } }

		public void Post(Action action, long delayMillis = 0, object token = null)
		{
			lock (m_queue)
			{
				m_queue.Add(new Item { Action = action, Due = UptimeMillis + Math.Max(0, delayMillis), Seq = m_seq++, Token = token });
				Monitor.PulseAll(m_queue);
			}
		}

		public void Remove(Func<Action, object, bool> match)
		{
			lock (m_queue)
			{
				m_queue.RemoveAll(i => match(i.Action, i.Token));
			}
		}

		/// <summary>Runs every action that is due now (and those they post that are due); returns how many ran.</summary>
		public int RunPending()
		{
			if (Thread == null)
			{
				Thread = System.Threading.Thread.CurrentThread;
			}
			var ran = 0;
			while (true)
			{
				Item next;
				lock (m_queue)
				{
					var now = UptimeMillis;
					next = m_queue.Where(i => i.Due <= now).OrderBy(i => i.Due).ThenBy(i => i.Seq).FirstOrDefault();
					if (next == null)
					{
						return ran;
					}
					m_queue.Remove(next);
				}
				next.Action();
				ran++;
			}
		}

		/// <summary>Pumps the queue for the given time, running actions as they fall due (delayed ones included).</summary>
		public void RunFor(int milliseconds)
		{
			var end = UptimeMillis + milliseconds;
			while (true)
			{
				RunPending();
				lock (m_queue)
				{
					var now = UptimeMillis;
					if (now >= end)
					{
						return;
					}
					var nextDue = m_queue.Count == 0 ? end : Math.Min(end, m_queue.Min(i => i.Due));
					if (nextDue > now)
					{
						Monitor.Wait(m_queue, (int)Math.Min(int.MaxValue, nextDue - now));
					}
				}
			}
		}

		/// <summary>Pumps until nothing is due and no work arrives for idleMillis (or timeoutMillis passes).</summary>
		public void RunUntilIdle(int idleMillis = 50, int timeoutMillis = 10000)
		{
			var end = UptimeMillis + timeoutMillis;
			var idleSince = UptimeMillis;
			while (UptimeMillis < end)
			{
				if (RunPending() > 0)
				{
					idleSince = UptimeMillis;
				}
				else if (UptimeMillis - idleSince >= idleMillis)
				{
					return;
				}
				lock (m_queue)
				{
					Monitor.Wait(m_queue, 5);
				}
			}
		}
	}

	public sealed class UiSynchronizationContext : SynchronizationContext
	{
		public override void Post(SendOrPostCallback d, object state) { Looper.MainLooper.Post(() => d(state)); }
		public override void Send(SendOrPostCallback d, object state)
		{
			if (Looper.MainLooper.IsCurrentThread)
			{
				d(state);
				return;
			}
			using (var done = new ManualResetEventSlim())
			{
				Looper.MainLooper.Post(() => { try { d(state); } finally { done.Set(); } });
				done.Wait();
			}
		}
		public override SynchronizationContext CreateCopy() { return this; }
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper m_looper;
		public Handler() : this(Looper.MainLooper) { }
		public Handler(Looper looper) { m_looper = looper ?? Looper.MainLooper; }
		public Looper Looper { get { return m_looper; } }
		public bool Post(Action action) { m_looper.Post(action, 0, this); return true; }
		public bool Post(Java.Lang.IRunnable runnable) { m_looper.Post(runnable.Run, 0, runnable); return true; }
		public bool PostDelayed(Action action, long delayMillis) { m_looper.Post(action, delayMillis, this); return true; }
		public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis) { m_looper.Post(runnable.Run, delayMillis, runnable); return true; }
		public void RemoveCallbacks(Java.Lang.IRunnable runnable) { m_looper.Remove((a, t) => ReferenceEquals(t, runnable)); }
		public void RemoveCallbacks(Action action) { m_looper.Remove((a, t) => a == action); }
	}

	public enum AsyncTaskStatus
	{
		Pending,
		Running,
		Finished,
	}

	public abstract class AsyncTask : Java.Lang.Object
	{
		volatile bool m_cancelled;
		public AsyncTaskStatus Status { get; private set; }
		public bool IsCancelled { get { return m_cancelled; } }

		protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] native_parms);
		protected virtual void OnPreExecute() { }
		protected virtual void OnPostExecute(Java.Lang.Object result) { }
		protected virtual void OnCancelled() { }

		public AsyncTask Execute(params Java.Lang.Object[] @params)
		{
			if (Status != AsyncTaskStatus.Pending)
			{
				throw new Java.Lang.IllegalStateException("Cannot execute task: the task has already been executed.");
			}
			Status = AsyncTaskStatus.Running;
			OnPreExecute();
			// Tasks run side by side on the thread pool; Android's execute() runs them one at a
			// time on a serial executor since API 11.
			System.Threading.Tasks.Task.Run(() =>
			{
				// An exception here stays in the faulted Task and no callback runs; on Android it
				// ends the app.
				var result = DoInBackground(@params);
				Looper.MainLooper.Post(() =>
				{
					Status = AsyncTaskStatus.Finished;
					if (m_cancelled) OnCancelled(); else OnPostExecute(result);
				});
			});
			return this;
		}

		/// <summary>
		/// mayInterruptIfRunning is ignored and a repeat call returns true; Android interrupts when
		/// asked and returns false for a task already cancelled.
		/// </summary>
		public bool Cancel(bool mayInterruptIfRunning)
		{
			if (Status == AsyncTaskStatus.Finished)
			{
				return false;
			}
			m_cancelled = true;
			return true;
		}
	}

	public static class Environment
	{
		public static string DirectoryDownloads = "Download";
		public static string DirectoryPictures = "Pictures";
		public static Java.IO.File ExternalStorageDirectory { get { return new Java.IO.File(System.IO.Path.Combine(Application.DataRoot, "sdcard")); } }

		public static Java.IO.File GetExternalStoragePublicDirectory(string type)
		{
			return new Java.IO.File(ExternalStorageDirectory, type ?? string.Empty);
		}
	}

	public enum BuildVersionCodes
	{
		Base = 1, Froyo = 8, Gingerbread = 9, Honeycomb = 11, HoneycombMr1 = 12, HoneycombMr2 = 13, IceCreamSandwich = 14, IceCreamSandwichMr1 = 15,
		JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18, Kitkat = 19, KitkatWatch = 20, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26,
	}

	public static class Build
	{
		public static string Manufacturer = "StandIn";
		public static string Model = "net10.0";

		public static class VERSION
		{
			/// <summary>
			/// Fixed at API 22; a device reports its own level.
			/// </summary>
			public static BuildVersionCodes SdkInt = BuildVersionCodes.LollipopMr1;
			public static string Sdk { get { return ((int)SdkInt).ToString(); } }
		}
	}

	public interface IBinder : Android.Runtime.IJavaObject
	{
	}

	public static class SystemClock
	{
		/// <summary>
		/// Counts from when the main looper's stopwatch began, not from boot as on Android.
		/// </summary>
		public static long UptimeMillis() { return Looper.MainLooper.UptimeMillis; }
	}

	/// <summary>Keeps the values it is given under their keys.</summary>
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
		public Bundle() { }
		public int Size() { return m_values.Count; }
		public bool ContainsKey(string key) { return m_values.ContainsKey(key); }
		public void Remove(string key) { m_values.Remove(key); }
		public Java.Lang.Object Get(string key) { return m_values.TryGetValue(key, out var v) ? Box(v) : null; }

		T Read<T>(string key, T defaultValue)
		{
			if (!m_values.TryGetValue(key, out var v) || v == null)
			{
				return defaultValue;
			}
			if (v is T t)
			{
				return t;
			}
			try
			{
				// Values convert where possible, so after PutString("n", "5") GetInt("n") gives 5;
				// Android's Bundle gives the default for a value of another type.
				return (T)Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (System.Exception)
			{
				return defaultValue;
			}
		}

		static Java.Lang.Object Box(object v)
		{
			switch (v)
			{
				case Java.Lang.Object o: return o;
				case string s: return s;
				case int i: return i;
				case bool b: return b;
				case long l: return l;
				case float f: return f;
				case double d: return d;
				default: return v?.ToString();
			}
		}

		public void PutString(string key, string value) { m_values[key] = value; }
		public void PutInt(string key, int value) { m_values[key] = value; }
		public void PutLong(string key, long value) { m_values[key] = value; }
		public void PutFloat(string key, float value) { m_values[key] = value; }
		public void PutDouble(string key, double value) { m_values[key] = value; }
		public void PutBoolean(string key, bool value) { m_values[key] = value; }
		public void PutByteArray(string key, byte[] value) { m_values[key] = value; }
		public void PutStringArray(string key, string[] value) { m_values[key] = value; }
		public void PutBundle(string key, Bundle value) { m_values[key] = value; }

		/// <summary>
		/// Any value becomes text, so after PutInt("n", 5) this gives "5"; Android's Bundle returns
		/// null for a non-string value.
		/// </summary>
		public string GetString(string key) { var v = Read<object>(key, null); return v?.ToString(); }
		public string GetString(string key, string defaultValue) { return GetString(key) ?? defaultValue; }
		public int GetInt(string key, int defaultValue = 0) { return Read(key, defaultValue); }
		public float GetFloat(string key, float defaultValue = 0) { return Read(key, defaultValue); }
		public double GetDouble(string key, double defaultValue = 0) { return Read(key, defaultValue); }
		public bool GetBoolean(string key, bool defaultValue = false) { return Read(key, defaultValue); }
	}
}
