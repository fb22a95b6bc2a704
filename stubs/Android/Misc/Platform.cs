// Stand-in for the platform's Android.Resource ids, Android.Net, Android.Text(.Method, .Style), Android.Animation, Android.Media, Android.Provider, Android.Opengl, Android.Webkit, Android.Hardware.Camera2 and a few namespaces the code names of Mono.Android: text and spans are plain strings; animators set their end values at once and call their listeners; media, camera, GL and web views do nothing but record what they were given.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android
{
	/// <summary>The platform's own resource ids (android.R).</summary>
	public sealed class Resource
	{
		public sealed class Id
		{
			public static int Content = 16908290;
			public static int Text1 = 16908308;
			public static int Title = 16908310;
			public static int Message = 16908299;
			public static int Button1 = 16908313;
			public static int Button2 = 16908314;
			public static int Button3 = 16908315;
			public static int Custom = 16908331;
			public static int List = 16908298;
		}
		public sealed class Attribute
		{
			public static int StateEnabled = 16842910;
			public static int StateChecked = 16842912;
			public static int StatePressed = 16842919;
		}
		public sealed class Color
		{
			public static int Transparent = 17170445;
			public static int HoloBlueDark = 17170451;
			public static int DarkerGray = 17170432;
		}
		public sealed class Style
		{
			public static int TextAppearanceMedium = 16973892;
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string m_text;
		Uri(string text) { m_text = text; }
		public static Uri Parse(string uriString) { return new Uri(uriString); }
		public static Uri FromFile(Java.IO.File file) { return new Uri("file://" + file.AbsolutePath); }
		System.Uri Parsed { get { System.Uri.TryCreate(m_text, UriKind.Absolute, out var u); return u; } }
		public string Scheme { get { var i = m_text.IndexOf(':'); return i > 0 ? m_text.Substring(0, i) : null; } }
		/// <summary>
		/// Text with no scheme is returned whole, query and fragment included; for "a/b?q=1"
		/// Android's getPath gives "a/b".
		/// </summary>
		public string Path { get { return Scheme == null ? m_text : Parsed?.AbsolutePath != null ? System.Uri.UnescapeDataString(Parsed.AbsolutePath) : null; } }
		public override string ToString() { return m_text; }
		public override bool Equals(object obj) { return obj is Uri u && u.m_text == m_text; }
		public override int GetHashCode() { return m_text.GetHashCode(); }
	}

	public enum ConnectivityType { Mobile = 0, Wifi = 1, Wimax = 6, Ethernet = 9, Bluetooth = 7, Dummy = 8 }

	public class NetworkInfo : Java.Lang.Object
	{
		public NetworkInfo(ConnectivityType type, bool connected) { Type = type; IsConnected = connected; }
		public ConnectivityType Type { get; }
		public bool IsConnected { get; }
	}

	/// <summary>The machine's network as the device's: an interface that is up counts as Wi-Fi (settable for tests).</summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		public static readonly ConnectivityManager Instance = new ConnectivityManager();
		public NetworkInfo Override { get; set; }
		public NetworkInfo ActiveNetworkInfo
		{
			get
			{
				if (Override != null)
				{
					return Override;
				}
				var up = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() || System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up);
				return up ? new NetworkInfo(ConnectivityType.Wifi, true) : null;
			}
		}
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public static class Secure
		{
			public const string AndroidId = "android_id";
			/// <summary>android_id: a stable id made from the machine's name.</summary>
			public static string GetString(ContentResolver resolver, string name)
			{
				// string.GetHashCode is randomized per process on .NET Core, so this id changes
				// from run to run, while Android's stays the same for an app on one device.
				return name == AndroidId ? ((uint)System.Environment.MachineName.GetHashCode()).ToString("x8") + ((uint)System.Environment.UserName.GetHashCode()).ToString("x8") : null;
			}
		}
	}

	public static class MediaStore
	{
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
		TextFlagCapCharacters = 4096, TextFlagCapWords = 8192, TextFlagCapSentences = 16384, TextFlagAutoCorrect = 32768, TextFlagAutoComplete = 65536, TextFlagMultiLine = 131072, TextFlagNoSuggestions = 524288,
		TextVariationEmailAddress = 32, TextVariationPassword = 128, TextVariationVisiblePassword = 144, TextVariationPersonName = 96, TextVariationUri = 16,
		NumberFlagSigned = 4096, NumberFlagDecimal = 8192, NumberVariationPassword = 16,
	}



	public enum SpanTypes { ExclusiveExclusive = 33, ExclusiveInclusive = 34, InclusiveExclusive = 17, InclusiveInclusive = 18 }

	public interface ISpanned : Java.Lang.ICharSequence
	{
		int GetSpanStart(Java.Lang.Object tag);
		int GetSpanEnd(Java.Lang.Object tag);
		Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type);
	}

	public interface ISpannable : ISpanned
	{
		void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
		void RemoveSpan(Java.Lang.Object what);
	}

	public interface IEditable : ISpannable
	{
		IEditable Append(string text);
		void Clear();
	}

	/// <summary>Text with the spans set on it (their ranges kept).</summary>
	public class SpannableString : Java.Lang.Object, ISpannable
	{
		protected string m_text;
		protected readonly List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> m_spans = new List<(Java.Lang.Object, int, int, SpanTypes)>();
		public SpannableString(string text) { m_text = text ?? string.Empty; }
		public SpannableString(Java.Lang.ICharSequence text) { m_text = text?.ToString() ?? string.Empty; if (text is SpannableString spanned) m_spans.AddRange(spanned.m_spans); }
		public int Length() { return m_text.Length; }
		public char CharAt(int index) { return m_text[index]; }
		public IEnumerator<char> GetEnumerator() { return m_text.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return m_text.GetEnumerator(); }
		/// <summary>
		/// Each call adds an entry, even for a span already set, where Android moves that span to
		/// the new range; GetSpanStart and GetSpanEnd then give the first entry's range. Ranges are
		/// not checked against the text length, where Android throws IndexOutOfBoundsException.
		/// </summary>
		public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { m_spans.Add((what, start, end, flags)); }
		public void RemoveSpan(Java.Lang.Object what) { m_spans.RemoveAll(s => s.What == what); }
		public int GetSpanStart(Java.Lang.Object tag) { return m_spans.Where(s => s.What == tag).Select(s => s.Start).DefaultIfEmpty(-1).First(); }
		public int GetSpanEnd(Java.Lang.Object tag) { return m_spans.Where(s => s.What == tag).Select(s => s.End).DefaultIfEmpty(-1).First(); }
		public Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type) { return m_spans.Where(s => s.Start < end && s.End > start && (type == null || type.Type.IsInstanceOfType(s.What))).Select(s => s.What).ToArray(); }
		public override string ToString() { return m_text; }
	}

	public class SpannedString : SpannableString
	{
		public SpannedString(string text) : base(text) { }
		public SpannedString(Java.Lang.ICharSequence text) : base(text) { }
	}

	public class SpannableStringBuilder : SpannableString, IEditable
	{
		public SpannableStringBuilder() : base(string.Empty) { }
		public SpannableStringBuilder(string text) : base(text) { }
		public IEditable Append(string text) { m_text += text; return this; }
		public SpannableStringBuilder Append(Java.Lang.ICharSequence text) { m_text += text?.ToString(); return this; }
		public void Clear() { m_text = string.Empty; m_spans.Clear(); }
		/// <summary>
		/// Span ranges stay as set when text is replaced or deleted; Android shifts spans that lie
		/// after the change and shrinks those inside it.
		/// </summary>
		public SpannableStringBuilder Replace(int start, int end, string text) { m_text = m_text.Substring(0, start) + text + m_text.Substring(end); return this; }
		public SpannableStringBuilder Delete(int start, int end) { return Replace(start, end, string.Empty); }
	}

	public interface ITextWatcher : IJavaObject
	{
		void AfterTextChanged(IEditable s);
		void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
		void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
		public IEditable Editable { get; }
	}

	public class TextPaint : Paint
	{
		public TextPaint() { }
	}

	public interface IInputFilter : IJavaObject
	{
		Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
	}

	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		public InputFilterLengthFilter(int max) { Max = max; }
		public int Max { get; }
		public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			var s = source.ToString();
			// Only source is measured, and dest and the start..end range are ignored: with Max 5
			// and 4 characters already in dest, typing "abc" keeps all three. Android's
			// LengthFilter counts what stays in dest and would keep one.
			return s.Length <= Max ? null : new Java.Lang.String(s.Substring(0, Max));
		}
	}
}

namespace Android.Text.Method
{
	public interface ITransformationMethod : IJavaObject
	{
		Java.Lang.ICharSequence GetTransformationFormatted(Java.Lang.ICharSequence source, View view);
	}
	public interface IMovementMethod : IJavaObject { }
	public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
	{
		static readonly PasswordTransformationMethod s_instance = new PasswordTransformationMethod();
		public static PasswordTransformationMethod Instance { get { return s_instance; } }
		public Java.Lang.ICharSequence GetTransformationFormatted(Java.Lang.ICharSequence source, View view) { return new Java.Lang.String(new string('•', source?.Length() ?? 0)); }
	}
	public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
	{
		public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
		/// <summary>
		/// Android's HideReturnsTransformationMethod puts a zero-width no-break space (U+FEFF), not
		/// a plain space, in place of each '\r'.
		/// </summary>
		public Java.Lang.ICharSequence GetTransformationFormatted(Java.Lang.ICharSequence source, View view) { return new Java.Lang.String(source?.ToString().Replace('\r', ' ') ?? string.Empty); }
	}
	/// <summary>
	/// Only the '\r' replacement is inherited, so '\n' is kept; Android's
	/// SingleLineTransformationMethod also turns each '\n' into a space.
	/// </summary>
	public class SingleLineTransformationMethod : HideReturnsTransformationMethod { }
	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		public static LinkMovementMethod Instance { get; } = new LinkMovementMethod();
	}
}

namespace Android.Text.Style
{
	public abstract class CharacterStyle : Java.Lang.Object
	{
		public abstract void UpdateDrawState(TextPaint tp);
	}
	public abstract class MetricAffectingSpan : CharacterStyle
	{
		public abstract void UpdateMeasureState(TextPaint p);
	}
	public class ForegroundColorSpan : CharacterStyle
	{
		public ForegroundColorSpan(Color color) { ForegroundColor = color; }
		public Color ForegroundColor { get; }
		public override void UpdateDrawState(TextPaint tp) { tp.Color = ForegroundColor; }
	}
	public class RelativeSizeSpan : MetricAffectingSpan
	{
		public RelativeSizeSpan(float proportion) { SizeChange = proportion; }
		public float SizeChange { get; }
		public override void UpdateDrawState(TextPaint tp) { tp.TextSize *= SizeChange; }
		public override void UpdateMeasureState(TextPaint p) { p.TextSize *= SizeChange; }
	}
	public class StyleSpan : MetricAffectingSpan
	{
		public StyleSpan(TypefaceStyle style) { Style = style; }
		public TypefaceStyle Style { get; }
		public override void UpdateDrawState(TextPaint tp) { tp.SetTypeface(Typeface.Create(tp.Typeface, Style)); }
		public override void UpdateMeasureState(TextPaint p) { UpdateDrawState(p); }
	}
}

namespace Android.Animation
{
	public interface ITimeInterpolator : IJavaObject
	{
		float GetInterpolation(float input);
	}

	/// <summary>An animator: Start sets the end values after its delay and duration on the UI loop, then tells its listeners.</summary>
	public abstract class Animator : Java.Lang.Object
	{
		/// <summary>
		/// No method adds to this list (nor to m_update in ValueAnimator), so only the events reach
		/// callers; Android has addListener and addUpdateListener.
		/// </summary>
		readonly List<IAnimatorListener> m_listeners = new List<IAnimatorListener>();
		public virtual long Duration { get; set; } = 300;
		public long StartDelay { get; set; }
		public ITimeInterpolator Interpolator { get; set; }
		public bool IsRunning { get; private set; }
		public bool IsStarted { get; private set; }
		public void SetInterpolator(ITimeInterpolator value) { Interpolator = value; }
		public event EventHandler AnimationStart;
		public event EventHandler AnimationEnd;
		public event EventHandler AnimationCancel;
		protected abstract void ApplyEnd();
		public virtual void Start()
		{
			IsStarted = true;
			IsRunning = true;
			AnimationStart?.Invoke(this, EventArgs.Empty);
			foreach (var l in m_listeners.ToList()) l.OnAnimationStart(this);
			// There are no intermediate frames and Interpolator is never used: nothing changes
			// until End, posted for StartDelay plus Duration milliseconds (300 by default) later.
			Looper.MainLooper.Post(End, StartDelay + Duration, this);
		}
		public virtual void End()
		{
			if (!IsRunning)
			{
				return;
			}
			Looper.MainLooper.Remove((a, t) => ReferenceEquals(t, this));
			ApplyEnd();
			IsRunning = IsStarted = false;
			AnimationEnd?.Invoke(this, EventArgs.Empty);
			foreach (var l in m_listeners.ToList()) l.OnAnimationEnd(this);
		}
		public virtual void Cancel()
		{
			if (!IsRunning)
			{
				return;
			}
			Looper.MainLooper.Remove((a, t) => ReferenceEquals(t, this));
			IsRunning = IsStarted = false;
			AnimationCancel?.Invoke(this, EventArgs.Empty);
			foreach (var l in m_listeners.ToList()) l.OnAnimationCancel(this);
			AnimationEnd?.Invoke(this, EventArgs.Empty);
			foreach (var l in m_listeners.ToList()) l.OnAnimationEnd(this);
		}
		public interface IAnimatorListener : IJavaObject
		{
			void OnAnimationCancel(Animator animation);
			void OnAnimationEnd(Animator animation);
			void OnAnimationRepeat(Animator animation);
			void OnAnimationStart(Animator animation);
		}
	}

	public class ValueAnimator : Animator
	{
		protected float[] m_values = new float[0];
		public const int Infinite = -1;
		public int RepeatCount { get; set; }
		public event EventHandler<AnimatorUpdateEventArgs> Update;
		readonly List<IAnimatorUpdateListener> m_update = new List<IAnimatorUpdateListener>();
		/// <summary>
		/// With an infinite repeat count the end value is applied at once, and the animator never
		/// counts as started or running, so AnimationStart and AnimationEnd never fire; Android
		/// repeats such an animation until it is cancelled.
		/// </summary>
		public override void Start() { if (RepeatCount == Infinite) { ApplyEnd(); return; } base.Start(); }
		protected override void ApplyEnd()
		{
			// Update is raised once, at the end; Android raises it on every frame.
			Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
			foreach (var l in m_update.ToList()) l.OnAnimationUpdate(this);
		}
		public interface IAnimatorUpdateListener : IJavaObject { void OnAnimationUpdate(ValueAnimator animation); }
		public class AnimatorUpdateEventArgs : EventArgs { public AnimatorUpdateEventArgs(ValueAnimator a) { Animation = a; } public ValueAnimator Animation { get; } }
	}

	/// <summary>Sets the named float property (Alpha, TranslationX, ScaleY, Rotation ... or any settable property) of its target to the last value.</summary>
	public class ObjectAnimator : ValueAnimator
	{
		public Java.Lang.Object Target { get; set; }
		public string PropertyName { get; set; }
		public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values) { return new ObjectAnimator { Target = target, PropertyName = propertyName, m_values = values }; }
		public new ObjectAnimator SetDuration(long duration) { Duration = duration; return this; }
		protected override void ApplyEnd()
		{
			if (Target != null && PropertyName != null && m_values.Length > 0)
			{
				var value = m_values[m_values.Length - 1];
				var name = char.ToUpperInvariant(PropertyName[0]) + PropertyName.Substring(1);
				var prop = Target.GetType().GetProperty(name);
				if (prop != null && prop.CanWrite)
				{
					prop.SetValue(Target, Convert.ChangeType(value, prop.PropertyType));
				}
				else
				{
					Target.GetType().GetMethod("Set" + name, new[] { typeof(float) })?.Invoke(Target, new object[] { value });
				}
			}
			base.ApplyEnd();
		}
	}
}

namespace Android.Media
{

	public class AudioManager : Java.Lang.Object
	{
		public static readonly AudioManager Instance = new AudioManager();
	}

	/// <summary>A media player with no sound: it keeps its source and state; Prepare reports prepared, Start plays to completion at once on the UI loop (looping ones keep playing).</summary>
	public class MediaPlayer : Java.Lang.Object
	{
		public static readonly List<MediaPlayer> Playing = new List<MediaPlayer>();
		IOnPreparedListener m_prepared;
		public string DataSource { get; private set; }
		public bool IsPlaying { get; private set; }
		public bool Looping { get; set; }
		public bool IsPrepared { get; private set; }
		public float LeftVolume { get; private set; } = 1f;
		public float RightVolume { get; private set; } = 1f;
		public event EventHandler Prepared;
		public event EventHandler Completion;
		public event EventHandler<ErrorEventArgs> Error;
		/// <summary>
		/// Only the path is kept, and offset and length are ignored.
		/// </summary>
		public void SetDataSource(Java.IO.File fd, long offset, long length) { DataSource = fd.Path; }
		public void SetVolume(float left, float right) { LeftVolume = left; RightVolume = right; }
		public void SetOnPreparedListener(IOnPreparedListener l) { m_prepared = l; }
		public void Prepare()
		{
			if (DataSource == null)
			{
				throw new Java.Lang.IllegalStateException("no data source");
			}
			// The file is neither opened nor checked, so a missing file still prepares; Android's
			// prepare throws IOException for a source it cannot read.
			IsPrepared = true;
		}
		public void PrepareAsync()
		{
			Prepare();
			Looper.MainLooper.Post(() =>
			{
				Prepared?.Invoke(this, EventArgs.Empty);
				m_prepared?.OnPrepared(this);
			}, 0, this);
		}
		public void Start()
		{
			if (!IsPrepared)
			{
				// Android does not throw here: starting an idle player sends an error to the
				// OnErrorListener and moves the player into its error state.
				throw new Java.Lang.IllegalStateException("start called in state idle");
			}
			IsPlaying = true;
			lock (Playing) if (!Playing.Contains(this)) Playing.Add(this);
			if (!Looping)
			{
				Looper.MainLooper.Post(() =>
				{
					if (!IsPlaying)
					{
						return;
					}
					Stopped();
					Completion?.Invoke(this, EventArgs.Empty);
				}, 0, this);
			}
		}
		void Stopped() { IsPlaying = false; lock (Playing) Playing.Remove(this); }
		public void Pause() { Stopped(); }
		public void Stop() { Stopped(); IsPrepared = false; }
		public void Reset() { Stopped(); IsPrepared = false; DataSource = null; Looper.MainLooper.Remove((a, t) => ReferenceEquals(t, this)); }
		public void Release() { Reset(); }
		public interface IOnPreparedListener : IJavaObject { void OnPrepared(MediaPlayer mp); }
		public interface IOnCompletionListener : IJavaObject { void OnCompletion(MediaPlayer mp); }
		public interface IOnErrorListener : IJavaObject { bool OnError(MediaPlayer mp, MediaError what, int extra); }
		public class ErrorEventArgs : EventArgs { public MediaError What { get; } public int Extra { get; } }
	}

	public enum MediaError { Unknown = 1, ServerDied = 100 }

	/// <summary>Records the files it is asked to scan and calls back at once.</summary>
	public class MediaScannerConnection : Java.Lang.Object
	{
		public static readonly List<string> Scanned = new List<string>();
		public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
		{
			foreach (var p in paths)
			{
				lock (Scanned) Scanned.Add(p);
				// The callback runs on the caller's thread before ScanFile returns; on Android it
				// comes later, once the scanner has finished the file.
				callback?.OnScanCompleted(p, Android.Net.Uri.FromFile(new Java.IO.File(p)));
			}
		}
		public interface IOnScanCompletedListener : IJavaObject { void OnScanCompleted(string path, Android.Net.Uri uri); }
	}

	/// <summary>An image reader: no camera frames come, so AcquireLatestImage gives null.</summary>
	public class ImageReader : Java.Lang.Object
	{
		ImageReader(int w, int h, ImageFormatType f, int max) { Width = w; Height = h; ImageFormat = f; MaxImages = max; Surface = new Surface(null); }
		public static ImageReader NewInstance(int width, int height, ImageFormatType format, int maxImages) { return new ImageReader(width, height, format, maxImages); }
		public int Width { get; }
		public int Height { get; }
		public ImageFormatType ImageFormat { get; }
		public int MaxImages { get; }
		public Surface Surface { get; }
		public IOnImageAvailableListener Listener { get; private set; }
		public void SetOnImageAvailableListener(IOnImageAvailableListener listener, Handler handler) { Listener = listener; }
		public Image AcquireLatestImage() { return null; }
		public void Close() { Dispose(); }
		public interface IOnImageAvailableListener : IJavaObject { void OnImageAvailable(ImageReader reader); }
	}

	public abstract class Image : Java.Lang.Object
	{
		public abstract int Width { get; }
		public abstract int Height { get; }
		public abstract Plane[] GetPlanes();
		public abstract void Close();
		public abstract class Plane : Java.Lang.Object
		{
			public abstract Java.Nio.ByteBuffer Buffer { get; }
			public abstract int PixelStride { get; }
			public abstract int RowStride { get; }
		}
	}
}

namespace Android.Opengl
{
	/// <summary>GL calls with no GL: the viewport is recorded.</summary>
	public static class GLES20
	{
		public static int[] Viewport = new int[4];
		public static void GlViewport(int x, int y, int width, int height) { Viewport = new[] { x, y, width, height }; }
	}
}

namespace Android.OpenGL
{
	/// <summary>Present so that "using Android.OpenGL;" resolves (the platform's namespace is Android.Opengl).</summary>
	public static class GLU
	{
	}
}

namespace Android.Renderscripts
{
	public class ScriptGroup : Java.Lang.Object { }
}

namespace Android.Transitions
{
	public class Transition : Java.Lang.Object { }
}

namespace Android.Webkit
{
	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android) StandIn";
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) { return false; }
		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
		public virtual void OnPageFinished(WebView view, string url) { }
		public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
	}

	public enum ClientError { Unknown = -1, HostLookup = -2, Connect = -6, Timeout = -8, BadUrl = -12 }

	/// <summary>A web view that loads nothing: LoadUrl asks the client whether to override, then reports started and finished with the URL on the UI loop.</summary>
	public class WebView : Android.Widget.FrameLayout
	{
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public WebView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }
		public string LoadedData { get; private set; }
		public readonly List<string> History = new List<string>();
		WebViewClient m_client = new WebViewClient();
		public void SetWebViewClient(WebViewClient client) { m_client = client ?? new WebViewClient(); }
		public void LoadUrl(string url)
		{
			if (m_client.ShouldOverrideUrlLoading(this, url))
			{
				return;
			}
			Url = url;
			History.Add(url);
			Looper.MainLooper.Post(() =>
			{
				m_client.OnPageStarted(this, url, null);
				m_client.OnPageFinished(this, url);
			}, 0, this);
		}
		public void AddJavascriptInterface(Java.Lang.Object obj, string name) { }
		public void RemoveJavascriptInterface(string name) { }
	}
}

namespace Android.Hardware.Camera2
{
	/// <summary>A device with no cameras: GetCameraIdList is empty; opening one reports an error to the callback.</summary>
	public class CameraManager : Java.Lang.Object
	{
		public static readonly CameraManager Instance = new CameraManager();
		public string[] GetCameraIdList() { return new string[0]; }
		/// <summary>
		/// Every id gets a CameraAccessException; Android throws IllegalArgumentException for an id
		/// that matches no camera.
		/// </summary>
		public CameraCharacteristics GetCameraCharacteristics(string cameraId) { throw new CameraAccessException("No camera " + cameraId); }
		public void OpenCamera(string cameraId, CameraDevice.StateCallback callback, Handler handler)
		{
			// The handler is ignored, and the error goes through the main looper with a null
			// device; Android's openCamera throws IllegalArgumentException at once for an unknown
			// id.
			Looper.MainLooper.Post(() => callback.OnError(null, CameraError.CameraDevice));
		}
	}

	public class CameraAccessException : Android.Util.AndroidException
	{
		public CameraAccessException(string message) : base(message) { }
	}

	public enum CameraError { CameraInUse = 1, MaxCamerasInUse = 2, CameraDisabled = 3, CameraDevice = 4, CameraService = 5 }
	public enum CameraTemplate { Preview = 1, Still = 2, StillCapture = 2, Record = 3 }
	public enum LensFacing { Front = 0, Back = 1, External = 2 }

	public class CameraCharacteristics : Java.Lang.Object
	{
		public static readonly Key LensFacing = new Key("android.lens.facing");
		public static readonly Key ScalerStreamConfigurationMap = new Key("android.scaler.streamConfigurationMap");
		public Java.Lang.Object Get(Key key) { return null; }
		public class Key : Java.Lang.Object { public Key(string name) { Name = name; } public string Name { get; } }
	}

	public abstract class CameraDevice : Java.Lang.Object
	{
		public abstract string Id { get; }
		public abstract CaptureRequest.Builder CreateCaptureRequest(CameraTemplate templateType);
		public abstract void CreateCaptureSession(IList<Surface> outputs, CameraCaptureSession.StateCallback callback, Handler handler);
		public abstract void Close();
		public abstract class StateCallback : Java.Lang.Object
		{
			public abstract void OnOpened(CameraDevice camera);
			public abstract void OnDisconnected(CameraDevice camera);
			public abstract void OnError(CameraDevice camera, CameraError error);
		}
	}

	public abstract class CameraCaptureSession : Java.Lang.Object
	{
		public abstract CameraDevice Device { get; }
		public abstract int SetRepeatingRequest(CaptureRequest request, CaptureCallback listener, Handler handler);
		public abstract int Capture(CaptureRequest request, CaptureCallback listener, Handler handler);
		public abstract void StopRepeating();
		public abstract void Close();
		public abstract class StateCallback : Java.Lang.Object
		{
			public abstract void OnConfigured(CameraCaptureSession session);
			public abstract void OnConfigureFailed(CameraCaptureSession session);
		}
		public abstract class CaptureCallback : Java.Lang.Object
		{
		}
	}

	public class CaptureRequest : Java.Lang.Object
	{
		public class Builder : Java.Lang.Object
		{
			public readonly List<Surface> Targets = new List<Surface>();
			public readonly Dictionary<string, Java.Lang.Object> Values = new Dictionary<string, Java.Lang.Object>();
			public void AddTarget(Surface outputTarget) { Targets.Add(outputTarget); }
			public CaptureRequest Build() { return new CaptureRequest(); }
		}
	}
}

namespace Android.Hardware.Camera2.Params
{
	public class StreamConfigurationMap : Java.Lang.Object
	{
		public Android.Util.Size[] GetOutputSizes(Java.Lang.Class klass) { return new Android.Util.Size[0]; }
	}
}

namespace Android.Util
{
	public class AndroidException : Java.Lang.Exception
	{
		public AndroidException(string message) : base(message) { }
	}

	public class Size : Java.Lang.Object
	{
		/// <summary>
		/// There is no constructor that takes dimensions, so every Size here is 0 by 0 and ToString
		/// gives "0x0".
		/// </summary>
		public int Width { get; }
		public int Height { get; }
		public override string ToString() { return Width + "x" + Height; }
	}

	/// <summary>Log: lines written to standard error with their level and tag.</summary>
	public static class Log
	{
		/// <summary>
		/// This always returns 0, while Android's Log methods return the number of bytes written.
		/// </summary>
		static int Write(string level, string tag, string msg) { Console.Error.WriteLine(level + "/" + tag + ": " + msg); return 0; }
		public static int Warn(string tag, string msg) { return Write("W", tag, msg); }
		public static int Error(string tag, string msg) { return Write("E", tag, msg); }
		public static int Error(string tag, string format, params object[] args) { return Error(tag, string.Format(format, args)); }
		public static int Warn(string tag, Java.Lang.Throwable tr) { return Warn(tag, tr.ToString()); }
		public static int Error(string tag, string msg, Java.Lang.Throwable tr) { return Error(tag, msg + "\n" + tr); }
	}

	public static class FloatMath
	{
		public static float Sin(float angle) { return (float)Math.Sin(angle); }
		public static float Cos(float angle) { return (float)Math.Cos(angle); }
	}
}
