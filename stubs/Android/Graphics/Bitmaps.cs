// Stand-in for Android.Graphics Bitmap, BitmapFactory and Canvas, and Android.Graphics.Drawables of Mono.Android: bitmaps keep their size and an ARGB pixel array; PNG/JPEG/GIF files are read for their size; Compress writes a real PNG of the pixels; the canvas records what it is asked to draw and fills the circles it draws into its bitmap.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;

namespace Android.Graphics
{
	public class Bitmap : Java.Lang.Object
	{
		int[] m_pixels;
		Bitmap(int width, int height, Config config) { Width = width; Height = height; GetConfig = config; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		public Config GetConfig { get; }
		public bool IsRecycled { get; private set; }
		/// <summary>Where the bitmap was read from, if it was (stand-in only).</summary>
		public string Source { get; internal set; }
		int[] Pixels { get { return m_pixels ?? (m_pixels = new int[Width * Height]); } }

		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			if (width <= 0 || height <= 0)
			{
				throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
			}
			return new Bitmap(width, height, config);
		}
		public static Bitmap CreateBitmap(Bitmap src, int x, int y, int width, int height)
		{
			var b = CreateBitmap(width, height, src.GetConfig);
			for (var j = 0; j < height; j++) for (var i = 0; i < width; i++) b.Pixels[j * width + i] = src.GetPixel(x + i, y + j);
			b.Source = src.Source;
			return b;
		}
		/// <summary>
		/// Only the mapped size is used in this stub, and the new bitmap stays blank. Android
		/// copies the source region's pixels through the matrix, and the filter argument has no
		/// effect here.
		/// </summary>
		public static Bitmap CreateBitmap(Bitmap src, int x, int y, int width, int height, Matrix m, bool filter)
		{
			var r = new RectF(0, 0, width, height);
			m?.MapRect(r);
			var b = CreateBitmap(Math.Max(1, (int)Math.Round(r.Width())), Math.Max(1, (int)Math.Round(r.Height())), src.GetConfig);
			b.Source = src.Source;
			return b;
		}
		/// <summary>Scaled by nearest neighbour.</summary>
		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
		{
			var b = CreateBitmap(dstWidth, dstHeight, src.GetConfig);
			if (src.m_pixels != null)
			{
				for (var j = 0; j < dstHeight; j++) for (var i = 0; i < dstWidth; i++) b.Pixels[j * dstWidth + i] = src.GetPixel(i * src.Width / dstWidth, j * src.Height / dstHeight);
			}
			b.Source = src.Source;
			return b;
		}
		/// <summary>
		/// Coordinates are not checked here. Android throws IllegalArgumentException for an x or y
		/// outside the bitmap, but here an x past the width reads the next row. A bitmap whose
		/// pixels were never written, or were recycled, gives 0 for any point.
		/// </summary>
		public int GetPixel(int x, int y) { return m_pixels == null ? 0 : m_pixels[y * Width + x]; }
		public void EraseColor(int color) { Array.Fill(Pixels, color); }
		internal void FillCircle(float cx, float cy, float radius, int color)
		{
			for (var y = Math.Max(0, (int)(cy - radius)); y <= Math.Min(Height - 1, (int)(cy + radius)); y++)
			{
				for (var x = Math.Max(0, (int)(cx - radius)); x <= Math.Min(Width - 1, (int)(cx + radius)); x++)
				{
					if ((x - cx) * (x - cx) + (y - cy) * (y - cy) <= radius * radius)
					{
						Pixels[y * Width + x] = color;
					}
				}
			}
		}
		public void EraseColor(Color color) { EraseColor(color.ToArgb()); }
		/// <summary>
		/// Android throws IllegalStateException when pixels are read from a recycled bitmap. Here
		/// later reads give 0, and EraseColor allocates a fresh array.
		/// </summary>
		public void Recycle() { IsRecycled = true; m_pixels = null; }

		/// <summary>Writes the pixels as a PNG (any format asked for: no JPEG encoder here).</summary>
		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			void Chunk(BinaryWriter w, string type, byte[] data)
			{
				var t = System.Text.Encoding.ASCII.GetBytes(type);
				w.Write(BE(data.Length));
				w.Write(t);
				w.Write(data);
				w.Write(BE((int)Crc(t.Concat(data))));
			}
			var raw = new MemoryStream();
			for (var y = 0; y < Height; y++)
			{
				raw.WriteByte(0);
				for (var x = 0; x < Width; x++)
				{
					var c = GetPixel(x, y);
					raw.WriteByte((byte)(c >> 16)); raw.WriteByte((byte)(c >> 8)); raw.WriteByte((byte)c); raw.WriteByte((byte)(c >> 24));
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true))
			{
				raw.Position = 0;
				raw.CopyTo(zs);
			}
			var w2 = new BinaryWriter(stream);
			w2.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(w2, "IHDR", BE(Width).Concat(BE(Height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			Chunk(w2, "IDAT", z.ToArray());
			Chunk(w2, "IEND", new byte[0]);
			w2.Flush();
			return true;
		}
		static byte[] BE(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static uint Crc(IEnumerable<byte> data)
		{
			var c = 0xffffffffu;
			foreach (var b in data)
			{
				c ^= b;
				for (var k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320u ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xffffffffu;
		}

		public enum Config { Alpha8 = 1, Rgb565 = 3, Argb4444 = 4, Argb8888 = 5 }
		public enum CompressFormat { Jpeg = 0, Png = 1, Webp = 2 }
	}

	/// <summary>Reads an image's size from its PNG, GIF or JPEG header; data it can't read gives null, as Android does.</summary>
	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds;
			public int InSampleSize = 1;
			public Bitmap.Config InPreferredConfig = Bitmap.Config.Argb8888;
			public int OutWidth = -1;
			public int OutHeight = -1;
			public string OutMimeType;
		}

		public static Bitmap DecodeByteArray(byte[] data, int offset, int length) { return DecodeByteArray(data, offset, length, null); }
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts) { return Decode(new ArraySegment<byte>(data, offset, length).ToArray(), opts, null); }
		public static Bitmap DecodeStream(Stream s) { return DecodeStream(s, null, null); }
		public static Bitmap DecodeStream(Stream s, Rect outPadding, Options opts) { if (s == null) return null; var m = new MemoryStream(); s.CopyTo(m); return Decode(m.ToArray(), opts, null); }
		public static Bitmap DecodeFile(string pathName) { return DecodeFile(pathName, null); }
		public static Bitmap DecodeFile(string pathName, Options opts) { return File.Exists(pathName) ? Decode(File.ReadAllBytes(pathName), opts, pathName) : null; }

		static Bitmap Decode(byte[] d, Options opts, string source)
		{
			int w = -1, h = -1;
			string mime = null;
			if (d.Length >= 24 && d[0] == 137 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				mime = "image/png";
			}
			else if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
			{
				w = d[6] | d[7] << 8;
				h = d[8] | d[9] << 8;
				mime = "image/gif";
			}
			else if (d.Length >= 4 && d[0] == 0xff && d[1] == 0xd8)
			{
				for (var i = 2; i + 9 < d.Length;)
				{
					if (d[i] != 0xff) { i++; continue; }
					var marker = d[i + 1];
					var len = d[i + 2] << 8 | d[i + 3];
					if (marker >= 0xc0 && marker <= 0xcf && marker != 0xc4 && marker != 0xc8 && marker != 0xcc)
					{
						h = d[i + 5] << 8 | d[i + 6];
						w = d[i + 7] << 8 | d[i + 8];
						mime = "image/jpeg";
						break;
					}
					i += 2 + len;
				}
			}
			if (opts != null)
			{
				// The size is divided by InSampleSize exactly. Android rounds the sample down to a
				// power of two, so a sample of 3 gives w/3 here where Android would use w/2.
				var sample = Math.Max(1, opts.InSampleSize);
				opts.OutWidth = w < 0 ? -1 : w / sample;
				opts.OutHeight = h < 0 ? -1 : h / sample;
				opts.OutMimeType = mime;
				if (opts.InJustDecodeBounds)
				{
					return null;
				}
				w = opts.OutWidth;
				h = opts.OutHeight;
			}
			if (w <= 0 || h <= 0)
			{
				return null;
			}
			// Only the header is read, so the returned bitmap has the decoded size but all-zero
			// pixels. Android decodes the actual image.
			var b = Bitmap.CreateBitmap(w, h, opts?.InPreferredConfig ?? Bitmap.Config.Argb8888);
			b.Source = source;
			return b;
		}
	}

	/// <summary>A canvas: keeps its save stack and matrix, and records each drawing call by name (Calls); a circle is filled into its bitmap in the paint's colour.</summary>
	public class Canvas : Java.Lang.Object
	{
		readonly Stack<Matrix> m_saves = new Stack<Matrix>();
		public Canvas() { }
		public Canvas(Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; private set; }
		public void SetBitmap(Bitmap bitmap) { Bitmap = bitmap; }
		public int Width { get { return Bitmap?.Width ?? 0; } }
		public int Height { get { return Bitmap?.Height ?? 0; } }
		public Matrix Matrix { get; private set; } = new Matrix();
		public readonly List<string> Calls = new List<string>();
		internal void Record(string name, params object[] args) { Calls.Add(name + "(" + string.Join(", ", args) + ")"); }
		public int Save() { m_saves.Push(new Matrix(Matrix)); return m_saves.Count; }
		/// <summary>
		/// A Restore with nothing saved is ignored here, while Android throws IllegalStateException
		/// on underflow.
		/// </summary>
		public void Restore() { if (m_saves.Count > 0) Matrix = m_saves.Pop(); }
		/// <summary>
		/// Android throws IllegalArgumentException for a count below 1. Here such a count unwinds
		/// the whole save stack.
		/// </summary>
		public void RestoreToCount(int count) { while (m_saves.Count >= count && m_saves.Count > 0) Restore(); }
		public bool ClipPath(Path path) { Record("clipPath"); return true; }
		/// <summary>
		/// Clear fills with the given colour in this stub, whereas Android's Clear mode always
		/// clears to transparent. Every other mode is only recorded and leaves the pixels alone.
		/// </summary>
		public void DrawColor(Color color, PorterDuff.Mode mode) { Record("drawColor", color, mode); if (mode == PorterDuff.Mode.Clear || mode == PorterDuff.Mode.Src) Bitmap?.EraseColor(color); }
		/// <summary>
		/// Except for DrawCircle and DrawColor, these calls only record their arguments and change
		/// no pixels. DrawCircle fills solidly whatever the paint's style, stroke width or
		/// anti-alias flag.
		/// </summary>
		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { Record("drawBitmap", bitmap?.Source, left, top); }
		public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { Record("drawBitmap", bitmap?.Source, dst); }
		public void DrawRect(Rect rect, Paint paint) { Record("drawRect", rect); }
		public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { Record("drawRoundRect", rect, rx, ry); }
		public void DrawCircle(float cx, float cy, float radius, Paint paint) { Record("drawCircle", cx, cy, radius); Bitmap?.FillCircle(cx, cy, radius, paint.Color.ToArgb()); }
		public void DrawLine(float x0, float y0, float x1, float y1, Paint paint) { Record("drawLine", x0, y0, x1, y1); }
		public void DrawTextOnPath(string text, Path path, float hOffset, float vOffset, Paint paint) { Record("drawTextOnPath", text); }
	}
}

namespace Android.Graphics.Drawables
{
	/// <summary>A drawable: bounds, alpha, tint and the resource it came from; drawing records a call on the canvas.</summary>
	public class Drawable : Java.Lang.Object
	{
		public Drawable() { }
		public Rect Bounds { get; private set; } = new Rect();
		/// <summary>The resource name or file this drawable was loaded from (stand-in only).</summary>
		public string Source { get; set; }
		public virtual int IntrinsicWidth { get { return -1; } }
		public virtual int IntrinsicHeight { get { return -1; } }
		public virtual int Alpha { get; set; } = 255;
		public ColorFilter ColorFilter { get; private set; }
		public ICallback Callback { get; set; }
		public void SetBounds(int left, int top, int right, int bottom) { Bounds = new Rect(left, top, right, bottom); OnBoundsChange(Bounds); }
		protected virtual void OnBoundsChange(Rect bounds) { }
		public virtual void Draw(Canvas canvas) { canvas?.Record("drawDrawable", Source ?? GetType().Name, Bounds); }
		public void SetColorFilter(Color color, PorterDuff.Mode mode) { ColorFilter = new PorterDuffColorFilter(color, mode); }
		public void ClearColorFilter() { ColorFilter = null; }
		public void InvalidateSelf() { Callback?.InvalidateDrawable(this); }
		public interface ICallback : IJavaObject { void InvalidateDrawable(Drawable who); }

		/// <summary>The drawable a resource id names: an image file gives a BitmapDrawable, a colour value a ColorDrawable, an XML drawable a plain drawable (an animation-list an AnimationDrawable).</summary>
		public static Drawable FromResource(Resources res, int id)
		{
			foreach (var (entry, name) in ResourceTable.NamesOf("Drawable", id).Concat(ResourceTable.NamesOf("Mipmap", id)))
			{
				var file = ResourceTable.FindFile("drawable", name) ?? ResourceTable.FindFile("mipmap", name);
				if (file != null)
				{
					return FromFile(res, file, name);
				}
			}
			foreach (var (entry, name) in ResourceTable.NamesOf("Color", id))
			{
				if (ResourceTable.Values.TryGetValue("color/" + name, out var v))
				{
					return new ColorDrawable(Color.Parse(ResourceTable.Resolve(v))) { Source = name };
				}
			}
			throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
		}

		internal static Drawable FromFile(Resources res, string file, string name)
		{
			if (file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
			{
				var root = System.Xml.Linq.XElement.Load(file);
				if (root.Name.LocalName == "animation-list")
				{
					return new AnimationDrawable(res, root) { Source = name };
				}
				return new GradientDrawable { Source = name };
			}
			return new BitmapDrawable(res, BitmapFactory.DecodeFile(file)) { Source = name };
		}

		/// <summary>The drawable an XML attribute value names: "@drawable/x", "@color/x", "@android:color/x" or "#colour".</summary>
		public static Drawable FromAttribute(Context context, string value, XmlAttributeSet set = null)
		{
			if (value == null || value == "@null")
			{
				return null;
			}
			if (value.StartsWith("#"))
			{
				return new ColorDrawable(Color.Parse(value));
			}
			var name = XmlAttributeSet.RefName(value);
			if (value.StartsWith("@drawable/") || value.StartsWith("@mipmap/"))
			{
				var file = ResourceTable.FindFile(value.StartsWith("@drawable/") ? "drawable" : "mipmap", name);
				return file != null ? FromFile(context.Resources, file, name) : new Drawable { Source = name };
			}
			var resolved = ResourceTable.Resolve(value);
			if (resolved != null && resolved.StartsWith("#"))
			{
				return new ColorDrawable(Color.Parse(resolved)) { Source = name };
			}
			var id = set?.ResolveReference(value, 0) ?? 0;
			if (id != 0 && value.StartsWith("@android:color/"))
			{
				return new ColorDrawable(context.Resources.GetColor(id)) { Source = name };
			}
			return new Drawable { Source = name };
		}
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable() { }
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; Source = bitmap?.Source; }
		public BitmapDrawable(Resources res, Bitmap bitmap) : this(bitmap) { }
		public Bitmap Bitmap { get; private set; }
		public override int IntrinsicWidth { get { return Bitmap?.Width ?? -1; } }
		public override int IntrinsicHeight { get { return Bitmap?.Height ?? -1; } }
	}


	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; set; }
		public override int Alpha { get { return Color.A; } set { var c = Color; c.A = (byte)value; Color = c; } }
	}

	public class GradientDrawable : Drawable
	{
		public GradientDrawable() { }
	}

	public interface IAnimatable : IJavaObject
	{
		bool IsRunning { get; }
		void Start();
		void Stop();
	}

	/// <summary>Frame animation: Start shows each frame in turn on the UI loop (one-shot ones stop at the last).</summary>
	public class AnimationDrawable : Drawable, IAnimatable
	{
		readonly List<(Drawable Frame, int Duration)> m_frames = new List<(Drawable, int)>();
		public AnimationDrawable() { }
		/// <summary>The frames of an &lt;animation-list&gt; drawable file.</summary>
		internal AnimationDrawable(Resources res, System.Xml.Linq.XElement list)
		{
			System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
			OneShot = (string)list.Attribute(android + "oneshot") == "true";
			foreach (var item in list.Elements("item"))
			{
				var frame = XmlAttributeSet.RefName((string)item.Attribute(android + "drawable"));
				var file = ResourceTable.FindFile("drawable", frame);
				m_frames.Add((file != null ? FromFile(res, file, frame) : new Drawable { Source = frame }, (int?)item.Attribute(android + "duration") ?? 0));
			}
		}
		public bool OneShot { get; set; }
		public int CurrentFrame { get; private set; }
		public bool IsRunning { get; private set; }
		public Drawable Current { get { return m_frames.Count == 0 ? null : m_frames[CurrentFrame].Frame; } }
		public void Start()
		{
			if (IsRunning || m_frames.Count == 0)
			{
				return;
			}
			IsRunning = true;
			CurrentFrame = 0;
			Next();
		}
		void Next()
		{
			Android.OS.Looper.MainLooper.Post(() =>
			{
				if (!IsRunning)
				{
					return;
				}
				if (CurrentFrame + 1 >= m_frames.Count && OneShot)
				{
					IsRunning = false;
					return;
				}
				CurrentFrame = (CurrentFrame + 1) % m_frames.Count;
				InvalidateSelf();
				Next();
			}, m_frames[CurrentFrame].Duration, this);
		}
		public void Stop() { IsRunning = false; }
		public override void Draw(Canvas canvas) { Current?.Draw(canvas); }
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public abstract class Shape : Java.Lang.Object
	{
	}
}
