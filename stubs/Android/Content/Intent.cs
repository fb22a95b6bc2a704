// Stand-in for Android.Content (Intent, ClipData, dialogs' interfaces, ComponentName, ContentResolver, ObtainStyledAttributes/TypedArray) and Android.Content.PM of Mono.Android: intents carry their extras; activities named by type are started by the stand-in's activity manager; package data comes from the app's manifest.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
	[Flags]
	public enum ActivityFlags { NewTask = 268435456, ClearTop = 67108864, ClearTask = 32768, SingleTop = 536870912, NoHistory = 1073741824, NoAnimation = 65536, ReorderToFront = 131072, ExcludeFromRecents = 8388608, GrantReadUriPermission = 1 }

	public partial class Context
	{
		/// <summary>
		/// Only these six names give a service in this stub; any other name gives null, including
		/// ones such as clipboard for which Android returns a manager.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case LayoutInflaterService: return Android.Views.LayoutInflater.From(this);
				case WindowService: return Android.Views.WindowManager.Instance;
				case InputMethodService: return Android.Views.InputMethods.InputMethodManager.Instance;
				case ConnectivityService: return Android.Net.ConnectivityManager.Instance;
				case CameraService: return Android.Hardware.Camera2.CameraManager.Instance;
				case AudioService: return Android.Media.AudioManager.Instance;
				default: return null;
			}
		}

		public virtual PackageManager PackageManager { get { return PackageManager.Instance; } }
		public virtual ContentResolver ContentResolver { get { return ContentResolver.Instance; } }
		Resources.Theme m_theme;
		public virtual Resources.Theme Theme { get { return m_theme ?? (m_theme = new Resources.Theme(Resources)); } }
		public virtual void StartActivity(Intent intent) { ActivityStack.Start(this, intent, -1); }

		public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) { return Theme.ObtainStyledAttributes(set, attrs, 0, 0); }
	}

	public interface ISharedPreferences : IJavaObject
	{
		string GetString(string key, string defValue);
		bool GetBoolean(string key, bool defValue);
		int GetInt(string key, int defValue);
		bool Contains(string key);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor : IJavaObject
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor Remove(string key);
		bool Commit();
		void Apply();
	}

	/// <summary>Preferences kept in memory for the process.</summary>
	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
	{
		static readonly Dictionary<string, SharedPreferences> s_all = new Dictionary<string, SharedPreferences>();
		readonly Bundle m_values = new Bundle();
		public static SharedPreferences Get(string name) { lock (s_all) { if (!s_all.TryGetValue(name, out var p)) s_all[name] = p = new SharedPreferences(); return p; } }
		public string GetString(string key, string defValue) { return m_values.GetString(key, defValue); }
		public bool GetBoolean(string key, bool defValue) { return m_values.GetBoolean(key, defValue); }
		public int GetInt(string key, int defValue) { return m_values.GetInt(key, defValue); }
		public bool Contains(string key) { return m_values.ContainsKey(key); }
		/// <summary>
		/// Edit hands back the preferences object itself, so each Put or Remove shows at once,
		/// before Commit or Apply; in Android an editor's changes show only after Commit or Apply.
		/// </summary>
		public ISharedPreferencesEditor Edit() { return this; }
		public ISharedPreferencesEditor PutString(string key, string value) { m_values.PutString(key, value); return this; }
		public ISharedPreferencesEditor PutBoolean(string key, bool value) { m_values.PutBoolean(key, value); return this; }
		public ISharedPreferencesEditor PutInt(string key, int value) { m_values.PutInt(key, value); return this; }
		public ISharedPreferencesEditor Remove(string key) { m_values.Remove(key); return this; }
		/// <summary>
		/// Commit writes nothing and always gives true, and Apply does nothing, so values last only
		/// for the process, while Android saves them to a file.
		/// </summary>
		public bool Commit() { return true; }
		public void Apply() { }
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionDial = "android.intent.action.DIAL";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		/// <summary>
		/// The context is ignored and the activity's type is kept instead of a ComponentName;
		/// Android takes the package name from the context.
		/// </summary>
		public Intent(Context packageContext, Type type) { Component = type; }

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; set; }
		/// <summary>The activity class this intent starts (stand-in for a ComponentName).</summary>
		public Type Component { get; set; }
		public ActivityFlags Flags { get; set; }
		/// <summary>
		/// Extras gives the intent's own bundle, so changes to it change the intent; Android's
		/// getExtras returns a copy.
		/// </summary>
		public Bundle Extras { get; private set; }
		public readonly List<string> Categories = new List<string>();
		public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
		public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent AddCategory(string category) { Categories.Add(category); return this; }
		Bundle E { get { return Extras ?? (Extras = new Bundle()); } }
		public Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
		public Intent PutExtra(string name, int value) { E.PutInt(name, value); return this; }
		public Intent PutExtra(string name, long value) { E.PutLong(name, value); return this; }
		public Intent PutExtra(string name, bool value) { E.PutBoolean(name, value); return this; }
		public Intent PutExtra(string name, float value) { E.PutFloat(name, value); return this; }
		public Intent PutExtra(string name, double value) { E.PutDouble(name, value); return this; }
		public Intent PutExtra(string name, string[] value) { E.PutStringArray(name, value); return this; }
		public Intent PutExtra(string name, byte[] value) { E.PutByteArray(name, value); return this; }
		public Intent PutExtra(string name, Bundle value) { E.PutBundle(name, value); return this; }
		public string GetStringExtra(string name) { return Extras?.GetString(name); }
		public int GetIntExtra(string name, int defaultValue) { return Extras == null ? defaultValue : Extras.GetInt(name, defaultValue); }
		public override string ToString() { return "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "") + (Component != null ? "cmp=" + Component.FullName + " " : "") + "}"; }
	}

	/// <summary>
	/// ComponentName has no constructor here and PackageName is never set, so it is always null;
	/// Android's ComponentName holds a package and a class name.
	/// </summary>
	public class ComponentName : Java.Lang.Object
	{
		public string PackageName { get; }
	}

	public class ClipDescription : Java.Lang.Object
	{
		public ClipDescription(string label, string[] mimeTypes) { Label = label; MimeTypes = mimeTypes; }
		public const string MimetypeTextPlain = "text/plain";
		public string Label { get; }
		public string[] MimeTypes { get; }
	}

	public class ClipData : Java.Lang.Object
	{
		readonly List<Item> m_items = new List<Item>();
		public ClipData(string label, string[] mimeTypes, Item item) { Description = new ClipDescription(label, mimeTypes); m_items.Add(item); }
		public static ClipData NewPlainText(string label, string text) { return new ClipData(label, new[] { ClipDescription.MimetypeTextPlain }, new Item(text)); }
		public ClipDescription Description { get; }
		public Item GetItemAt(int index) { return m_items[index]; }
		public class Item : Java.Lang.Object
		{
			public Item(string text) { Text = text; }
			public string Text { get; }
		}
	}

	public class ContentResolver : Java.Lang.Object
	{
		public static readonly ContentResolver Instance = new ContentResolver();
	}

	public interface IDialogInterface : IJavaObject
	{
		void Cancel();
		void Dismiss();
	}

	public interface IDialogInterfaceOnClickListener : IJavaObject { void OnClick(IDialogInterface dialog, int which); }
	public interface IDialogInterfaceOnDismissListener : IJavaObject { void OnDismiss(IDialogInterface dialog); }
	public interface IDialogInterfaceOnCancelListener : IJavaObject { void OnCancel(IDialogInterface dialog); }
	public interface IDialogInterfaceOnKeyListener : IJavaObject { bool OnKey(IDialogInterface dialog, Android.Views.Keycode keyCode, Android.Views.KeyEvent e); }

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }
}

namespace Android.Content.Res
{
	public partial class Resources
	{
		/// <summary>A theme: styled attributes come from the XML attribute set, then the theme's applied styles (Resources/values styles).</summary>
		public class Theme : Java.Lang.Object
		{
			public Theme(Resources resources) { Resources = resources; }
			public Resources Resources { get; }
			/// <summary>
			/// defStyleAttr and defStyleRes are ignored and no theme style is read: values come
			/// only from the XML attribute set, where Android falls back to the default style and
			/// then the theme.
			/// </summary>
			public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) { return new TypedArray(Resources, attrs, set, null); }
		}

		/// <summary>The platform's own colours (android.R.color), which no app file holds.</summary>
		static readonly Dictionary<int, string> s_platformColors = new Dictionary<int, string>
		{
			{ Android.Resource.Color.Transparent, "#00000000" }, { Android.Resource.Color.HoloBlueDark, "#ff0099cc" }, { Android.Resource.Color.DarkerGray, "#ffaaaaaa" },
		};

		public Color GetColor(int id) { return Color.Parse(s_platformColors.TryGetValue(id, out var platform) ? platform : Value("color", id)); }
		public Drawable GetDrawable(int id) { return Drawable.FromResource(this, id); }
		public global::System.IO.Stream OpenRawResource(int id)
		{
			var file = ResourceTable.FindFile("raw", id, out var name, out var owner);
			if (file == null)
			{
				throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			}
			return global::System.IO.File.OpenRead(file);
		}
	}

	public class ColorStateList : Java.Lang.Object
	{
		public ColorStateList(Color color) { DefaultColor = color; }
		public ColorStateList(int[][] states, int[] colors) { States = states; Colors = colors; DefaultColor = new Color(colors.Length > 0 ? colors[colors.Length - 1] : 0); }
		public static ColorStateList ValueOf(Color color) { return new ColorStateList(color); }
		public int[][] States { get; }
		public int[] Colors { get; }
		public Color DefaultColor { get; }
	}

	/// <summary>
	/// The values of a styleable's attributes on one element: the styleable array is found (by reference) among the Resource classes' Styleable
	/// fields, each index named by its "{Styleable}_{attr}" field; an array made elsewhere is matched through the Attribute ids.
	/// </summary>
	public class TypedArray : Java.Lang.Object
	{
		readonly string[] m_values;
		readonly Resources m_resources;
		readonly XmlAttributeSet m_set;
		readonly string[] m_names;

		public TypedArray(Resources resources, int[] attrs, IAttributeSet set, string[] values)
		{
			m_resources = resources;
			m_set = set as XmlAttributeSet;
			m_values = values ?? new string[attrs?.Length ?? 0];
			if (set != null && attrs != null)
			{
				var names = m_names = AttributeNames(attrs);
				for (var i = 0; i < attrs.Length; i++)
				{
					if (names[i] != null)
					{
						m_values[i] = names[i].StartsWith("android_") ? set.GetAttributeValue(XmlAttributeSet.AndroidNs, names[i].Substring(8)) : set.GetAttributeValue(null, names[i]);
					}
				}
			}
		}

		static string[] AttributeNames(int[] attrs)
		{
			var names = new string[attrs.Length];
			foreach (var e in ResourceTable.Entries)
			{
				foreach (var kv in e.Styleables)
				{
					if (ReferenceEquals(kv.Value.GetValue(null), attrs))
					{
						var prefix = kv.Key + "_";
						foreach (var idx in e.Ids["Styleable"].Where(i => i.Key.StartsWith(prefix)))
						{
							if (idx.Value >= 0 && idx.Value < names.Length && !e.Styleables.ContainsKey(idx.Key))
							{
								names[idx.Value] = idx.Key.Substring(prefix.Length);
							}
						}
						return names;
					}
				}
			}
			for (var i = 0; i < attrs.Length; i++)
			{
				names[i] = ResourceTable.NamesOf("Attribute", attrs[i]).Select(n => n.Entry.Type == typeof(Android.Resource) ? "android_" + n.Name : n.Name).FirstOrDefault();
			}
			return names;
		}

		public int Length() { return m_values.Length; }
		public int IndexCount { get { return m_values.Count(v => v != null); } }
		public bool HasValue(int index) { return index >= 0 && index < m_values.Length && m_values[index] != null; }
		string Raw(int index) { return HasValue(index) ? m_values[index] : null; }
		string Val(int index) { return ResourceTable.Resolve(Raw(index)); }
		public string GetString(int index) { return XmlAttributeSet.Text(Raw(index)); }
		public string GetText(int index) { return GetString(index); }
		public bool GetBoolean(int index, bool defValue) { var v = Val(index); return v == null ? defValue : bool.Parse(v); }
		public int GetInt(int index, int defValue) { var v = Val(index); return v == null ? defValue : ParseInt(index, v); }
		public int GetInteger(int index, int defValue) { return GetInt(index, defValue); }
		public float GetFloat(int index, float defValue) { var v = Val(index); return v == null ? defValue : float.Parse(v.TrimEnd('%'), CultureInfo.InvariantCulture); }
		public Color GetColor(int index, Color defValue) { var v = Val(index); return v == null ? defValue : Color.Parse(v); }
		public Color GetColor(int index, int defValue) { return GetColor(index, new Color(defValue)); }
		public float GetDimension(int index, float defValue) { var v = Val(index); return v == null ? defValue : ResourceTable.ParseDimension(v, m_resources.DisplayMetrics); }
		public int GetDimensionPixelSize(int index, int defValue) { return (int)Math.Round(GetDimension(index, defValue)); }
		public int GetResourceId(int index, int defValue) { var v = Raw(index); return v == null ? defValue : m_set != null ? m_set.ResolveReference(v, defValue) : defValue; }
		public Drawable GetDrawable(int index) { var v = Raw(index); return v == null ? null : Drawable.FromAttribute(Android.App.Application.Context, v, m_set); }
		/// <summary>
		/// Recycle does nothing here, so the array stays readable and may be recycled twice;
		/// Android returns it to a pool and throws on a second recycle.
		/// </summary>
		public void Recycle() { }

		/// <summary>A number, or a value of the attribute's enum/flags in the resources' attrs.xml (flags joined by '|').</summary>
		int ParseInt(int index, string v)
		{
			if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
			{
				return n;
			}
			if (v.StartsWith("0x") || v.StartsWith("#"))
			{
				return (int)Convert.ToUInt32(v.TrimStart('#').Replace("0x", ""), 16);
			}
			var result = 0;
			foreach (var part in v.Split('|').Select(p => p.Trim()))
			{
				if (!ResourceTable.Values.TryGetValue("enum/" + m_names?[index] + "/" + part, out var ev))
				{
					throw new FormatException("Unknown attribute value '" + part + "'");
				}
				result |= XmlAttributeSet.ParseInt(ev);
			}
			return result;
		}
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum PackageInfoFlags { Activities = 1, MetaData = 128, Signatures = 64, MatchDefaults = 65536 }
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, SensorLandscape = 6, SensorPortrait = 7, ReverseLandscape = 8, ReversePortrait = 9, FullSensor = 10, UserLandscape = 11, UserPortrait = 12, FullUser = 13, Locked = 14 }
	[Flags]
	public enum ApplicationInfoFlags { Debuggable = 2, System = 1 }

	public class PackageItemInfo : Java.Lang.Object
	{
		public string Name;
		public string PackageName;
		public int LabelRes;
		public Java.Lang.ICharSequence NonLocalizedLabel;
		public Bundle MetaData;
	}

	public class ApplicationInfo : PackageItemInfo
	{
		public ApplicationInfoFlags Flags;
		public string DataDir;
	}

	public class ActivityInfo : PackageItemInfo
	{
		public ScreenOrientation ScreenOrientation = ScreenOrientation.Unspecified;
	}

	public class ResolveInfo : Java.Lang.Object
	{
		public ActivityInfo ActivityInfo;
	}

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName;
		public string VersionName;
		public int VersionCode;
		public ApplicationInfo ApplicationInfo;
	}

	public class NameNotFoundException : Java.Lang.Exception
	{
		public NameNotFoundException(string message) : base(message) { }
	}

	/// <summary>Answers about this one app from its manifest (Properties/AndroidManifest.xml): package, version, label, meta-data, activities.</summary>
	public class PackageManager : Java.Lang.Object
	{
		public static readonly PackageManager Instance = new PackageManager();
		const string A = XmlAttributeSet.AndroidNs;

		static string Attr(XElement e, string name) { return (string)e?.Attribute(XName.Get(name, A)); }

		void Check(string packageName)
		{
			// Only the app's own package is known here; any other name throws, even one Android
			// would find among installed packages.
			if (packageName != ResourceTable.PackageName)
			{
				throw new NameNotFoundException(packageName);
			}
		}

		public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
		{
			Check(packageName);
			var app = ResourceTable.Manifest?.Root.Element("application");
			// The flags are ignored: MetaData is always a bundle filled from the manifest, while
			// Android leaves it null unless the meta-data flag is passed.
			var info = new ApplicationInfo { PackageName = packageName, Name = Attr(app, "name"), DataDir = Application.DataRoot, MetaData = new Bundle() };
			var label = Attr(app, "label");
			if (label != null)
			{
				info.NonLocalizedLabel = new Java.Lang.String(ResourceTable.Resolve(label));
			}
			if (Attr(app, "debuggable") == "true")
			{
				info.Flags |= ApplicationInfoFlags.Debuggable;
			}
			foreach (var md in app?.Elements("meta-data") ?? Enumerable.Empty<XElement>())
			{
				var v = ResourceTable.Resolve(Attr(md, "value") ?? Attr(md, "resource"));
				if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) info.MetaData.PutInt(Attr(md, "name"), i);
				else if (bool.TryParse(v, out var b)) info.MetaData.PutBoolean(Attr(md, "name"), b);
				else info.MetaData.PutString(Attr(md, "name"), v);
			}
			return info;
		}

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			Check(packageName);
			var root = ResourceTable.Manifest?.Root;
			int.TryParse(Attr(root, "versionCode"), out var code);
			// A missing versionName gives "1.0" here where Android gives null; a missing or
			// non-numeric versionCode gives 0.
			return new PackageInfo { PackageName = packageName, VersionName = Attr(root, "versionName") ?? "1.0", VersionCode = code, ApplicationInfo = GetApplicationInfo(packageName, flags) };
		}

		public Intent GetLaunchIntentForPackage(string packageName)
		{
			var main = ActivityStack.MainActivityType;
			return packageName == ResourceTable.PackageName && main != null ? new Intent(Application.Context, main).AddCategory(Intent.CategoryLauncher) : null;
		}

		/// <summary>The app's activities an intent names (by class); other intents have no handler here.</summary>
		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
		{
			var list = new List<ResolveInfo>();
			if (intent.Component != null)
			{
				list.Add(new ResolveInfo { ActivityInfo = new ActivityInfo { Name = intent.Component.FullName, PackageName = ResourceTable.PackageName } });
			}
			return list;
		}
	}
}
