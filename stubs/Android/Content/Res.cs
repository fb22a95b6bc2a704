// Stand-in for Android.Content.Res (AssetManager, Resources, Configuration) and Android.Util.DisplayMetrics of Mono.Android: assets and resource values are read from the app's Assets/ and Resources/ folders; ids are mapped to names through the Resource classes of the loaded assemblies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;

namespace Android.Util
{
	public class DisplayMetrics : Java.Lang.Object
	{
		public static int DefaultWidthPixels = 1280;
		public static int DefaultHeightPixels = 800;
		public static float DefaultDensity = 1f;
		public int WidthPixels = DefaultWidthPixels;
		public int HeightPixels = DefaultHeightPixels;
		public float Density = DefaultDensity;
		public float ScaledDensity = DefaultDensity;
		public float Xdpi = 160 * DefaultDensity;
	}

	public enum ComplexUnitType
	{
		Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5,
	}

	public static class TypedValue
	{
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
		{
			switch (unit)
			{
				case ComplexUnitType.Dip: return value * metrics.Density;
				case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
				case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
				case ComplexUnitType.In: return value * metrics.Xdpi;
				case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
				default: return value;
			}
		}
	}
}

namespace Android.Content.Res
{

	public class Configuration : Java.Lang.Object
	{
	}

	public class AssetFileDescriptor : Java.Lang.Object, Java.IO.ICloseable
	{
		public AssetFileDescriptor(string path) { FilePath = path; Length = new FileInfo(path).Length; }
		/// <summary>The file on disk this descriptor stands for.</summary>
		public string FilePath { get; }
		public long StartOffset { get { return 0; } }
		public long Length { get; }
		public Java.IO.File FileDescriptor { get { return new Java.IO.File(FilePath); } }
		public void Close() { }
	}

	/// <summary>Reads the files under Assets/ of the resource roots (Application.ResourceRoots).</summary>
	public class AssetManager : Java.Lang.Object
	{
		public static string Find(string path)
		{
			path = (path ?? string.Empty).Replace('\\', '/').TrimStart('/');
			foreach (var root in Application.Roots)
			{
				var full = Path.Combine(root, "Assets", path);
				if (File.Exists(full) || Directory.Exists(full))
				{
					return full;
				}
				var found = FindIgnoringCase(Path.Combine(root, "Assets"), path);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		static string FindIgnoringCase(string dir, string path)
		{
			foreach (var part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Directory.Exists(dir))
				{
					return null;
				}
				dir = Directory.EnumerateFileSystemEntries(dir).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
				if (dir == null)
				{
					return null;
				}
			}
			return dir;
		}

		public Stream Open(string fileName)
		{
			var full = Find(fileName);
			if (full == null || !File.Exists(full))
			{
				throw new Java.IO.FileNotFoundException(fileName);
			}
			return File.OpenRead(full);
		}

		public AssetFileDescriptor OpenFd(string fileName)
		{
			var full = Find(fileName);
			if (full == null || !File.Exists(full))
			{
				throw new Java.IO.FileNotFoundException(fileName);
			}
			return new AssetFileDescriptor(full);
		}

		public string[] List(string path)
		{
			var names = new SortedSet<string>(StringComparer.Ordinal);
			path = (path ?? string.Empty).Replace('\\', '/').Trim('/');
			foreach (var root in Application.Roots)
			{
				var dir = path.Length == 0 ? Path.Combine(root, "Assets") : FindIgnoringCase(Path.Combine(root, "Assets"), path);
				if (dir != null && Directory.Exists(dir))
				{
					names.UnionWith(Directory.EnumerateFileSystemEntries(dir).Select(Path.GetFileName));
				}
			}
			return names.ToArray();
		}
	}

	/// <summary>
	/// The resource ids of every Resource class in the loaded assemblies (an app's or library's generated class with nested Id, Layout, Styleable ...),
	/// with the values in Resources/values/*.xml and the files in Resources/{kind}/ of the resource roots. Each library keeps its own ids, so
	/// an id is looked up in the class that owns it; where two classes give one id, the app's (the assembly that references the others) wins.
	/// </summary>
	public static class ResourceTable
	{
		public sealed class Entry
		{
			public Type Type;
			public Dictionary<string, Dictionary<string, int>> Ids = new Dictionary<string, Dictionary<string, int>>(StringComparer.OrdinalIgnoreCase);
			public Dictionary<string, FieldInfo> Styleables = new Dictionary<string, FieldInfo>();
		}

		static List<Entry> s_entries;
		static int s_assemblyCount;
		static Dictionary<string, string> s_values;
		static string s_packageName;
		static readonly object s_lock = new object();

		public static void Reset()
		{
			lock (s_lock)
			{
				s_entries = null;
				s_values = null;
				s_packageName = null;
			}
		}

		public static IReadOnlyList<Entry> Entries
		{
			get
			{
				lock (s_lock)
				{
					var assemblies = AppDomain.CurrentDomain.GetAssemblies();
					if (s_entries == null || assemblies.Length != s_assemblyCount)
					{
						s_assemblyCount = assemblies.Length;
						s_entries = Scan(assemblies);
					}
					return s_entries;
				}
			}
		}

		static List<Entry> Scan(Assembly[] assemblies)
		{
			var entries = new List<Entry>();
			foreach (var asm in assemblies)
			{
				if (asm.IsDynamic)
				{
					continue;
				}
				Type[] types;
				try
				{
					types = asm.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				foreach (var t in types.Where(t => t.Name == "Resource" && !t.IsNested && t.GetNestedTypes().Any(n => n.Name == "Id" || n.Name == "Layout" || n.Name == "Styleable" || n.Name == "Attribute")))
				{
					Unify(t);
					var entry = new Entry { Type = t };
					foreach (var nested in t.GetNestedTypes())
					{
						var ids = new Dictionary<string, int>();
						foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
						{
							if (f.FieldType == typeof(int))
							{
								ids[f.Name] = (int)f.GetValue(null);
							}
							else if (f.FieldType == typeof(int[]))
							{
								entry.Styleables[f.Name] = f;
							}
						}
						entry.Ids[nested.Name] = ids;
					}
					entries.Add(entry);
				}
			}
			var set = new HashSet<Assembly>(entries.Select(e => e.Type.Assembly));
			var platform = typeof(ResourceTable).Assembly;
			return entries.OrderBy(e => e.Type.Assembly == platform ? 1 : 0)
				.ThenByDescending(e => e.Type.Assembly.GetReferencedAssemblies().Count(r => set.Any(a => a.GetName().Name == r.Name)))
				.ToList();
		}

		static readonly Dictionary<string, Dictionary<string, int>> s_idOfName = new Dictionary<string, Dictionary<string, int>>();
		static readonly Dictionary<string, Dictionary<int, string>> s_nameOfId = new Dictionary<string, Dictionary<int, string>>();
		static readonly HashSet<Type> s_unified = new HashSet<Type>();
		static int s_fresh = 0x7d000000;

		/// <summary>
		/// Makes a Resource class agree with those unified before it: a name another class has takes that id, an id another name holds
		/// gets a fresh one (styleable arrays follow their attributes). Libraries built apart number their resources alike; this keeps
		/// each id to one name, as the app's build does when it merges them.
		/// </summary>
		public static void Unify(Type resource)
		{
			lock (s_lock)
			{
				if (!s_unified.Add(resource))
				{
					return;
				}
				var attributeMap = new Dictionary<int, int>();
				foreach (var nested in resource.GetNestedTypes().Where(n => n.Name != "Styleable"))
				{
					if (!s_idOfName.TryGetValue(nested.Name, out var ids))
					{
						s_idOfName[nested.Name] = ids = new Dictionary<string, int>();
						s_nameOfId[nested.Name] = new Dictionary<int, string>();
					}
					var names = s_nameOfId[nested.Name];
					foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int) && !f.IsLiteral && !f.IsInitOnly))
					{
						var old = (int)f.GetValue(null);
						if (!ids.TryGetValue(f.Name, out var id))
						{
							id = old;
							while (names.ContainsKey(id))
							{
								id = s_fresh++;
							}
							ids[f.Name] = id;
							names[id] = f.Name;
						}
						if (id != old)
						{
							f.SetValue(null, id);
							if (nested.Name == "Attribute")
							{
								attributeMap[old] = id;
							}
						}
					}
				}
				var styleable = resource.GetNestedType("Styleable");
				foreach (var f in styleable?.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int[])) ?? Enumerable.Empty<FieldInfo>())
				{
					var array = (int[])f.GetValue(null);
					for (var i = 0; i < (array?.Length ?? 0); i++)
					{
						if (attributeMap.TryGetValue(array[i], out var id))
						{
							array[i] = id;
						}
					}
				}
			}
		}

		/// <summary>The Resource class nested kind for an XML type name (dimen, bool, attr, anim ...).</summary>
		public static string KindOf(string xmlType)
		{
			switch (xmlType)
			{
				case "dimen": return "Dimension";
				case "bool": return "Boolean";
				case "attr": return "Attribute";
				case "anim": return "Animation";
				case "integer": return "Integer";
				default: return char.ToUpperInvariant(xmlType[0]) + xmlType.Substring(1);
			}
		}

		public static IEnumerable<Entry> Prefer(Type owner)
		{
			var all = Entries;
			return owner == null ? all : all.Where(e => e.Type == owner).Concat(all.Where(e => e.Type != owner));
		}

		/// <summary>The id of a named resource, from the owner's Resource class first; 0 when none has it.</summary>
		public static int IdOf(string kind, string name, Type owner = null)
		{
			foreach (var e in Prefer(owner))
			{
				if (e.Ids.TryGetValue(kind, out var ids) && (ids.TryGetValue(name, out var id) || ids.TryGetValue(name.Replace('.', '_'), out id)))
				{
					return id;
				}
				if (kind == "Animation" && e.Ids.TryGetValue("Anim", out ids) && ids.TryGetValue(name, out id))
				{
					return id;
				}
			}
			return 0;
		}

		/// <summary>Every (Resource class, name) that gives this id for the kind, the app's first.</summary>
		public static IEnumerable<(Entry Entry, string Name)> NamesOf(string kind, int id)
		{
			foreach (var e in Entries)
			{
				if (e.Ids.TryGetValue(kind, out var ids))
				{
					foreach (var kv in ids.Where(kv => kv.Value == id))
					{
						yield return (e, kv.Key);
					}
				}
			}
		}

		/// <summary>The kind and name of an id of any kind (the first Resource class that has it).</summary>
		public static (string Kind, string Name) Find(int id, params string[] kinds)
		{
			foreach (var e in Entries)
			{
				foreach (var kind in e.Ids.Where(k => kinds.Length == 0 || kinds.Contains(k.Key, StringComparer.OrdinalIgnoreCase)))
				{
					foreach (var kv in kind.Value.Where(kv => kv.Value == id))
					{
						return (kind.Key, kv.Key);
					}
				}
			}
			return (null, null);
		}

		/// <summary>The file for a named resource of a folder kind (layout, drawable, raw ...), under Resources/{folder}*/ of the roots.</summary>
		public static string FindFile(string folder, string name)
		{
			foreach (var root in Application.Roots)
			{
				var res = Path.Combine(root, "Resources");
				if (!Directory.Exists(res))
				{
					continue;
				}
				foreach (var dir in Directory.EnumerateDirectories(res).Where(d => Path.GetFileName(d).Equals(folder, StringComparison.OrdinalIgnoreCase) || Path.GetFileName(d).StartsWith(folder + "-", StringComparison.OrdinalIgnoreCase)).OrderBy(d => d.Length))
				{
					var file = Directory.EnumerateFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
					if (file != null)
					{
						return file;
					}
				}
			}
			return null;
		}

		/// <summary>The file of a resource id of a folder kind: the first name for that id whose file exists.</summary>
		public static string FindFile(string folder, int id, out string name, out Type owner)
		{
			foreach (var (entry, n) in NamesOf(KindOf(folder), id))
			{
				var file = FindFile(folder, n);
				if (file != null)
				{
					name = n;
					owner = entry.Type;
					return file;
				}
			}
			name = null;
			owner = null;
			return null;
		}

		/// <summary>Values from Resources/values*/*.xml: keys "kind/name" (kind as in XML: string, color, dimen, bool, integer, style).</summary>
		public static IReadOnlyDictionary<string, string> Values
		{
			get
			{
				lock (s_lock)
				{
					if (s_values != null)
					{
						return s_values;
					}
					var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					foreach (var root in Application.Roots.Reverse())
					{
						var dir = Path.Combine(root, "Resources", "values");
						if (!Directory.Exists(dir))
						{
							continue;
						}
						foreach (var file in Directory.EnumerateFiles(dir, "*.xml"))
						{
							foreach (var el in XDocument.Load(file).Root.Elements())
							{
								var name = (string)el.Attribute("name");
								if (name == null)
								{
									continue;
								}
								foreach (var attr in el.DescendantsAndSelf().Where(a => a.Name.LocalName == "attr"))
								{
									foreach (var en in attr.Elements().Where(x => x.Name.LocalName == "enum" || x.Name.LocalName == "flag"))
									{
										values["enum/" + (string)attr.Attribute("name") + "/" + (string)en.Attribute("name")] = (string)en.Attribute("value");
									}
								}
								var kind = el.Name.LocalName == "item" ? (string)el.Attribute("type") ?? "item" : el.Name.LocalName;
								values[kind + "/" + name] = el.HasElements ? string.Concat(el.Nodes()) : el.Value;
							}
						}
					}
					return s_values = values;
				}
			}
		}

		/// <summary>The value behind a resource id of the given XML kind, following @kind/name references.</summary>
		public static string ValueOf(string xmlKind, int id)
		{
			foreach (var (entry, name) in NamesOf(KindOf(xmlKind), id))
			{
				if (Values.TryGetValue(xmlKind + "/" + name, out var v))
				{
					return Resolve(v);
				}
			}
			return null;
		}

		/// <summary>Follows "@kind/name" references to the value they name; other text is returned as it is.</summary>
		public static string Resolve(string value)
		{
			for (var i = 0; i < 10 && value != null && value.StartsWith("@") && value.Contains("/"); i++)
			{
				var r = value.Substring(1).Split('/');
				var kind = r[0].Contains(":") ? r[0].Substring(r[0].IndexOf(':') + 1) : r[0];
				if (!Values.TryGetValue(kind + "/" + r[1], out var next))
				{
					break;
				}
				value = next;
			}
			return value;
		}

		public static string PackageName
		{
			get
			{
				if (s_packageName == null)
				{
					s_packageName = (string)Manifest?.Root.Attribute("package") ?? Assembly.GetEntryAssembly()?.GetName().Name ?? "app";
				}
				return s_packageName;
			}
		}

		/// <summary>The app's Properties/AndroidManifest.xml (or AndroidManifest.xml) from the first root that has one.</summary>
		public static XDocument Manifest
		{
			get
			{
				foreach (var root in Application.Roots)
				{
					foreach (var path in new[] { Path.Combine(root, "Properties", "AndroidManifest.xml"), Path.Combine(root, "AndroidManifest.xml") })
					{
						if (File.Exists(path))
						{
							return XDocument.Load(path);
						}
					}
				}
				return null;
			}
		}

		public static float ParseDimension(string value, Android.Util.DisplayMetrics metrics)
		{
			if (string.IsNullOrEmpty(value))
			{
				return 0;
			}
			value = value.Trim();
			var units = new[] { ("dip", Android.Util.ComplexUnitType.Dip), ("dp", Android.Util.ComplexUnitType.Dip), ("sp", Android.Util.ComplexUnitType.Sp), ("px", Android.Util.ComplexUnitType.Px), ("pt", Android.Util.ComplexUnitType.Pt), ("in", Android.Util.ComplexUnitType.In), ("mm", Android.Util.ComplexUnitType.Mm) };
			foreach (var (suffix, unit) in units)
			{
				if (value.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
				{
					return Android.Util.TypedValue.ApplyDimension(unit, float.Parse(value.Substring(0, value.Length - suffix.Length), CultureInfo.InvariantCulture), metrics);
				}
			}
			return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
		}
	}

	public partial class Resources : Java.Lang.Object
	{
		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException(string message) : base(message) { }
		}

		static Resources s_system;

		public Resources(AssetManager assets, Android.Util.DisplayMetrics metrics, Configuration config)
		{
			Assets = assets;
			DisplayMetrics = metrics ?? new Android.Util.DisplayMetrics();
			Configuration = config ?? new Configuration();
		}

		public static Resources System { get { return s_system ?? (s_system = new Resources(new AssetManager(), null, null)); } }
		public AssetManager Assets { get; }
		public Android.Util.DisplayMetrics DisplayMetrics { get; }
		public Configuration Configuration { get; }

		string Value(string xmlKind, int id)
		{
			var v = ResourceTable.ValueOf(xmlKind, id);
			if (v == null)
			{
				throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			}
			return v;
		}

		public string GetString(int id) { return Value("string", id); }
		public string GetString(int id, params Java.Lang.Object[] formatArgs) { return string.Format(GetString(id), formatArgs); }
		public bool GetBoolean(int id) { return bool.Parse(Value("bool", id).Trim()); }
		public int GetInteger(int id) { return int.Parse(Value("integer", id).Trim(), CultureInfo.InvariantCulture); }
		public float GetDimension(int id) { return ResourceTable.ParseDimension(Value("dimen", id), DisplayMetrics); }
		public int GetDimensionPixelSize(int id) { return (int)Math.Round(GetDimension(id)); }
		public int GetDimensionPixelOffset(int id) { return (int)GetDimension(id); }

		public string GetResourceEntryName(int id)
		{
			var (kind, name) = ResourceTable.Find(id);
			if (name == null)
			{
				throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			}
			return name;
		}

		/// <summary>The id of a named resource ("name" or "type/name" or "pkg:type/name"), or 0.</summary>
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			if (string.IsNullOrEmpty(name))
			{
				return 0;
			}
			if (name.Contains(":"))
			{
				name = name.Substring(name.IndexOf(':') + 1);
			}
			if (name.Contains("/"))
			{
				defType = name.Substring(0, name.IndexOf('/'));
				name = name.Substring(name.IndexOf('/') + 1);
			}
			return defType == null ? 0 : ResourceTable.IdOf(ResourceTable.KindOf(defType), name);
		}
	}
}

namespace Java.Util
{
	public sealed class Locale : Java.Lang.Object
	{
		public string Language { get; }
		public string Country { get; }
		public override string ToString() { return Country.Length > 0 ? Language + "_" + Country : Language; }
	}
}
