// Stand-in for Android.App.Application of Mono.Android: the process's application, with the folders the stand-in reads (the app's Assets/ and Resources/) and writes (files, cache, sdcard).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
	public partial class Application : ContextWrapper
	{
		static Context s_context;
		static readonly SynchronizationContext s_syncContext = new Android.OS.UiSynchronizationContext();
		static string s_dataRoot;

		/// <summary>Folders holding an app's or library's Assets/, Resources/ and Properties/AndroidManifest.xml; the first is the app's.</summary>
		public static readonly List<string> ResourceRoots = new List<string>();

		/// <summary>The app's own folder (the first resource root); setting it puts it first.</summary>
		public static string ResourceRoot
		{
			get { return ResourceRoots.FirstOrDefault() ?? AppContext.BaseDirectory; }
			set
			{
				ResourceRoots.Remove(value);
				ResourceRoots.Insert(0, value);
				Android.Content.Res.ResourceTable.Reset();
			}
		}

		/// <summary>Where the app's private files, cache and external storage live.</summary>
		public static string DataRoot
		{
			get { return s_dataRoot ?? (s_dataRoot = Path.Combine(Path.GetTempPath(), "android-standin")); }
			set { s_dataRoot = value; }
		}

		public static IEnumerable<string> Roots { get { return ResourceRoots.Count > 0 ? ResourceRoots : new[] { AppContext.BaseDirectory }; } }

		public static new Context Context
		{
			get
			{
				if (s_context == null)
				{
					s_context = new Application();
				}
				return s_context;
			}
		}

		public static SynchronizationContext SynchronizationContext { get { return s_syncContext; } }

		public Application()
		{
			s_context = this;
		}

		public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			s_context = this;
		}

		public virtual void OnCreate()
		{
		}
	}
}
