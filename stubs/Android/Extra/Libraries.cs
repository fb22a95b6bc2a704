// Stand-in for Xamarin's OpenTK for Android (OpenTK, OpenTK.Graphics, OpenTK.Graphics.ES20, OpenTK.Platform.Android), Square.Picasso and Android.Gms.Analytics, as this code calls them: GL draws nothing (objects get ids, queries answer success); Picasso records each URL and puts it on the target; analytics records the hits it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace OpenTK
{
	public struct Vector2
	{
		public float X, Y;
		public Vector2(float x, float y) { X = x; Y = y; }
	}

	public struct Vector3
	{
		public float X, Y, Z;
		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
		public Vector3(float value) : this(value, value, value) { }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.X * s, a.Y * s, a.Z * s); }
		public static Vector3 operator /(Vector3 a, float s) { return new Vector3(a.X / s, a.Y / s, a.Z / s); }
		public float Length { get { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); } }
		/// <summary>
		/// Unlike OpenTK, which scales by an approximate inverse square root, this divides by the
		/// exact length, and a zero-length vector is left unchanged.
		/// </summary>
		public void NormalizeFast() { var l = Length; if (l > 0) { X /= l; Y /= l; Z /= l; } }
		public static readonly Vector3 UnitZ = new Vector3(0, 0, 1);
	}

	/// <summary>A 4x4 matrix, row vectors as OpenTK (translation in the last row).</summary>
	public struct Matrix4
	{
		/// <summary>
		/// Here default(Matrix4) leaves M null, so multiplying or scaling it throws, whereas
		/// OpenTK's default Matrix4 is an all-zero matrix that multiplies normally.
		/// </summary>
		public float[] M;
		public static Matrix4 Identity { get { return new Matrix4 { M = new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 } }; } }
		public static Matrix4 Scale(float x, float y, float z) { return Scale(new Vector3(x, y, z)); }
		public static Matrix4 Scale(Vector3 s) { var m = Identity; m.M[0] = s.X; m.M[5] = s.Y; m.M[10] = s.Z; return m; }
		public static Matrix4 CreateTranslation(Vector3 v) { var m = Identity; m.M[12] = v.X; m.M[13] = v.Y; m.M[14] = v.Z; return m; }
		public static Matrix4 CreateFromAxisAngle(Vector3 axis, float angle)
		{
			// OpenTK normalizes the axis before building the rotation; this stub uses the axis as
			// given, so a non-unit axis also scales the result.
			float c = (float)Math.Cos(-angle), s = (float)Math.Sin(-angle), t = 1 - c, x = axis.X, y = axis.Y, z = axis.Z;
			return new Matrix4 { M = new[] { t * x * x + c, t * x * y - s * z, t * x * z + s * y, 0, t * x * y + s * z, t * y * y + c, t * y * z - s * x, 0, t * x * z - s * y, t * y * z + s * x, t * z * z + c, 0, 0, 0, 0, 1 } };
		}
		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			var r = new float[16];
			for (var i = 0; i < 4; i++) for (var j = 0; j < 4; j++) for (var k = 0; k < 4; k++) r[i * 4 + j] += a.M[i * 4 + k] * b.M[k * 4 + j];
			return new Matrix4 { M = r };
		}
	}

	public class FrameEventArgs : EventArgs
	{
	}
}

namespace OpenTK.Graphics
{
	public struct Color4
	{
		public float R, G, B, A;
		public Color4(byte r, byte g, byte b, byte a) { R = r / 255f; G = g / 255f; B = b / 255f; A = a / 255f; }
	}

	public struct ColorFormat
	{
		public ColorFormat(int r, int g, int b, int a) { Red = r; Green = g; Blue = b; Alpha = a; }
		public int Red, Green, Blue, Alpha;
	}

	public class GraphicsMode
	{
		public GraphicsMode(ColorFormat color) : this(color, 16, 0, 0) { }
		public GraphicsMode(ColorFormat color, int depth, int stencil, int samples) { ColorFormat = color; Depth = depth; Stencil = stencil; Samples = samples; }
		public ColorFormat ColorFormat { get; }
		public int Depth { get; }
		public int Stencil { get; }
		public int Samples { get; }
	}

	public enum GLVersion { ES1 = 1, ES2 = 2, ES3 = 3 }
}

namespace OpenTK.Graphics.ES20
{
	public enum BeginMode { Points = 0, Lines = 1, LineLoop = 2, LineStrip = 3, Triangles = 4, TriangleStrip = 5, TriangleFan = 6 }
	[Flags]
	public enum ClearBufferMask { DepthBufferBit = 256, StencilBufferBit = 1024, ColorBufferBit = 16384 }
	public enum ErrorCode { NoError = 0, InvalidEnum = 1280, InvalidValue = 1281, InvalidOperation = 1282, OutOfMemory = 1285 }
	public enum PixelFormat { Alpha = 6406, Rgb = 6407, Rgba = 6408 }
	public enum PixelInternalFormat { Alpha = 6406, Rgb = 6407, Rgba = 6408 }
	public enum PixelType { UnsignedByte = 5121 }
	public enum ProgramParameter { DeleteStatus = 35712, LinkStatus = 35714, ValidateStatus = 35715, InfoLogLength = 35716 }
	public enum ShaderParameter { ShaderType = 35663, DeleteStatus = 35712, CompileStatus = 35713, InfoLogLength = 35716 }
	public enum ShaderType { FragmentShader = 35632, VertexShader = 35633 }
	public enum TextureParameterName { TextureMagFilter = 10240, TextureMinFilter = 10241, TextureWrapS = 10242, TextureWrapT = 10243 }
	public enum TextureTarget { Texture2D = 3553 }
	public enum TextureUnit { Texture0 = 33984 }
	public enum TextureWrapMode { Repeat = 10497, ClampToEdge = 33071, MirroredRepeat = 33648 }
	public enum VertexAttribPointerType { Float = 5126 }

	/// <summary>GL with no GL: objects get increasing ids, status queries answer success, drawing does nothing.</summary>
	public static class GL
	{
		static int s_next;
		static readonly Dictionary<int, int> s_locations = new Dictionary<int, int>();
		static int Next() { return System.Threading.Interlocked.Increment(ref s_next); }
		public static void ActiveTexture(TextureUnit texture) { }
		public static void AttachShader(int program, int shader) { }
		public static void BindAttribLocation(int program, int index, string name) { }
		public static void BindTexture(TextureTarget target, int texture) { }
		public static void Clear(ClearBufferMask mask) { }
		public static void ClearColor(float red, float green, float blue, float alpha) { }
		public static void ClearDepth(float depth) { }
		public static void CompileShader(int shader) { }
		public static int CreateProgram() { return Next(); }
		public static int CreateShader(ShaderType type) { return Next(); }
		public static void DeleteProgram(int program) { }
		public static void DeleteShader(int shader) { }
		public static void DeleteTexture(int texture) { }
		public static void DrawArrays(BeginMode mode, int first, int count) { }
		public static void EnableVertexAttribArray(int index) { }
		public static int GenTexture() { return Next(); }
		public static int GetAttribLocation(int program, string name) { return Location(program, name); }
		public static int GetUniformLocation(int program, string name) { return Location(program, name); }
		/// <summary>
		/// Every name gets a location on first ask, counted from 0 in request order, even one the
		/// shader does not declare, where real GL answers -1.
		/// </summary>
		static int Location(int program, string name) { lock (s_locations) { var key = (program * 397) ^ name.GetHashCode(); if (!s_locations.TryGetValue(key, out var l)) s_locations[key] = l = s_locations.Count; return l; } }
		public static ErrorCode GetErrorCode() { return ErrorCode.NoError; }
		/// <summary>
		/// Every parameter answers 1, so link and validate status always read as success, unlike
		/// GL, which reports the program's real status and log length.
		/// </summary>
		public static void GetProgram(int program, ProgramParameter pname, out int @params) { @params = 1; }
		public static string GetProgramInfoLog(int program) { return string.Empty; }
		/// <summary>
		/// As with programs, every shader query answers 1, so compile status always reads as
		/// success whatever the source.
		/// </summary>
		public static void GetShader(int shader, ShaderParameter pname, out int @params) { @params = 1; }
		public static string GetShaderInfoLog(int shader) { return string.Empty; }
		public static void LinkProgram(int program) { }
		public static void ReadPixels<T>(int x, int y, int width, int height, PixelFormat format, PixelType type, T[] pixels) where T : struct { }
		public static void ShaderSource(int shader, int count, string[] source, int[] length) { }
		public static void TexImage2D<T>(TextureTarget target, int level, PixelInternalFormat internalformat, int width, int height, int border, PixelFormat format, PixelType type, T[] pixels) where T : struct { }
		public static void TexParameter(TextureTarget target, TextureParameterName pname, float param) { }
		public static void TexParameter(TextureTarget target, TextureParameterName pname, int param) { }
		public static void Uniform1(int location, int x) { }
		public static void Uniform4(int location, OpenTK.Graphics.Color4 color) { }
		public static void UniformMatrix4(int location, bool transpose, ref OpenTK.Matrix4 matrix) { }
		public static void UseProgram(int program) { }
		public static void ValidateProgram(int program) { }
		public static void VertexAttribPointer<T>(int index, int size, VertexAttribPointerType type, bool normalized, int stride, T[] pointer) where T : struct { }
	}
}

namespace OpenTK.Platform.Android
{
	/// <summary>A GL view with no GL context: Run loads and renders one frame on the UI loop, so the view's hooks run once.</summary>
	public class AndroidGameView : global::Android.Views.SurfaceView
	{
		public AndroidGameView(Context context) : base(context) { }
		public AndroidGameView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public OpenTK.Graphics.GLVersion ContextRenderingApi { get; set; }
		public OpenTK.Graphics.GraphicsMode GraphicsMode { get; set; }
		public bool RenderOnUIThread { get; set; }
		public event EventHandler<OpenTK.FrameEventArgs> RenderFrame;
		protected virtual void CreateFrameBuffer() { }
		protected virtual void OnLoad(EventArgs e) { }
		protected virtual void OnResize(EventArgs e) { }
		protected virtual void OnContextSet(EventArgs e) { }
		protected virtual void OnContextLost(EventArgs e) { }
		protected virtual void OnRenderFrame(OpenTK.FrameEventArgs e) { RenderFrame?.Invoke(this, e); }
		public void SwapBuffers() { }
	}
}

namespace Square.Picasso
{
	public interface ICallback : IJavaObject
	{
		void OnSuccess();
		void OnError();
	}

	/// <summary>Loads nothing: records each URL asked for, puts a drawable naming it on the target and reports success on the UI loop.</summary>
	public class Picasso : Java.Lang.Object
	{
		static readonly Picasso s_instance = new Picasso();
		public static readonly List<string> Requests = new List<string>();
		public static Picasso With(Context context) { return s_instance; }
		public bool LoggingEnabled { get; set; }
		public RequestCreator Load(string path)
		{
			lock (Requests) Requests.Add(path);
			return new RequestCreator(path);
		}
		public void CancelRequest(global::Android.Widget.ImageView view) { global::Android.OS.Looper.MainLooper.Remove((a, t) => ReferenceEquals(t, view)); }
	}

	public class RequestCreator : Java.Lang.Object
	{
		internal RequestCreator(string path) { Path = path; }
		public string Path { get; }
		public bool Fade { get; private set; } = true;
		public RequestCreator NoFade() { Fade = false; return this; }
		/// <summary>
		/// The error resource id is ignored here; Picasso shows that drawable when a load fails,
		/// but this stub never fails.
		/// </summary>
		public RequestCreator Error(int resId) { return this; }
		public void Into(global::Android.Widget.ImageView target, ICallback callback)
		{
			global::Android.OS.Looper.MainLooper.Post(() =>
			{
				target.SetImageDrawable(new global::Android.Graphics.Drawables.BitmapDrawable { Source = Path });
				callback?.OnSuccess();
			}, 0, target);
		}
	}
}

namespace Android.Gms.Analytics
{
	public class GoogleAnalytics : Java.Lang.Object
	{
		static readonly GoogleAnalytics s_instance = new GoogleAnalytics();
		public static GoogleAnalytics GetInstance(Context context) { return s_instance; }
		public int LocalDispatchPeriod { get; private set; }
		public readonly List<Tracker> Trackers = new List<Tracker>();
		/// <summary>
		/// The period is only stored and no hit is ever dispatched, unlike the Analytics SDK, which
		/// sends queued hits on that period.
		/// </summary>
		public void SetLocalDispatchPeriod(int seconds) { LocalDispatchPeriod = seconds; }
		public Tracker NewTracker(string trackingId) { var t = new Tracker(trackingId); Trackers.Add(t); return t; }
	}

	/// <summary>Keeps each hit it is sent (with the screen name set at the time).</summary>
	public class Tracker : Java.Lang.Object
	{
		internal Tracker(string trackingId) { TrackingId = trackingId; }
		public string TrackingId { get; }
		public string ScreenName { get; private set; }
		public bool ExceptionReporting { get; private set; }
		public bool AdvertisingIdCollection { get; private set; }
		public bool AutoActivityTracking { get; private set; }
		public readonly List<IDictionary<string, string>> Hits = new List<IDictionary<string, string>>();
		public void EnableExceptionReporting(bool enable) { ExceptionReporting = enable; }
		public void EnableAdvertisingIdCollection(bool enable) { AdvertisingIdCollection = enable; }
		public void EnableAutoActivityTracking(bool enable) { AutoActivityTracking = enable; }
		public void SetScreenName(string screenName) { ScreenName = screenName; }
		public void Send(IDictionary<string, string> @params)
		{
			var hit = new Dictionary<string, string>(@params);
			if (ScreenName != null && !hit.ContainsKey("&cd"))
			{
				hit["&cd"] = ScreenName;
			}
			lock (Hits) Hits.Add(hit);
		}
	}

	public static class HitBuilders
	{
		public class HitBuilder<T> : Java.Lang.Object where T : HitBuilder<T>
		{
			protected readonly Dictionary<string, string> m_values = new Dictionary<string, string>();
			protected T Put(string key, string value) { m_values[key] = value; return (T)this; }
			public IDictionary<string, string> Build() { return new Dictionary<string, string>(m_values); }
		}
		public class ScreenViewBuilder : HitBuilder<ScreenViewBuilder> { public ScreenViewBuilder() { Put("&t", "screenview"); } }
		public class EventBuilder : HitBuilder<EventBuilder>
		{
			public EventBuilder() { Put("&t", "event"); }
			public EventBuilder SetCategory(string category) { return Put("&ec", category); }
			public EventBuilder SetAction(string action) { return Put("&ea", action); }
			public EventBuilder SetLabel(string label) { return Put("&el", label); }
			public EventBuilder SetValue(long value) { return Put("&ev", value.ToString()); }
		}
		public class ExceptionBuilder : HitBuilder<ExceptionBuilder>
		{
			public ExceptionBuilder() { Put("&t", "exception"); }
			public ExceptionBuilder SetDescription(string description) { return Put("&exd", description); }
			public ExceptionBuilder SetFatal(bool fatal) { return Put("&exf", fatal ? "1" : "0"); }
		}
	}
}
