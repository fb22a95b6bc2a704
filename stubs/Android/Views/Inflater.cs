// Stand-in for Android.Views.LayoutInflater and Android.Util.IAttributeSet of Mono.Android: reads the layout XML under Resources/layout of the resource roots, makes each view by class name with (Context, IAttributeSet), the factory having the first say.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;

namespace Android.Util
{
	public interface IAttributeSet : IJavaObject
	{
		int AttributeCount { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		string GetAttributeValue(string namespaceUri, string name);
		bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);
		int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);
		float GetAttributeFloatValue(string namespaceUri, string attribute, float defaultValue);
		int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
		string IdAttribute { get; }
		int StyleAttribute { get; }
		string PositionDescription { get; }
	}

	/// <summary>The attributes of one element of a layout file; ids resolve through the Resource class that owns the layout first.</summary>
	public sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		public const string AndroidNs = "http://schemas.android.com/apk/res/android";
		readonly List<XAttribute> m_attrs;

		public XmlAttributeSet(XElement element, Type owner, string file)
		{
			Element = element;
			Owner = owner;
			File = file;
			m_attrs = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
		}

		public XElement Element { get; }
		public Type Owner { get; }
		public string File { get; }
		public int AttributeCount { get { return m_attrs.Count; } }
		public string GetAttributeName(int index) { return m_attrs[index].Name.LocalName; }
		public string GetAttributeValue(int index) { return m_attrs[index].Value; }

		/// <summary>The attribute of that name; android's namespace must match, any other namespace (res-auto, the app's) matches by name.</summary>
		public string GetAttributeValue(string namespaceUri, string name)
		{
			var a = m_attrs.FirstOrDefault(x => x.Name.LocalName == name && (namespaceUri == AndroidNs) == (x.Name.NamespaceName == AndroidNs));
			return a?.Value;
		}

		public bool GetAttributeBooleanValue(string ns, string attribute, bool defaultValue) { var v = ResourceTable.Resolve(GetAttributeValue(ns, attribute)); return v == null ? defaultValue : bool.Parse(v); }
		public int GetAttributeIntValue(string ns, string attribute, int defaultValue) { var v = ResourceTable.Resolve(GetAttributeValue(ns, attribute)); return v == null ? defaultValue : ParseInt(v); }
		public float GetAttributeFloatValue(string ns, string attribute, float defaultValue) { var v = ResourceTable.Resolve(GetAttributeValue(ns, attribute)); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public int GetAttributeResourceValue(string ns, string attribute, int defaultValue) { var v = GetAttributeValue(ns, attribute); return v == null ? defaultValue : ResolveReference(v, defaultValue); }
		public string IdAttribute { get { return GetAttributeValue(AndroidNs, "id"); } }
		public int StyleAttribute { get { var v = GetAttributeValue(null, "style"); return v == null ? 0 : ResolveReference(v, 0); } }
		/// <summary>
		/// Android describes the position as a binary XML line number, while this stub gives the
		/// file path and the element's tag.
		/// </summary>
		public string PositionDescription { get { return File + ": <" + Element.Name.LocalName + ">"; } }

		public static int ParseInt(string v)
		{
			v = v.Trim();
			if (v.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			{
				return int.Parse(v.Substring(2), NumberStyles.HexNumber);
			}
			return int.Parse(v, CultureInfo.InvariantCulture);
		}

		/// <summary>"@+id/name" or "@android:drawable/name" → "name".</summary>
		public static string RefName(string value) { return value != null && value.StartsWith("@") && value.Contains("/") ? value.Substring(value.IndexOf('/') + 1) : value; }

		/// <summary>Literal text of an attribute: a "@string/x" reference gives the string's value.</summary>
		public static string Text(string value) { return value != null && value.StartsWith("\\@") ? value.Substring(1) : ResourceTable.Resolve(value); }

		/// <summary>The id a "@+id/name" gives, from the layout's own Resource class first (a name no class has gets a stable number of its own).</summary>
		public int ResolveId(string value)
		{
			var id = ResolveReference(value, 0);
			return id != 0 ? id : (RefName(value).GetHashCode() & 0x00ffffff) | 0x7e000000;
		}

		/// <summary>The id behind "@kind/name", "@+id/name" or "@android:kind/name"; a plain number as it is.</summary>
		public int ResolveReference(string value, int defaultValue)
		{
			if (value == null || !value.StartsWith("@") && !value.StartsWith("?"))
			{
				return int.TryParse(value, out var n) ? n : defaultValue;
			}
			var body = value.Substring(1).TrimStart('+');
			var slash = body.IndexOf('/');
			if (slash < 0)
			{
				return defaultValue;
			}
			var kind = body.Substring(0, slash);
			var name = body.Substring(slash + 1);
			var android = kind.StartsWith("android:");
			if (android)
			{
				kind = kind.Substring(8);
			}
			var id = android ? ResourceTable.IdOf(ResourceTable.KindOf(kind), name, typeof(Android.Resource)) : ResourceTable.IdOf(ResourceTable.KindOf(kind), name, Owner);
			return id != 0 ? id : defaultValue;
		}
	}
}

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		/// <summary>
		/// Tags are matched case-insensitively here, and any loaded View subclass answers to its
		/// short name. Android matches case-sensitively and resolves short names only for platform
		/// views, so other views need their full class names.
		/// </summary>
		static readonly Dictionary<string, Type> s_viewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		static int s_assemblyCount;

		protected LayoutInflater(Context context) { Context = context; }
		/// <summary>
		/// A null context falls back to the application context in this stub, whereas Android's
		/// From fails on null.
		/// </summary>
		public static LayoutInflater From(Context context) { return new LayoutInflater(context ?? Android.App.Application.Context); }
		public Context Context { get; }
		public IFactory Factory { get; set; }
		public IFactory2 Factory2 { get; set; }
		public virtual LayoutInflater CloneInContext(Context newContext) { return new LayoutInflater(newContext) { Factory = Factory, Factory2 = Factory2 }; }

		public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var file = ResourceTable.FindFile("layout", resource, out var name, out var owner);
			if (file == null)
			{
				throw new Resources.NotFoundException("Resource ID #0x" + resource.ToString("x") + ": no layout file for " + string.Join(", ", ResourceTable.NamesOf("Layout", resource).Select(n => n.Entry.Type.FullName + "." + n.Name)));
			}
			return Inflate(XDocument.Load(file).Root, owner, file, root, attachToRoot);
		}

		View Inflate(XElement element, Type owner, string file, ViewGroup root, bool attachToRoot)
		{
			if (element.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot)
				{
					throw new Android.Views.InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				}
				InflateChildren(element, owner, file, root);
				return root;
			}
			var attrs = new XmlAttributeSet(element, owner, file);
			var view = CreateView(element.Name.LocalName, attrs);
			ViewGroup.LayoutParams lp = null;
			if (root != null)
			{
				lp = root.GenerateLayoutParams(attrs);
				if (!attachToRoot)
				{
					view.LayoutParameters = lp;
				}
			}
			if (view is ViewGroup g)
			{
				InflateChildren(element, owner, file, g);
			}
			view.FinishInflate();
			if (root != null && attachToRoot)
			{
				root.AddView(view, lp);
				return root;
			}
			return view;
		}

		void InflateChildren(XElement element, Type owner, string file, ViewGroup parent)
		{
			foreach (var child in element.Elements())
			{
				switch (child.Name.LocalName)
				{
					case "requestFocus":
						parent.RequestFocus();
						break;
					case "include":
						var attrs = new XmlAttributeSet(child, owner, file);
						var layout = attrs.ResolveReference(attrs.GetAttributeValue(null, "layout"), 0);
						// Android applies the include tag's layout_* sizes and visibility to the
						// included view, and it accepts a layout whose root is merge. This stub
						// keeps the included layout's own parameters, and a merge root throws
						// because attachToRoot is false.
						var included = Inflate(layout, parent, false);
						if (attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "id") != null)
						{
							included.Id = attrs.ResolveId(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "id"));
							included.IdName = XmlAttributeSet.RefName(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "id"));
						}
						parent.AddView(included);
						break;
					// Other special tags, such as tag, go to CreateView here and fail as unknown
					// classes, unlike Android, which handles them itself.
					default:
						Inflate(child, owner, file, parent, true);
						break;
				}
			}
		}

		/// <summary>The factory first; else the view class of that name (full or short) made with (Context, IAttributeSet).</summary>
		View CreateView(string name, IAttributeSet attrs)
		{
			if (name == "view")
			{
				name = attrs.GetAttributeValue(null, "class") ?? name;
			}
			// Factory2 gets a null parent here, whereas Android passes the view group that the
			// element is inflated into.
			var view = Factory2?.OnCreateView(null, name, Context, attrs) ?? Factory?.OnCreateView(name, Context, attrs);
			if (view != null)
			{
				return view;
			}
			var type = FindViewType(name);
			if (type == null)
			{
				throw new InflateException(((XmlAttributeSet)attrs).PositionDescription + ": Error inflating class " + name);
			}
			return OnCreateView(type, attrs);
		}

		protected virtual View OnCreateView(Type type, IAttributeSet attrs)
		{
			try
			{
				return (View)Activator.CreateInstance(type, Context, attrs);
			}
			catch (TargetInvocationException e)
			{
				// The constructor's own exception is rethrown unchanged, whereas Android wraps it
				// in an InflateException.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>A view type by its layout tag: platform names (TextView, android.support.v4.view.ViewPager ...) or any loaded View class by full or short name.</summary>
		public static Type FindViewType(string name)
		{
			lock (s_viewTypes)
			{
				var assemblies = AppDomain.CurrentDomain.GetAssemblies();
				if (assemblies.Length != s_assemblyCount)
				{
					s_assemblyCount = assemblies.Length;
					s_viewTypes.Clear();
					var platform = typeof(View).Assembly;
					foreach (var asm in assemblies.OrderBy(a => a == platform ? 1 : 0))
					{
						Type[] types;
						try
						{
							types = asm.GetTypes();
						}
						catch (ReflectionTypeLoadException e)
						{
							types = e.Types.Where(t => t != null).ToArray();
						}
						foreach (var t in types.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition))
						{
							s_viewTypes[t.FullName.Replace('+', '.')] = t;
							if (!s_viewTypes.ContainsKey(t.Name) || asm == platform)
							{
								s_viewTypes[t.Name] = t;
							}
						}
					}
				}
				if (s_viewTypes.TryGetValue(name, out var found))
				{
					return found;
				}
				var shortName = name.Substring(name.LastIndexOf('.') + 1);
				return s_viewTypes.TryGetValue(shortName, out found) ? found : null;
			}
		}

		public interface IFactory : IJavaObject
		{
			View OnCreateView(string name, Context context, IAttributeSet attrs);
		}

		public interface IFactory2 : IFactory
		{
			View OnCreateView(View parent, string name, Context context, IAttributeSet attrs);
		}
	}

	public class InflateException : Java.Lang.RuntimeException
	{
		public InflateException(string message) : base(message) { }
	}
}
