/*
 * Lets managed code call a Java HTTP connection object and its nested sink and source classes
 * through JNI. Each wrapper resolves its Java class once through class_ref, looks up each method
 * or field ID on first use, keeps that ID in a static field, and then calls through the object's
 * Handle. The three source wrappers can be subclassed in managed code. Their virtual methods call
 * the Java base nonvirtually for subclasses, and static n_ callbacks route Java calls back into
 * managed overrides. Sinks and sources come from the connection's New* factories, which wrap the
 * returned Java reference; FixedLengthSource can also be built directly from its enclosing
 * connection.
 */
using System;

using Android.Runtime;

namespace MeldeVel.OkHttp.Internal_
{
	/// <summary>
	/// The Register attribute binds this wrapper to the named Java class. DoNotGenerateAcw means no
	/// Java callable wrapper is produced for it, so the type only fronts an existing Java class.
	/// Because it is sealed, its methods never need the nonvirtual call path that the source
	/// wrappers use.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/meldevel/okhttp/internal/http/HttpConnection", DoNotGenerateAcw=true)]
	public sealed class HttpConnection : global::Java.Lang.Object
	{
		/// <summary>
		/// Base wrapper shared by the three source wrappers. Every member is protected, so its
		/// cache sink, closed flag and end-of-input calls are reachable only from subclasses. Its
		/// constructor wraps an existing Java reference and never creates a Java object itself.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/meldevel/okhttp/internal/http/HttpConnection$AbstractSource", DoNotGenerateAcw=true)]
		public class AbstractSource : global::Java.Lang.Object {
			/// <summary>
			/// Holds the JNI class reference once FindClass has resolved it. The new modifier hides
			/// the base class's field, so each wrapper caches its own Java class instead of sharing
			/// one slot.
			/// </summary>
			internal new static IntPtr java_class_handle;
			/// <summary>
			/// Passing the field by ref lets FindClass fill it on the first access and hand back
			/// the stored reference on later ones, so the class-name lookup happens once per
			/// wrapper type.
			/// </summary>
			internal new static IntPtr class_ref { 
				get { return JNIEnv.FindClass ("com/meldevel/okhttp/internal/http/HttpConnection$AbstractSource", ref java_class_handle); }
			}

			/// <summary>
			/// ThresholdClass and ThresholdType mark where the Java binding for this wrapper stops.
			/// Methods compare GetType() with ThresholdType to tell a plain wrapper from a managed
			/// subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (AbstractSource); }
			}

			/// <summary>
			/// Used when wrapping a reference that Java already created. transfer says whether this
			/// wrapper takes over the given JNI reference or leaves it with the caller.
			/// </summary>
			protected AbstractSource (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Zero means the Java method ID has not been looked up yet. The first CacheWrite call
			/// fills it, and every later call on any instance reuses it, because method IDs belong
			/// to the class, not to the object.
			/// </summary>
			static IntPtr id_cacheWrite_Lokio_Buffer_J;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.AbstractSource']/method[@name='cacheWrite' and count(parameter)=2 and parameter[1][@type='Buffer'] and parameter[2][@type='long']]"
			[global::Android.Runtime.RegisterAttribute ("cacheWrite", "(Lokio/Buffer;J)V", "")]
			protected unsafe void CacheWrite (global::MeldeVel.Okios.OkBuffer p0, long p1)
			{
				// The signature (Lokio/Buffer;J)V reads as a Buffer and a long in, nothing out. If
				// it matches no Java method, GetMethodID fails instead of returning a usable ID.
				if (id_cacheWrite_Lokio_Buffer_J == IntPtr.Zero)
					id_cacheWrite_Lokio_Buffer_J = JNIEnv.GetMethodID (class_ref, "cacheWrite", "(Lokio/Buffer;J)V");
				// JValue passes the buffer by its Java handle and the long by value. The call is
				// virtual, so a Java override of cacheWrite in a subclass would be the one that
				// runs.
				JNIEnv.CallVoidMethod  (Handle, id_cacheWrite_Lokio_Buffer_J, new JValue (p0), new JValue (p1));
			}

			/// <summary>
			/// Cached ID for endOfInput, whose single parameter is a boolean (descriptor letter Z).
			/// </summary>
			static IntPtr id_endOfInput_Z;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.AbstractSource']/method[@name='endOfInput' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.RegisterAttribute ("endOfInput", "(Z)V", "")]
			protected unsafe void EndOfInput (bool p0)
			{
				if (id_endOfInput_Z == IntPtr.Zero)
					id_endOfInput_Z = JNIEnv.GetMethodID (class_ref, "endOfInput", "(Z)V");
				JNIEnv.CallVoidMethod  (Handle, id_endOfInput_Z, new JValue (p0));
			}

			/// <summary>
			/// Caches the JNI field ID for cacheBody. The getter and setter share it, so whichever
			/// runs first performs the lookup.
			/// </summary>
			static IntPtr cacheBody_jfieldId;
			// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.AbstractSource']/field[@name='cacheBody']"
			[global::Android.Runtime.RegisterAttribute ("cacheBody")]
			protected unsafe global::MeldeVel.Okios.ISink CacheBody {
				// Reads the Java field directly rather than through a Java getter, so no Java
				// method runs on access.
				get {
					if (cacheBody_jfieldId == IntPtr.Zero)
						cacheBody_jfieldId = JNIEnv.GetFieldID (class_ref, "cacheBody", "Lokio/Sink;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, cacheBody_jfieldId);
					// TransferLocalRef hands the local reference from GetObjectField to the
					// returned wrapper, which then releases it. The Java field itself still points
					// at the same sink.
					return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ISink> (__ret, JniHandleOwnership.TransferLocalRef);
				} 
				set {
					if (cacheBody_jfieldId == IntPtr.Zero)
						cacheBody_jfieldId = JNIEnv.GetFieldID (class_ref, "cacheBody", "Lokio/Sink;");
					// A temporary local reference to the sink's Java object is made for the call.
					// Once set, the field holds its own reference, so the local one is deleted
					// right after. Without the delete, a loop that sets the field many times would
					// keep filling the local reference table.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, cacheBody_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Cached field ID for the boolean closed field, type descriptor Z.
			/// </summary>
			static IntPtr closed_jfieldId;
			// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.AbstractSource']/field[@name='closed']"
			[global::Android.Runtime.RegisterAttribute ("closed")]
			protected unsafe bool Closed {
				get {
					if (closed_jfieldId == IntPtr.Zero)
						closed_jfieldId = JNIEnv.GetFieldID (class_ref, "closed", "Z");
					// Boolean fields need no reference handling: the value comes back as a plain
					// bool with nothing to release.
					return JNIEnv.GetBooleanField (Handle, closed_jfieldId);
				} 
				set {
					if (closed_jfieldId == IntPtr.Zero)
						closed_jfieldId = JNIEnv.GetFieldID (class_ref, "closed", "Z");
					JNIEnv.SetField (Handle, closed_jfieldId, value);
				}
			}

			/// <summary>
			/// Cached ID for the no-argument unexpectedEndOfInput method, signature ()V.
			/// </summary>
			static IntPtr id_unexpectedEndOfInput;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.AbstractSource']/method[@name='unexpectedEndOfInput' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("unexpectedEndOfInput", "()V", "")]
			protected unsafe void UnexpectedEndOfInput ()
			{
				if (id_unexpectedEndOfInput == IntPtr.Zero)
					id_unexpectedEndOfInput = JNIEnv.GetMethodID (class_ref, "unexpectedEndOfInput", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_unexpectedEndOfInput);
			}
		}

		/// <summary>
		/// Sealed wrapper for the chunked Java sink. Because it cannot be subclassed, its methods
		/// call Java virtually, carry an empty connector string and have no callback path. The
		/// internal constructor means instances exist only by wrapping Java references from inside
		/// this assembly.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/meldevel/okhttp/internal/http/HttpConnection$ChunkedSink", DoNotGenerateAcw=true)]
		public sealed class ChunkedSink : global::Java.Lang.Object, global::MeldeVel.Okios.ISink, global::Java.IO.ICloseable {
			internal new static IntPtr java_class_handle;
			/// <summary>
			/// In the Java class name, the $ is how JNI spells a nested class. This cache is
			/// separate from the outer class's cache and from every other nested wrapper's cache.
			/// </summary>
			internal new static IntPtr class_ref { 
				get { return JNIEnv.FindClass ("com/meldevel/okhttp/internal/http/HttpConnection$ChunkedSink", ref java_class_handle); }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ChunkedSink); }
			}

			/// <summary>
			/// Internal, so only code in this assembly can wrap a Java reference as this type.
			/// </summary>
			internal ChunkedSink (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Method IDs are cached per wrapper class. ChunkedSink and FixedLengthSink therefore
			/// each look up close on their own, even though the signatures match.
			/// </summary>
			static IntPtr id_close;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.ChunkedSink']/method[@name='close' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("close", "()V", "")]
			public unsafe void Close ()
			{
				if (id_close == IntPtr.Zero)
					id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
				// Dispatches through the Java object's own close. The managed side keeps no closed
				// state, so repeated Close calls get whatever the Java close does each time.
				JNIEnv.CallVoidMethod  (Handle, id_close);
			}

			static IntPtr id_flush;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.ChunkedSink']/method[@name='flush' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("flush", "()V", "")]
			public unsafe void Flush ()
			{
				if (id_flush == IntPtr.Zero)
					id_flush = JNIEnv.GetMethodID (class_ref, "flush", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_flush);
			}

			static IntPtr id_timeout;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.ChunkedSink']/method[@name='timeout' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("timeout", "()Lokio/Timeout;", "")]
			public unsafe global::MeldeVel.Okios.Timeout Timeout ()
			{
				if (id_timeout == IntPtr.Zero)
					id_timeout = JNIEnv.GetMethodID (class_ref, "timeout", "()Lokio/Timeout;");
				// The Java call returns a local reference to a Timeout. TransferLocalRef lets the
				// new wrapper take it over, so no explicit DeleteLocalRef is needed here.
				return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.Timeout> (JNIEnv.CallObjectMethod  (Handle, id_timeout), JniHandleOwnership.TransferLocalRef);
			}

			static IntPtr id_write_Lokio_Buffer_J;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.ChunkedSink']/method[@name='write' and count(parameter)=2 and parameter[1][@type='Buffer'] and parameter[2][@type='long']]"
			[global::Android.Runtime.RegisterAttribute ("write", "(Lokio/Buffer;J)V", "")]
			public unsafe void Write (global::MeldeVel.Okios.OkBuffer p0, long p1)
			{
				if (id_write_Lokio_Buffer_J == IntPtr.Zero)
					id_write_Lokio_Buffer_J = JNIEnv.GetMethodID (class_ref, "write", "(Lokio/Buffer;J)V");
				// The buffer is passed by handle, so its bytes stay in the Java buffer. p1 crosses
				// as a 64-bit JNI long without conversion.
				JNIEnv.CallVoidMethod  (Handle, id_write_Lokio_Buffer_J, new JValue (p0), new JValue (p1));
			}
		}

		/// <summary>
		/// Overridable wrapper for the chunked Java source; it extends AbstractSource and
		/// implements Source and Closeable. Each of close, read and timeout has a static callback
		/// and a handler getter, so a managed subclass's override can answer Java calls. The
		/// virtual method itself reaches the Java implementation.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/meldevel/okhttp/internal/http/HttpConnection$ChunkedSource", DoNotGenerateAcw=true)]
		public class ChunkedSource : global::MeldeVel.OkHttp.Internal_.HttpConnection.AbstractSource, global::MeldeVel.Okios.ISource, global::Java.IO.ICloseable {
			internal new static IntPtr java_class_handle;
			internal new static IntPtr class_ref { 
				get { return JNIEnv.FindClass ("com/meldevel/okhttp/internal/http/HttpConnection$ChunkedSource", ref java_class_handle); }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ChunkedSource); }
			}

			/// <summary>
			/// Protected, with no public constructor, so a ChunkedSource exists only by wrapping an
			/// existing Java reference or through a subclass that passes one along.
			/// </summary>
			protected ChunkedSource (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Holds the callback delegate once built. It is created lazily because it is needed
			/// only when the runtime registers a managed subclass's close override with Java.
			/// </summary>
			static Delegate cb_close;
#pragma warning disable 0169
			/// <summary>
			/// Named by the third argument of close's Register attribute, which is how the runtime
			/// finds it; nothing in this class calls it directly.
			/// </summary>
			static Delegate GetCloseHandler ()
			{
				// JNINativeWrapper.CreateDelegate wraps n_Close so that an exception thrown in
				// managed code is caught at the JNI boundary and does not unwind through Java
				// frames.
				if (cb_close == null)
					cb_close = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Close);
				return cb_close;
			}

			/// <summary>
			/// Entry point Java uses when close is invoked on a Java object backed by a managed
			/// subclass. It looks up the managed instance and calls its virtual Close, which
			/// reaches the override.
			/// </summary>
			static void n_Close (IntPtr jnienv, IntPtr native__this)
			{
				// DoNotTransfer because native__this belongs to the calling JNI frame. Taking
				// ownership here would release a reference that Java still uses.
				global::MeldeVel.OkHttp.Internal_.HttpConnection.ChunkedSource @__this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.HttpConnection.ChunkedSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				@__this.Close ();
			}
#pragma warning restore 0169

			static IntPtr id_close;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.ChunkedSource']/method[@name='close' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("close", "()V", "GetCloseHandler")]
			public virtual unsafe void Close ()
			{
				if (id_close == IntPtr.Zero)
					id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
				// For an instance whose type is exactly ChunkedSource, the virtual call is
				// correct. For a managed subclass, a virtual Java call would land on the
				// subclass's Java peer, go back through n_Close into the override, and loop
				// forever if that override calls base.Close. The nonvirtual call runs Java's
				// ChunkedSource.close itself.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_close);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "close", "()V"));
			}

			static Delegate cb_read_Lokio_Buffer_J;
#pragma warning disable 0169
			static Delegate GetRead_Lokio_Buffer_JHandler ()
			{
				// The Func type mirrors the JNI shape of read: environment, this, buffer handle
				// and a long in, a long out.
				if (cb_read_Lokio_Buffer_J == null)
					cb_read_Lokio_Buffer_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, long>) n_Read_Lokio_Buffer_J);
				return cb_read_Lokio_Buffer_J;
			}

			/// <summary>
			/// Called from Java when read runs on a managed subclass instance. Both the object and
			/// the buffer are wrapped without taking ownership, and the long that the managed Read
			/// returns goes back to Java unchanged.
			/// </summary>
			static long n_Read_Lokio_Buffer_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
			{
				global::MeldeVel.OkHttp.Internal_.HttpConnection.ChunkedSource @__this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.HttpConnection.ChunkedSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// This wrapper fronts the same Java buffer the caller passed, so bytes the
				// override adds to p0 are visible to the Java caller afterwards.
				global::MeldeVel.Okios.OkBuffer p0 = global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.OkBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
				long __ret = @__this.Read (p0, p1);
				return __ret;
			}
#pragma warning restore 0169

			static IntPtr id_read_Lokio_Buffer_J;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.ChunkedSource']/method[@name='read' and count(parameter)=2 and parameter[1][@type='Buffer'] and parameter[2][@type='long']]"
			[global::Android.Runtime.RegisterAttribute ("read", "(Lokio/Buffer;J)J", "GetRead_Lokio_Buffer_JHandler")]
			public virtual unsafe long Read (global::MeldeVel.Okios.OkBuffer p0, long p1)
			{
				if (id_read_Lokio_Buffer_J == IntPtr.Zero)
					id_read_Lokio_Buffer_J = JNIEnv.GetMethodID (class_ref, "read", "(Lokio/Buffer;J)J");
				// Same split as Close: a subclass reaches Java's own read nonvirtually. In that
				// branch the method ID is looked up against ThresholdClass on every call rather
				// than taken from id_read_Lokio_Buffer_J.
				if (GetType () == ThresholdType)
					return JNIEnv.CallLongMethod  (Handle, id_read_Lokio_Buffer_J, new JValue (p0), new JValue (p1));
				else
					return JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "read", "(Lokio/Buffer;J)J"), new JValue (p0), new JValue (p1));
			}

			static Delegate cb_timeout;
#pragma warning disable 0169
			static Delegate GetTimeoutHandler ()
			{
				if (cb_timeout == null)
					cb_timeout = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Timeout);
				return cb_timeout;
			}

			/// <summary>
			/// Returns a new local reference to the Timeout so Java gets a usable handle. JNI frees
			/// local references when the native call returns, so nothing leaks per call.
			/// </summary>
			static IntPtr n_Timeout (IntPtr jnienv, IntPtr native__this)
			{
				global::MeldeVel.OkHttp.Internal_.HttpConnection.ChunkedSource @__this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.HttpConnection.ChunkedSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (@__this.Timeout ());
			}
#pragma warning restore 0169

			static IntPtr id_timeout;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.ChunkedSource']/method[@name='timeout' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("timeout", "()Lokio/Timeout;", "GetTimeoutHandler")]
			public virtual unsafe global::MeldeVel.Okios.Timeout Timeout ()
			{
				if (id_timeout == IntPtr.Zero)
					id_timeout = JNIEnv.GetMethodID (class_ref, "timeout", "()Lokio/Timeout;");
				// An exact ChunkedSource takes the cached ID. A subclass resolves timeout on
				// ThresholdClass and calls it nonvirtually, so its own override is not re-entered
				// through Java.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.Timeout> (JNIEnv.CallObjectMethod  (Handle, id_timeout), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.Timeout> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "timeout", "()Lokio/Timeout;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same shape as ChunkedSink but bound to the fixed-length Java sink class. It is sealed
		/// with an internal constructor, so it has no subclass path and every call is a direct
		/// virtual JNI call.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/meldevel/okhttp/internal/http/HttpConnection$FixedLengthSink", DoNotGenerateAcw=true)]
		public sealed class FixedLengthSink : global::Java.Lang.Object, global::MeldeVel.Okios.ISink, global::Java.IO.ICloseable {
			internal new static IntPtr java_class_handle;
			internal new static IntPtr class_ref { 
				get { return JNIEnv.FindClass ("com/meldevel/okhttp/internal/http/HttpConnection$FixedLengthSink", ref java_class_handle); }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (FixedLengthSink); }
			}

			/// <summary>
			/// Internal, so managed code outside this assembly cannot wrap a raw reference as this
			/// type.
			/// </summary>
			internal FixedLengthSink (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			static IntPtr id_close;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.FixedLengthSink']/method[@name='close' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("close", "()V", "")]
			public unsafe void Close ()
			{
				if (id_close == IntPtr.Zero)
					id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_close);
			}

			static IntPtr id_flush;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.FixedLengthSink']/method[@name='flush' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("flush", "()V", "")]
			public unsafe void Flush ()
			{
				if (id_flush == IntPtr.Zero)
					id_flush = JNIEnv.GetMethodID (class_ref, "flush", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_flush);
			}

			static IntPtr id_timeout;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.FixedLengthSink']/method[@name='timeout' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("timeout", "()Lokio/Timeout;", "")]
			public unsafe global::MeldeVel.Okios.Timeout Timeout ()
			{
				if (id_timeout == IntPtr.Zero)
					id_timeout = JNIEnv.GetMethodID (class_ref, "timeout", "()Lokio/Timeout;");
				return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.Timeout> (JNIEnv.CallObjectMethod  (Handle, id_timeout), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Cached apart from ChunkedSink's write ID, because a method ID is valid only for the
			/// class it was looked up on and that class's subclasses.
			/// </summary>
			static IntPtr id_write_Lokio_Buffer_J;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.FixedLengthSink']/method[@name='write' and count(parameter)=2 and parameter[1][@type='Buffer'] and parameter[2][@type='long']]"
			[global::Android.Runtime.RegisterAttribute ("write", "(Lokio/Buffer;J)V", "")]
			public unsafe void Write (global::MeldeVel.Okios.OkBuffer p0, long p1)
			{
				if (id_write_Lokio_Buffer_J == IntPtr.Zero)
					id_write_Lokio_Buffer_J = JNIEnv.GetMethodID (class_ref, "write", "(Lokio/Buffer;J)V");
				// Like ChunkedSink.Write, only the buffer handle and count cross JNI; the Java
				// sink decides how much of the buffer it consumes.
				JNIEnv.CallVoidMethod  (Handle, id_write_Lokio_Buffer_J, new JValue (p0), new JValue (p1));
			}
		}

		/// <summary>
		/// Overridable wrapper for the fixed-length Java source. Unlike the other two sources it
		/// also has a public constructor, so managed code can create the Java object, passing the
		/// enclosing connection first.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/meldevel/okhttp/internal/http/HttpConnection$FixedLengthSource", DoNotGenerateAcw=true)]
		public class FixedLengthSource : global::MeldeVel.OkHttp.Internal_.HttpConnection.AbstractSource, global::MeldeVel.Okios.ISource, global::Java.IO.ICloseable {
			internal new static IntPtr java_class_handle;
			internal new static IntPtr class_ref { 
				get { return JNIEnv.FindClass ("com/meldevel/okhttp/internal/http/HttpConnection$FixedLengthSource", ref java_class_handle); }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (FixedLengthSource); }
			}

			protected FixedLengthSource (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Cached ID of the three-argument Java constructor. The leading HttpConnection
			/// parameter is the enclosing instance, which a Java inner-class constructor always
			/// takes first.
			/// </summary>
			static IntPtr id_ctor_Lcom_meldevel_okhttp_internal_http_HttpConnection_Lcom_meldevel_okhttp_internal_http_CacheRequest_J;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.FixedLengthSource']/constructor[@name='HttpConnection.FixedLengthSource' and count(parameter)=3 and parameter[1][@type='com.meldevel.okhttp.internal.http.HttpConnection'] and parameter[2][@type='com.meldevel.okhttp.internal.http.CacheRequest'] and parameter[3][@type='long']]"
			[global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/meldevel/okhttp/internal/http/HttpConnection;Lcom/meldevel/okhttp/internal/http/CacheRequest;J)V", "")]
			public unsafe FixedLengthSource (global::MeldeVel.OkHttp.Internal_.HttpConnection __self, global::MeldeVel.OkHttp.Internal_.ICacheRequest p1, long p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The base call starts with no handle. A non-zero handle here means the runtime
				// already attached a Java object, as when Java itself constructs a managed
				// subclass, and creating another would leave two Java objects for one wrapper.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass needs an instance of its own Java type, not
				// FixedLengthSource, so that Java can reach its overrides. StartCreateInstance
				// therefore takes the managed type and a signature built at run time.
				if (GetType () != typeof (FixedLengthSource)) {
					// SetHandle runs before FinishCreateInstance, so the wrapper is already tied
					// to the new Java object if the Java constructor calls back into overridden
					// methods.
					SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";Lcom/meldevel/okhttp/internal/http/CacheRequest;J)V", new JValue (__self), new JValue (p1), new JValue (p2)),
						JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor on the allocated object with the same three
					// arguments that were used to allocate it.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";Lcom/meldevel/okhttp/internal/http/CacheRequest;J)V", new JValue (__self), new JValue (p1), new JValue (p2));
					// Returning here keeps the exact-type path below from allocating a second Java
					// object.
					return;
				}

				// Exact type: the cached constructor ID on the known class is enough, with no
				// run-time signature building.
				if (id_ctor_Lcom_meldevel_okhttp_internal_http_HttpConnection_Lcom_meldevel_okhttp_internal_http_CacheRequest_J == IntPtr.Zero)
					id_ctor_Lcom_meldevel_okhttp_internal_http_HttpConnection_Lcom_meldevel_okhttp_internal_http_CacheRequest_J = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/meldevel/okhttp/internal/http/HttpConnection;Lcom/meldevel/okhttp/internal/http/CacheRequest;J)V");
				// With TransferLocalRef, SetHandle swaps the local reference from
				// StartCreateInstance for one the wrapper keeps for its lifetime.
				SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_meldevel_okhttp_internal_http_HttpConnection_Lcom_meldevel_okhttp_internal_http_CacheRequest_J, new JValue (__self), new JValue (p1), new JValue (p2)),
					JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_meldevel_okhttp_internal_http_HttpConnection_Lcom_meldevel_okhttp_internal_http_CacheRequest_J, new JValue (__self), new JValue (p1), new JValue (p2));
			}

			static Delegate cb_close;
#pragma warning disable 0169
			static Delegate GetCloseHandler ()
			{
				if (cb_close == null)
					cb_close = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Close);
				return cb_close;
			}

			/// <summary>
			/// Java-to-managed bridge for close on a subclass instance; it follows the same
			/// lookup-then-virtual-call route as ChunkedSource's n_Close, using this class's types.
			/// </summary>
			static void n_Close (IntPtr jnienv, IntPtr native__this)
			{
				global::MeldeVel.OkHttp.Internal_.HttpConnection.FixedLengthSource @__this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.HttpConnection.FixedLengthSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				@__this.Close ();
			}
#pragma warning restore 0169

			static IntPtr id_close;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.FixedLengthSource']/method[@name='close' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("close", "()V", "GetCloseHandler")]
			public virtual unsafe void Close ()
			{
				if (id_close == IntPtr.Zero)
					id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
				// For a subclass, Java's FixedLengthSource.close is called nonvirtually, so
				// base.Close from an override ends in Java instead of coming back through n_Close.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_close);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "close", "()V"));
			}

			static Delegate cb_read_Lokio_Buffer_J;
#pragma warning disable 0169
			static Delegate GetRead_Lokio_Buffer_JHandler ()
			{
				if (cb_read_Lokio_Buffer_J == null)
					cb_read_Lokio_Buffer_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, long>) n_Read_Lokio_Buffer_J);
				return cb_read_Lokio_Buffer_J;
			}

			/// <summary>
			/// Wraps the Java object and the buffer without owning either reference, then returns
			/// the override's long result straight to Java.
			/// </summary>
			static long n_Read_Lokio_Buffer_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
			{
				global::MeldeVel.OkHttp.Internal_.HttpConnection.FixedLengthSource @__this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.HttpConnection.FixedLengthSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::MeldeVel.Okios.OkBuffer p0 = global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.OkBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
				long __ret = @__this.Read (p0, p1);
				return __ret;
			}
#pragma warning restore 0169

			static IntPtr id_read_Lokio_Buffer_J;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.FixedLengthSource']/method[@name='read' and count(parameter)=2 and parameter[1][@type='Buffer'] and parameter[2][@type='long']]"
			[global::Android.Runtime.RegisterAttribute ("read", "(Lokio/Buffer;J)J", "GetRead_Lokio_Buffer_JHandler")]
			public virtual unsafe long Read (global::MeldeVel.Okios.OkBuffer p0, long p1)
			{
				if (id_read_Lokio_Buffer_J == IntPtr.Zero)
					id_read_Lokio_Buffer_J = JNIEnv.GetMethodID (class_ref, "read", "(Lokio/Buffer;J)J");
				// An exact instance uses the cached ID. A subclass looks up read on ThresholdClass
				// each call and invokes it nonvirtually.
				if (GetType () == ThresholdType)
					return JNIEnv.CallLongMethod  (Handle, id_read_Lokio_Buffer_J, new JValue (p0), new JValue (p1));
				else
					return JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "read", "(Lokio/Buffer;J)J"), new JValue (p0), new JValue (p1));
			}

			static Delegate cb_timeout;
#pragma warning disable 0169
			static Delegate GetTimeoutHandler ()
			{
				if (cb_timeout == null)
					cb_timeout = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Timeout);
				return cb_timeout;
			}

			/// <summary>
			/// ToLocalJniHandle gives Java its own local reference to the managed Timeout's Java
			/// object; the JNI frame frees it on return.
			/// </summary>
			static IntPtr n_Timeout (IntPtr jnienv, IntPtr native__this)
			{
				global::MeldeVel.OkHttp.Internal_.HttpConnection.FixedLengthSource @__this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.HttpConnection.FixedLengthSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (@__this.Timeout ());
			}
#pragma warning restore 0169

			static IntPtr id_timeout;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.FixedLengthSource']/method[@name='timeout' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("timeout", "()Lokio/Timeout;", "GetTimeoutHandler")]
			public virtual unsafe global::MeldeVel.Okios.Timeout Timeout ()
			{
				if (id_timeout == IntPtr.Zero)
					id_timeout = JNIEnv.GetMethodID (class_ref, "timeout", "()Lokio/Timeout;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.Timeout> (JNIEnv.CallObjectMethod  (Handle, id_timeout), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.Timeout> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "timeout", "()Lokio/Timeout;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Third source wrapper, bound to the Java UnknownLengthSource class. It follows
		/// ChunkedSource's close, read and timeout pattern and has only a protected constructor.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/meldevel/okhttp/internal/http/HttpConnection$UnknownLengthSource", DoNotGenerateAcw=true)]
		public class UnknownLengthSource : global::MeldeVel.OkHttp.Internal_.HttpConnection.AbstractSource, global::MeldeVel.Okios.ISource, global::Java.IO.ICloseable {
			internal new static IntPtr java_class_handle;
			internal new static IntPtr class_ref { 
				get { return JNIEnv.FindClass ("com/meldevel/okhttp/internal/http/HttpConnection$UnknownLengthSource", ref java_class_handle); }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (UnknownLengthSource); }
			}

			protected UnknownLengthSource (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			static Delegate cb_close;
#pragma warning disable 0169
			static Delegate GetCloseHandler ()
			{
				if (cb_close == null)
					cb_close = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Close);
				return cb_close;
			}

			/// <summary>
			/// Lets Java reach a managed override of close; the instance is found from native__this
			/// without taking ownership.
			/// </summary>
			static void n_Close (IntPtr jnienv, IntPtr native__this)
			{
				global::MeldeVel.OkHttp.Internal_.HttpConnection.UnknownLengthSource @__this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.HttpConnection.UnknownLengthSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				@__this.Close ();
			}
#pragma warning restore 0169

			static IntPtr id_close;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.UnknownLengthSource']/method[@name='close' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("close", "()V", "GetCloseHandler")]
			public virtual unsafe void Close ()
			{
				if (id_close == IntPtr.Zero)
					id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
				// As in the other sources, the nonvirtual branch prevents an override that calls
				// base.Close from looping back into itself through Java.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_close);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "close", "()V"));
			}

			static Delegate cb_read_Lokio_Buffer_J;
#pragma warning disable 0169
			static Delegate GetRead_Lokio_Buffer_JHandler ()
			{
				if (cb_read_Lokio_Buffer_J == null)
					cb_read_Lokio_Buffer_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, long>) n_Read_Lokio_Buffer_J);
				return cb_read_Lokio_Buffer_J;
			}

			/// <summary>
			/// Bridges Java's read on a subclass instance to the managed Read; the returned count
			/// passes through untouched.
			/// </summary>
			static long n_Read_Lokio_Buffer_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
			{
				global::MeldeVel.OkHttp.Internal_.HttpConnection.UnknownLengthSource @__this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.HttpConnection.UnknownLengthSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::MeldeVel.Okios.OkBuffer p0 = global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.OkBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
				long __ret = @__this.Read (p0, p1);
				return __ret;
			}
#pragma warning restore 0169

			static IntPtr id_read_Lokio_Buffer_J;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.UnknownLengthSource']/method[@name='read' and count(parameter)=2 and parameter[1][@type='Buffer'] and parameter[2][@type='long']]"
			[global::Android.Runtime.RegisterAttribute ("read", "(Lokio/Buffer;J)J", "GetRead_Lokio_Buffer_JHandler")]
			public virtual unsafe long Read (global::MeldeVel.Okios.OkBuffer p0, long p1)
			{
				if (id_read_Lokio_Buffer_J == IntPtr.Zero)
					id_read_Lokio_Buffer_J = JNIEnv.GetMethodID (class_ref, "read", "(Lokio/Buffer;J)J");
				// An exact UnknownLengthSource uses the cached ID. A subclass resolves read on
				// ThresholdClass at each call and calls it nonvirtually.
				if (GetType () == ThresholdType)
					return JNIEnv.CallLongMethod  (Handle, id_read_Lokio_Buffer_J, new JValue (p0), new JValue (p1));
				else
					return JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "read", "(Lokio/Buffer;J)J"), new JValue (p0), new JValue (p1));
			}

			static Delegate cb_timeout;
#pragma warning disable 0169
			static Delegate GetTimeoutHandler ()
			{
				if (cb_timeout == null)
					cb_timeout = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Timeout);
				return cb_timeout;
			}

			static IntPtr n_Timeout (IntPtr jnienv, IntPtr native__this)
			{
				global::MeldeVel.OkHttp.Internal_.HttpConnection.UnknownLengthSource @__this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.HttpConnection.UnknownLengthSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Converts the override's Timeout into a local JNI handle for Java to use during
				// the call.
				return JNIEnv.ToLocalJniHandle (@__this.Timeout ());
			}
#pragma warning restore 0169

			static IntPtr id_timeout;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection.UnknownLengthSource']/method[@name='timeout' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute ("timeout", "()Lokio/Timeout;", "GetTimeoutHandler")]
			public virtual unsafe global::MeldeVel.Okios.Timeout Timeout ()
			{
				if (id_timeout == IntPtr.Zero)
					id_timeout = JNIEnv.GetMethodID (class_ref, "timeout", "()Lokio/Timeout;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.Timeout> (JNIEnv.CallObjectMethod  (Handle, id_timeout), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.Timeout> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "timeout", "()Lokio/Timeout;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The outer class's own cache. The nested wrappers do not share it because each declares
		/// its own hidden copy.
		/// </summary>
		internal new static IntPtr java_class_handle;
		internal new static IntPtr class_ref { 
			get { return JNIEnv.FindClass ("com/meldevel/okhttp/internal/http/HttpConnection", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (HttpConnection); }
		}

		/// <summary>
		/// Wraps an existing Java connection. It is internal, so outside code creates one only
		/// through the public constructor below.
		/// </summary>
		internal HttpConnection (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached ID of the constructor that takes a pool, a connection and a socket.
		/// </summary>
		static IntPtr id_ctor_Lcom_meldevel_okhttp_ConnectionPool_Lcom_meldevel_okhttp_Connection_Ljava_net_Socket_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/constructor[@name='HttpConnection' and count(parameter)=3 and parameter[1][@type='com.meldevel.okhttp.ConnectionPool'] and parameter[2][@type='com.meldevel.okhttp.Connection'] and parameter[3][@type='java.net.Socket']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/meldevel/okhttp/ConnectionPool;Lcom/meldevel/okhttp/Connection;Ljava/net/Socket;)V", "")]
		public unsafe HttpConnection (global::MeldeVel.OkHttp.ConnectionPool p0, global::MeldeVel.OkHttp.Connection p1, global::Java.Net.Socket p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the runtime bound this wrapper, so no second Java
			// connection is made.
			if (Handle != IntPtr.Zero)
				return;

			if (GetType () != typeof (HttpConnection)) {
				SetHandle (
					JNIEnv.StartCreateInstance (GetType (), "(Lcom/meldevel/okhttp/ConnectionPool;Lcom/meldevel/okhttp/Connection;Ljava/net/Socket;)V", new JValue (p0), new JValue (p1), new JValue (p2)),
					JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/meldevel/okhttp/ConnectionPool;Lcom/meldevel/okhttp/Connection;Ljava/net/Socket;)V", new JValue (p0), new JValue (p1), new JValue (p2));
				return;
			}

			// Signature: a ConnectionPool, a Connection and a java.net.Socket in, void out, as
			// every Java constructor returns.
			if (id_ctor_Lcom_meldevel_okhttp_ConnectionPool_Lcom_meldevel_okhttp_Connection_Ljava_net_Socket_ == IntPtr.Zero)
				id_ctor_Lcom_meldevel_okhttp_ConnectionPool_Lcom_meldevel_okhttp_Connection_Ljava_net_Socket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/meldevel/okhttp/ConnectionPool;Lcom/meldevel/okhttp/Connection;Ljava/net/Socket;)V");
			// Two steps in a fixed order: allocate and bind the handle, then run the Java
			// constructor in FinishCreateInstance.
			SetHandle (
				JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_meldevel_okhttp_ConnectionPool_Lcom_meldevel_okhttp_Connection_Ljava_net_Socket_, new JValue (p0), new JValue (p1), new JValue (p2)),
				JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_meldevel_okhttp_ConnectionPool_Lcom_meldevel_okhttp_Connection_Ljava_net_Socket_, new JValue (p0), new JValue (p1), new JValue (p2));
		}

		static IntPtr id_bufferSize;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='bufferSize' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("bufferSize", "()J", "")]
		public unsafe long BufferSize ()
		{
			if (id_bufferSize == IntPtr.Zero)
				id_bufferSize = JNIEnv.GetMethodID (class_ref, "bufferSize", "()J");
			// Returns the Java method's result as a 64-bit long, with no managed-side adjustment.
			return JNIEnv.CallLongMethod  (Handle, id_bufferSize);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='isClosed' and count(parameter)=0]"
		public bool IsClosed {
			// Registered on the getter because Java declares isClosed as a no-argument method.
			// Each read of IsClosed makes a fresh JNI call, and nothing is cached on the managed
			// side.
			[global::Android.Runtime.RegisterAttribute ("isClosed", "()Z", "GetIsClosedHandler")]
			get {
				if (id_isClosed == IntPtr.Zero)
					id_isClosed = JNIEnv.GetMethodID (class_ref, "isClosed", "()Z");
				return JNIEnv.CallBooleanMethod  (Handle, id_isClosed);
			}
		}
		
		static IntPtr id_isClosed;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='isReadable' and count(parameter)=0]"
		public bool IsReadable {
			// Like IsClosed, queried anew on every access, so two reads can differ if the Java
			// object's state changes between them.
			[global::Android.Runtime.RegisterAttribute ("isReadable", "()Z", "GetIsReadableHandler")]
			get {
				if (id_isReadable == IntPtr.Zero)
					id_isReadable = JNIEnv.GetMethodID (class_ref, "isReadable", "()Z");
				return JNIEnv.CallBooleanMethod  (Handle, id_isReadable);
			}
		}
		
		static IntPtr id_isReadable;
		static IntPtr id_closeIfOwnedBy_Ljava_lang_Object_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='closeIfOwnedBy' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[global::Android.Runtime.RegisterAttribute ("closeIfOwnedBy", "(Ljava/lang/Object;)V", "")]
		public unsafe void CloseIfOwnedBy (global::Java.Lang.Object p0)
		{
			if (id_closeIfOwnedBy_Ljava_lang_Object_ == IntPtr.Zero)
				id_closeIfOwnedBy_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "closeIfOwnedBy", "(Ljava/lang/Object;)V");
			// p0 is passed by its Java handle, so Java receives a reference to the very object p0
			// wraps.
			JNIEnv.CallVoidMethod  (Handle, id_closeIfOwnedBy_Ljava_lang_Object_, new JValue (p0));
		}

		static IntPtr id_closeOnIdle;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='closeOnIdle' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("closeOnIdle", "()V", "")]
		public unsafe void CloseOnIdle ()
		{
			if (id_closeOnIdle == IntPtr.Zero)
				id_closeOnIdle = JNIEnv.GetMethodID (class_ref, "closeOnIdle", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_closeOnIdle);
		}

		/// <summary>
		/// Signature (Lokio/Source;I)Z: a source and an int in, a boolean out. p1 crosses as a
		/// 32-bit JNI int.
		/// </summary>
		static IntPtr id_discard_Lokio_Source_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='discard' and count(parameter)=2 and parameter[1][@type='Source'] and parameter[2][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("discard", "(Lokio/Source;I)Z", "")]
		public unsafe bool Discard (global::MeldeVel.Okios.ISource p0, int p1)
		{
			if (id_discard_Lokio_Source_I == IntPtr.Zero)
				id_discard_Lokio_Source_I = JNIEnv.GetMethodID (class_ref, "discard", "(Lokio/Source;I)Z");
			// The boolean result comes straight from Java with nothing to release.
			bool __ret = JNIEnv.CallBooleanMethod  (Handle, id_discard_Lokio_Source_I, new JValue (p0), new JValue (p1));
			return __ret;
		}

		static IntPtr id_emptyResponseBody;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='emptyResponseBody' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("emptyResponseBody", "()V", "")]
		public unsafe void EmptyResponseBody ()
		{
			if (id_emptyResponseBody == IntPtr.Zero)
				id_emptyResponseBody = JNIEnv.GetMethodID (class_ref, "emptyResponseBody", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_emptyResponseBody);
		}

		static IntPtr id_flush;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='flush' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("flush", "()V", "")]
		public unsafe void Flush ()
		{
			if (id_flush == IntPtr.Zero)
				id_flush = JNIEnv.GetMethodID (class_ref, "flush", "()V");
			// Cached ID and call for flush; unlike the sinks' Flush, this one belongs to the
			// connection itself.
			JNIEnv.CallVoidMethod  (Handle, id_flush);
		}

		static IntPtr id_newChunkedSink;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='newChunkedSink' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("newChunkedSink", "()Lokio/Sink;", "")]
		public unsafe global::MeldeVel.Okios.ISink NewChunkedSink ()
		{
			if (id_newChunkedSink == IntPtr.Zero)
				id_newChunkedSink = JNIEnv.GetMethodID (class_ref, "newChunkedSink", "()Lokio/Sink;");
			// GetObject takes over the returned local reference and hands back an ISink wrapper
			// for the Java sink.
			return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ISink> (JNIEnv.CallObjectMethod  (Handle, id_newChunkedSink), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_newChunkedSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_Lcom_meldevel_okhttp_internal_http_HttpEngine_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='newChunkedSource' and count(parameter)=2 and parameter[1][@type='com.meldevel.okhttp.internal.http.CacheRequest'] and parameter[2][@type='com.meldevel.okhttp.internal.http.HttpEngine']]"
		[global::Android.Runtime.RegisterAttribute ("newChunkedSource", "(Lcom/meldevel/okhttp/internal/http/CacheRequest;Lcom/meldevel/okhttp/internal/http/HttpEngine;)Lokio/Source;", "")]
		public unsafe global::MeldeVel.Okios.ISource NewChunkedSource (global::MeldeVel.OkHttp.Internal_.ICacheRequest p0, global::MeldeVel.OkHttp.Internal_.HttpEngine p1)
		{
			if (id_newChunkedSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_Lcom_meldevel_okhttp_internal_http_HttpEngine_ == IntPtr.Zero)
				id_newChunkedSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_Lcom_meldevel_okhttp_internal_http_HttpEngine_ = JNIEnv.GetMethodID (class_ref, "newChunkedSource", "(Lcom/meldevel/okhttp/internal/http/CacheRequest;Lcom/meldevel/okhttp/internal/http/HttpEngine;)Lokio/Source;");
			// Both arguments pass as Java handles, and the returned Source reference is taken over
			// by the wrapper GetObject creates.
			global::MeldeVel.Okios.ISource __ret = global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ISource> (JNIEnv.CallObjectMethod  (Handle, id_newChunkedSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_Lcom_meldevel_okhttp_internal_http_HttpEngine_, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static IntPtr id_newFixedLengthSink_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='newFixedLengthSink' and count(parameter)=1 and parameter[1][@type='long']]"
		[global::Android.Runtime.RegisterAttribute ("newFixedLengthSink", "(J)Lokio/Sink;", "")]
		public unsafe global::MeldeVel.Okios.ISink NewFixedLengthSink (long p0)
		{
			if (id_newFixedLengthSink_J == IntPtr.Zero)
				id_newFixedLengthSink_J = JNIEnv.GetMethodID (class_ref, "newFixedLengthSink", "(J)Lokio/Sink;");
			// p0 crosses as a JNI long; the Java sink the method returns is wrapped as an ISink.
			return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ISink> (JNIEnv.CallObjectMethod  (Handle, id_newFixedLengthSink_J, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_newFixedLengthSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='newFixedLengthSource' and count(parameter)=2 and parameter[1][@type='com.meldevel.okhttp.internal.http.CacheRequest'] and parameter[2][@type='long']]"
		[global::Android.Runtime.RegisterAttribute ("newFixedLengthSource", "(Lcom/meldevel/okhttp/internal/http/CacheRequest;J)Lokio/Source;", "")]
		public unsafe global::MeldeVel.Okios.ISource NewFixedLengthSource (global::MeldeVel.OkHttp.Internal_.ICacheRequest p0, long p1)
		{
			if (id_newFixedLengthSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_J == IntPtr.Zero)
				id_newFixedLengthSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_J = JNIEnv.GetMethodID (class_ref, "newFixedLengthSource", "(Lcom/meldevel/okhttp/internal/http/CacheRequest;J)Lokio/Source;");
			global::MeldeVel.Okios.ISource __ret = global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ISource> (JNIEnv.CallObjectMethod  (Handle, id_newFixedLengthSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_J, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			// Takes a cache request and a long, and returns the Java Source wrapped as ISource,
			// which takes over the local reference.
			return __ret;
		}

		static IntPtr id_newUnknownLengthSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='newUnknownLengthSource' and count(parameter)=1 and parameter[1][@type='com.meldevel.okhttp.internal.http.CacheRequest']]"
		[global::Android.Runtime.RegisterAttribute ("newUnknownLengthSource", "(Lcom/meldevel/okhttp/internal/http/CacheRequest;)Lokio/Source;", "")]
		public unsafe global::MeldeVel.Okios.ISource NewUnknownLengthSource (global::MeldeVel.OkHttp.Internal_.ICacheRequest p0)
		{
			if (id_newUnknownLengthSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_ == IntPtr.Zero)
				id_newUnknownLengthSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_ = JNIEnv.GetMethodID (class_ref, "newUnknownLengthSource", "(Lcom/meldevel/okhttp/internal/http/CacheRequest;)Lokio/Source;");
			// Only a cache request is passed, with no length, unlike NewFixedLengthSource.
			global::MeldeVel.Okios.ISource __ret = global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ISource> (JNIEnv.CallObjectMethod  (Handle, id_newUnknownLengthSource_Lcom_meldevel_okhttp_internal_http_CacheRequest_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static IntPtr id_poolOnIdle;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='poolOnIdle' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("poolOnIdle", "()V", "")]
		public unsafe void PoolOnIdle ()
		{
			if (id_poolOnIdle == IntPtr.Zero)
				id_poolOnIdle = JNIEnv.GetMethodID (class_ref, "poolOnIdle", "()V");
			// No arguments and no result; any effect lives entirely in the Java object.
			JNIEnv.CallVoidMethod  (Handle, id_poolOnIdle);
		}

		static IntPtr id_readHeaders_Lcom_meldevel_okhttp_Headers_Builder_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='readHeaders' and count(parameter)=1 and parameter[1][@type='com.meldevel.okhttp.Headers.Builder']]"
		[global::Android.Runtime.RegisterAttribute ("readHeaders", "(Lcom/meldevel/okhttp/Headers$Builder;)V", "")]
		public unsafe void ReadHeaders (global::MeldeVel.OkHttp.Headers.Builder p0)
		{
			if (id_readHeaders_Lcom_meldevel_okhttp_Headers_Builder_ == IntPtr.Zero)
				id_readHeaders_Lcom_meldevel_okhttp_Headers_Builder_ = JNIEnv.GetMethodID (class_ref, "readHeaders", "(Lcom/meldevel/okhttp/Headers$Builder;)V");
			// The builder passes by handle, so headers Java adds are visible through the same
			// managed Headers.Builder afterwards.
			JNIEnv.CallVoidMethod  (Handle, id_readHeaders_Lcom_meldevel_okhttp_Headers_Builder_, new JValue (p0));
		}

		static IntPtr id_readResponse;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='readResponse' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("readResponse", "()Lcom/meldevel/okhttp/Response$Builder;", "")]
		public unsafe global::MeldeVel.OkHttp.Response.Builder ReadResponse ()
		{
			if (id_readResponse == IntPtr.Zero)
				id_readResponse = JNIEnv.GetMethodID (class_ref, "readResponse", "()Lcom/meldevel/okhttp/Response$Builder;");
			// The returned Response.Builder is a Java object; its wrapper takes over the local
			// reference from the call.
			return global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Response.Builder> (JNIEnv.CallObjectMethod  (Handle, id_readResponse), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setTimeouts_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='setTimeouts' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("setTimeouts", "(II)V", "")]
		public unsafe void SetTimeouts (int p0, int p1)
		{
			if (id_setTimeouts_II == IntPtr.Zero)
				id_setTimeouts_II = JNIEnv.GetMethodID (class_ref, "setTimeouts", "(II)V");
			// Both values cross as 32-bit JNI ints in the order given.
			JNIEnv.CallVoidMethod  (Handle, id_setTimeouts_II, new JValue (p0), new JValue (p1));
		}

		static IntPtr id_writeRequest_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='writeRequest' and count(parameter)=2 and parameter[1][@type='com.meldevel.okhttp.Headers'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.RegisterAttribute ("writeRequest", "(Lcom/meldevel/okhttp/Headers;Ljava/lang/String;)V", "")]
		public unsafe void WriteRequest (global::MeldeVel.OkHttp.Headers p0, string p1)
		{
			if (id_writeRequest_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_ == IntPtr.Zero)
				id_writeRequest_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "writeRequest", "(Lcom/meldevel/okhttp/Headers;Ljava/lang/String;)V");
			// A managed string cannot be passed as a JNI object, so NewString creates a Java
			// string held by a local reference.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JNIEnv.CallVoidMethod  (Handle, id_writeRequest_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_, new JValue (p0), new JValue (native_p1));
			// Deleted right after the call, since Java keeps its own reference to anything it
			// stores. Without the delete, repeated calls on a long-lived thread would keep piling
			// up local references.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static IntPtr id_writeRequestBody_Lcom_meldevel_okhttp_internal_http_RetryableSink_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='HttpConnection']/method[@name='writeRequestBody' and count(parameter)=1 and parameter[1][@type='com.meldevel.okhttp.internal.http.RetryableSink']]"
		[global::Android.Runtime.RegisterAttribute ("writeRequestBody", "(Lcom/meldevel/okhttp/internal/http/RetryableSink;)V", "")]
		public unsafe void WriteRequestBody (global::MeldeVel.OkHttp.Internal_.RetryableSink p0)
		{
			if (id_writeRequestBody_Lcom_meldevel_okhttp_internal_http_RetryableSink_ == IntPtr.Zero)
				id_writeRequestBody_Lcom_meldevel_okhttp_internal_http_RetryableSink_ = JNIEnv.GetMethodID (class_ref, "writeRequestBody", "(Lcom/meldevel/okhttp/internal/http/RetryableSink;)V");
			// The RetryableSink passes by its Java handle; nothing is returned.
			JNIEnv.CallVoidMethod  (Handle, id_writeRequestBody_Lcom_meldevel_okhttp_internal_http_RetryableSink_, new JValue (p0));
		}

	}
}
