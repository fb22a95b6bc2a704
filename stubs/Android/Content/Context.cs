// Stand-in for Android.Content.Context and ContextWrapper of Mono.Android: the services, folders, assets and resources a context hands out.
using System;
using System.IO;
using Android.App;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
	public partial class Context : Java.Lang.Object
	{
		public const string LayoutInflaterService = "layout_inflater";
		public const string WindowService = "window";
		public const string InputMethodService = "input_method";
		public const string CameraService = "camera";
		public const string ConnectivityService = "connectivity";
		public const string AudioService = "audio";

		static AssetManager s_assets;
		static Resources s_resources;

		public Context() { }
		public Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual AssetManager Assets { get { return s_assets ?? (s_assets = new AssetManager()); } }
		public virtual Resources Resources { get { return s_resources ?? (s_resources = new Resources(Assets, new Android.Util.DisplayMetrics(), new Configuration())); } }
		public virtual string PackageName { get { return ResourceTable.PackageName; } }
		public virtual Java.IO.File FilesDir { get { return Dir("files"); } }
		public virtual Java.IO.File CacheDir { get { return Dir("cache"); } }

		/// <summary>
		/// Both folders sit under Application.DataRoot rather than the app's data folder on a
		/// device, and Mkdirs runs on every call, so the folder exists whenever it is returned.
		/// </summary>
		static Java.IO.File Dir(string name)
		{
			var dir = new Java.IO.File(Path.Combine(Application.DataRoot, name));
			dir.Mkdirs();
			return dir;
		}

		public string GetString(int resId) { return Resources.GetString(resId); }
		public string GetString(int resId, params Java.Lang.Object[] formatArgs) { return Resources.GetString(resId, formatArgs); }
	}

	public partial class ContextWrapper : Context
	{
		public ContextWrapper() { }
		public ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		Context m_base;
		public virtual Context BaseContext { get { return m_base ?? (this is Application ? this : Application.Context); } private set { m_base = value; } }
	}
}
