// Stand-in for Android.Graphics of Mono.Android: plain values (Color, Rect, Point, Matrix, Paint, Path); bitmaps keep their size and pixels; the canvas records the calls it is given; image files are read for their size only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Runtime;

namespace Android.Graphics
{
	public struct Color
	{
		uint m_argb;
		public Color(int argb) { m_argb = unchecked((uint)argb); }
		public Color(uint argb) { m_argb = argb; }
		public Color(int r, int g, int b) : this(r, g, b, 255) { }
		public Color(int r, int g, int b, int a) { m_argb = (uint)((a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255)); }
		public Color(byte r, byte g, byte b, byte a) : this((int)r, g, b, a) { }
		public byte A { get { return (byte)(m_argb >> 24); } set { m_argb = (m_argb & 0x00ffffff) | ((uint)value << 24); } }
		public byte R { get { return (byte)(m_argb >> 16); } set { m_argb = (m_argb & 0xff00ffff) | ((uint)value << 16); } }
		public byte G { get { return (byte)(m_argb >> 8); } set { m_argb = (m_argb & 0xffff00ff) | ((uint)value << 8); } }
		public byte B { get { return (byte)m_argb; } set { m_argb = (m_argb & 0xffffff00) | value; } }
		public int ToArgb() { return unchecked((int)m_argb); }
		public static implicit operator int(Color c) { return c.ToArgb(); }
		public static explicit operator Color(int argb) { return new Color(argb); }
		public static bool operator ==(Color a, Color b) { return a.m_argb == b.m_argb; }
		public static bool operator !=(Color a, Color b) { return a.m_argb != b.m_argb; }
		public override bool Equals(object obj) { return obj is Color c && c.m_argb == m_argb; }
		public override int GetHashCode() { return (int)m_argb; }
		public override string ToString() { return "#" + m_argb.ToString("X8"); }
		public float GetBrightness() { return System.Drawing.Color.FromArgb(ToArgb()).GetBrightness(); }

		/// <summary>"#RGB", "#ARGB", "#RRGGBB", "#AARRGGBB" or a colour name.</summary>
		public static Color ParseColor(string s) { return Parse(s); }
		public static Color Parse(string s)
		{
			s = (s ?? string.Empty).Trim();
			if (s.StartsWith("#"))
			{
				var hex = s.Substring(1);
				// Three- and four-digit forms are expanded, so "#f00" becomes "ff0000". Android's
				// parseColor accepts only six or eight hex digits and throws
				// IllegalArgumentException for the rest.
				if (hex.Length == 3 || hex.Length == 4)
				{
					hex = string.Concat(hex.Select(ch => new string(ch, 2)));
				}
				var v = uint.Parse(hex, NumberStyles.HexNumber);
				return new Color(hex.Length == 6 ? v | 0xff000000 : v);
			}
			// Only the named static properties declared below are found, which is fewer names than
			// Android's parseColor knows. An unknown name throws FormatException here, not
			// IllegalArgumentException.
			var named = typeof(Color).GetProperty(s, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase);
			if (named == null || named.PropertyType != typeof(Color))
			{
				throw new FormatException("Unknown color " + s);
			}
			return (Color)named.GetValue(null);
		}

		public static Color Transparent { get { return new Color(0); } }
		public static Color Black { get { return new Color(0xff000000); } }
		public static Color White { get { return new Color(0xffffffff); } }
		public static Color Red { get { return new Color(0xffff0000); } }
		public static Color Gray { get { return new Color(0xff888888); } }
		public static Color LightSkyBlue { get { return new Color(0xff87cefa); } }
		public static Color Azure { get { return new Color(0xfff0ffff); } }
	}

	public class Point : Java.Lang.Object
	{
		public int X;
		public int Y;
		public Point() { }
		public override bool Equals(object obj) { return obj is Point p && p.X == X && p.Y == Y; }
		public override int GetHashCode() { return X * 31 + Y; }
		public override string ToString() { return "Point(" + X + ", " + Y + ")"; }
	}

	public class PointF : Java.Lang.Object
	{
		public float X;
		public float Y;
		public PointF() { }
		public PointF(float x, float y) { X = x; Y = y; }
		public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
		public static float Length(float x, float y) { return (float)Math.Sqrt(x * x + y * y); }
		public override bool Equals(object obj) { return obj is PointF p && p.X == X && p.Y == Y; }
		public override int GetHashCode() { return X.GetHashCode() * 31 + Y.GetHashCode(); }
		public override string ToString() { return "PointF(" + X.ToString(CultureInfo.InvariantCulture) + ", " + Y.ToString(CultureInfo.InvariantCulture) + ")"; }
	}

	public class Rect : Java.Lang.Object
	{
		public int Left, Top, Right, Bottom;
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
		public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Width() { return Right - Left; }
		public int Height() { return Bottom - Top; }
		public bool Contains(int x, int y) { return x >= Left && x < Right && y >= Top && y < Bottom; }
		public bool Contains(Rect r) { return r.Left >= Left && r.Right <= Right && r.Top >= Top && r.Bottom <= Bottom; }
		public void Offset(int dx, int dy) { Left += dx; Right += dx; Top += dy; Bottom += dy; }
		public void OffsetTo(int x, int y) { Offset(x - Left, y - Top); }
		public override bool Equals(object obj) { return obj is Rect r && r.Left == Left && r.Top == Top && r.Right == Right && r.Bottom == Bottom; }
		public override int GetHashCode() { return ((Left * 31 + Top) * 31 + Right) * 31 + Bottom; }
		public override string ToString() { return "Rect(" + Left + ", " + Top + " - " + Right + ", " + Bottom + ")"; }
	}

	public class RectF : Java.Lang.Object
	{
		public float Left, Top, Right, Bottom;
		public RectF() { }
		public RectF(float left, float top, float right, float bottom) { Set(left, top, right, bottom); }
		public void Set(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public float Width() { return Right - Left; }
		public float Height() { return Bottom - Top; }
		public override string ToString() { return "RectF(" + Left + ", " + Top + ", " + Right + ", " + Bottom + ")"; }
	}

	/// <summary>A 3x3 affine matrix (row major: scaleX, skewX, transX, skewY, scaleY, transY, 0, 0, 1).</summary>
	public class Matrix : Java.Lang.Object
	{
		float[] m = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
		public Matrix() { }
		public Matrix(Matrix src) { if (src != null) m = (float[])src.m.Clone(); }
		public void Reset() { m = new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }; }
		static float[] Mul(float[] a, float[] b)
		{
			var r = new float[9];
			for (var i = 0; i < 3; i++) for (var j = 0; j < 3; j++) r[i * 3 + j] = a[i * 3] * b[j] + a[i * 3 + 1] * b[3 + j] + a[i * 3 + 2] * b[6 + j];
			return r;
		}
		static float[] T(float dx, float dy) { return new float[] { 1, 0, dx, 0, 1, dy, 0, 0, 1 }; }
		static float[] S(float sx, float sy, float px, float py) { return Mul(T(px, py), Mul(new float[] { sx, 0, 0, 0, sy, 0, 0, 0, 1 }, T(-px, -py))); }
		static float[] R(float deg, float px, float py) { var r = deg * Math.PI / 180; float c = (float)Math.Cos(r), s = (float)Math.Sin(r); return Mul(T(px, py), Mul(new float[] { c, -s, 0, s, c, 0, 0, 0, 1 }, T(-px, -py))); }
		public void SetScale(float sx, float sy, float px, float py) { m = S(sx, sy, px, py); }
		public void SetRotate(float degrees) { m = R(degrees, 0, 0); }
		public bool PreScale(float sx, float sy) { m = Mul(m, S(sx, sy, 0, 0)); return true; }
		public bool PostTranslate(float dx, float dy) { m = Mul(T(dx, dy), m); return true; }
		public void MapPoints(float[] pts)
		{
			for (var i = 0; i + 1 < pts.Length; i += 2)
			{
				float x = pts[i], y = pts[i + 1];
				pts[i] = m[0] * x + m[1] * y + m[2];
				pts[i + 1] = m[3] * x + m[4] * y + m[5];
			}
		}
		public bool MapRect(RectF rect)
		{
			var p = new[] { rect.Left, rect.Top, rect.Right, rect.Top, rect.Left, rect.Bottom, rect.Right, rect.Bottom };
			MapPoints(p);
			rect.Set(Math.Min(Math.Min(p[0], p[2]), Math.Min(p[4], p[6])), Math.Min(Math.Min(p[1], p[3]), Math.Min(p[5], p[7])), Math.Max(Math.Max(p[0], p[2]), Math.Max(p[4], p[6])), Math.Max(Math.Max(p[1], p[3]), Math.Max(p[5], p[7])));
			// Only a matrix with zero skews reports that the rectangle stays a rectangle. Android
			// also returns true for rotations by multiples of 90 degrees.
			return m[1] == 0 && m[3] == 0;
		}
		public override bool Equals(object obj) { return obj is Matrix o && o.m.SequenceEqual(m); }
		public override int GetHashCode() { return m.Aggregate(17, (h, v) => h * 31 + v.GetHashCode()); }
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	/// <summary>A typeface: the family or asset/file it came from and its style (no glyphs).</summary>
	public class Typeface : Java.Lang.Object
	{
		Typeface(string source, TypefaceStyle style) { Source = source; Style = style; }
		public string Source { get; }
		public TypefaceStyle Style { get; }
		public static readonly Typeface Default = new Typeface("sans-serif", TypefaceStyle.Normal);
		public static Typeface Create(Typeface family, TypefaceStyle style) { return new Typeface(family?.Source ?? "sans-serif", style); }
		/// <summary>Checks the asset exists (Android throws for a missing font asset).</summary>
		public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
		{
			if (Android.Content.Res.AssetManager.Find(path) == null)
			{
				throw new Java.Lang.RuntimeException("Font asset not found " + path);
			}
			return new Typeface("asset:" + path, TypefaceStyle.Normal);
		}
		public override string ToString() { return Source + (Style != TypefaceStyle.Normal ? "," + Style : ""); }
	}

	public static class PorterDuff
	{
		public enum Mode { Clear = 0, Src = 1, Dst = 2, SrcOver = 3, DstOver = 4, SrcIn = 5, DstIn = 6, SrcOut = 7, DstOut = 8, SrcAtop = 9, DstAtop = 10, Xor = 11, Darken = 16, Lighten = 17, Multiply = 13, Screen = 14, Add = 12, Overlay = 15 }
	}

	public class Xfermode : Java.Lang.Object { }
	public class PorterDuffXfermode : Xfermode { public PorterDuffXfermode(PorterDuff.Mode mode) { Mode = mode; } public PorterDuff.Mode Mode { get; } }
	public class ColorFilter : Java.Lang.Object { }
	public class PorterDuffColorFilter : ColorFilter { public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; } public Color Color { get; } public PorterDuff.Mode Mode { get; } }
	public class ColorMatrixColorFilter : ColorFilter
	{
		public float[] Values { get; }
	}

	public class ColorMatrix : Java.Lang.Object
	{
		float[] m_array = { 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0 };
		public void Reset() { m_array = new float[] { 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0 }; }
	}

	public class Shader : Java.Lang.Object
	{
		public enum TileMode { Clamp = 0, Repeat = 1, Mirror = 2 }
	}
	public class BitmapShader : Shader { public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY) { Bitmap = bitmap; } public Bitmap Bitmap { get; } }

	public class Paint : Java.Lang.Object
	{
		public enum Style { Fill = 0, Stroke = 1, FillAndStroke = 2 }
		public Paint() { }
		public Paint(PaintFlags flags) { Flags = flags; }
		Style m_style;
		public PaintFlags Flags { get; set; }
		public Color Color { get; set; } = Color.Black;
		public int Alpha { get { return Color.A; } set { var c = Color; c.A = (byte)value; Color = c; } }
		public float StrokeWidth { get; set; }
		public float TextSize { get; set; } = 12;
		public Typeface Typeface { get; private set; } = Typeface.Default;
		public Typeface SetTypeface(Typeface typeface) { Typeface = typeface; return typeface; }
		public Shader Shader { get; private set; }
		public Shader SetShader(Shader shader) { Shader = shader; return shader; }
		public Xfermode Xfermode { get; private set; }
		public Xfermode SetXfermode(Xfermode x) { Xfermode = x; return x; }
		public bool AntiAlias { get { return (Flags & PaintFlags.AntiAlias) != 0; } set { Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias; } }
		public float TextScaleX { get; set; } = 1f;
		/// <summary>
		/// The style is stored but nothing reads it, so drawing ignores it.
		/// </summary>
		public void SetStyle(Style style) { m_style = style; }
		/// <summary>
		/// Typeface, shader, xfermode and TextScaleX keep their values here. Android's reset
		/// restores every setting to its default.
		/// </summary>
		public void Reset() { Color = Color.Black; StrokeWidth = 0; TextSize = 12; Flags = 0; m_style = Style.Fill; }
		/// <summary>An estimate: each character 0.55 of the text size wide.</summary>
		public float MeasureText(string text) { return (text ?? string.Empty).Length * TextSize * 0.55f * TextScaleX; }
		/// <summary>
		/// The bounds are an estimate from the text size alone, with the top at -0.75 and the
		/// bottom at 0.25 of it, not measured glyph extents.
		/// </summary>
		public void GetTextBounds(string text, int start, int end, Rect bounds) { bounds.Set(0, (int)-Math.Ceiling(TextSize * 0.75f), (int)Math.Ceiling(MeasureText(text.Substring(start, end - start))), (int)Math.Ceiling(TextSize * 0.25f)); }
	}

	[Flags]
	public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4, UnderlineText = 8, StrikeThruText = 16, FakeBoldText = 32, LinearText = 64, SubpixelText = 128 }

	/// <summary>A path: keeps its points so that its bounds can be computed.</summary>
	public class Path : Java.Lang.Object
	{
		readonly List<PointF> m_points = new List<PointF>();
		float m_x, m_y;
		public Path() { }
		public enum Direction { Cw = 0, Ccw = 1 }
		void Add(float x, float y) { m_points.Add(new PointF(x, y)); m_x = x; m_y = y; }
		/// <summary>
		/// Only the two corners are kept and the direction is ignored, whereas an Android path
		/// holds the full outline.
		/// </summary>
		public void AddRect(RectF r, Direction dir) { Add(r.Left, r.Top); Add(r.Right, r.Bottom); }
		public void AddRoundRect(RectF r, float rx, float ry, Direction dir) { AddRect(r, dir); }
		/// <summary>
		/// The whole oval's corners are kept whatever the start and sweep angles.
		/// </summary>
		public void AddArc(RectF oval, float startAngle, float sweepAngle) { AddRect(oval, Direction.Cw); }
		public void Close() { }
		public void Reset() { m_points.Clear(); m_x = m_y = 0; }
	}

	public enum ImageFormatType { Unknown = 0, Jpeg = 256, Yuv420888 = 35, Nv21 = 17, Rgb565 = 4 }
	public enum Format { Unknown = 0, Rgba8888 = 1, Rgbx8888 = 2, Rgb888 = 3, Rgb565 = 4, Translucent = -3, Transparent = -2, Opaque = -1 }

	/// <summary>A surface texture: records the buffer size asked for; no frames arrive.</summary>
	public class SurfaceTexture : Java.Lang.Object
	{
		public SurfaceTexture(int texName) { TexName = texName; }
		public int TexName { get; }
		public int BufferWidth { get; private set; }
		public int BufferHeight { get; private set; }
		public void SetDefaultBufferSize(int width, int height) { BufferWidth = width; BufferHeight = height; }
	}

	/// <summary>A GIF or other movie: its size from the file header; it has no frames to draw.</summary>
	public class Movie : Java.Lang.Object
	{
		Movie(int w, int h) { m_w = w; m_h = h; }
		readonly int m_w, m_h;
		int m_time;
		public static Movie DecodeStream(Stream stream)
		{
			var head = new byte[10];
			var n = stream?.Read(head, 0, 10) ?? 0;
			if (n < 10 || head[0] != 'G' || head[1] != 'I' || head[2] != 'F')
			{
				return null;
			}
			return new Movie(head[6] | head[7] << 8, head[8] | head[9] << 8);
		}
		public int Width() { return m_w; }
		public int Height() { return m_h; }
		public int Duration() { return 0; }
		public bool SetTime(int relativeMilliseconds) { m_time = relativeMilliseconds; return true; }
		public void Draw(Canvas canvas, float x, float y) { canvas?.Record("drawMovie", x, y); }
	}
}
