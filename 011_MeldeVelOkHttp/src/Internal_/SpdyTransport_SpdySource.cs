/*
 * Lets managed code read from the Java SpdySource nested in SpdyTransport, and lets Java call back
 * into managed subclasses of it. Each of close, read and timeout has two parts: a managed method
 * that calls into Java, and a static n_ callback that Java reaches through the handler named in
 * the Register attribute. That callback finds the managed peer and calls the virtual method, so
 * overrides take part. Static delegate fields keep each callback alive and ensure it is built only
 * once.
 */
using System;
using Android.Runtime;

namespace MeldeVel.OkHttp.Internal_ {

	public sealed partial class SpdyTransport {

		[global::Android.Runtime.Register ("com/meldevel/okhttp/internal/http/SpdyTransport$SpdySource", DoNotGenerateAcw=true)]
		public class SpdySource : global::Java.Lang.Object, global::MeldeVel.Okios.ISource, global::Java.IO.ICloseable {
			internal static new IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/meldevel/okhttp/internal/http/SpdyTransport$SpdySource", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SpdySource); }
			}

			/// <summary>
			/// Wraps an existing Java SpdySource; there is no public constructor, so instances come
			/// from the Java side.
			/// </summary>
			protected SpdySource (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Each cb_ field holds its delegate in a static field so the delegate stays reachable
			/// while Java may still call it.
			/// </summary>
			static Delegate cb_close;
			static IntPtr id_close;
			#pragma warning disable 0169

			static Delegate GetCloseHandler ()
			{
				if (cb_close == null)
					cb_close = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Close);
				return cb_close;
			}

			/// <summary>
			/// Java passes its own reference, so the peer is fetched with DoNotTransfer and the
			/// reference stays with the caller.
			/// </summary>
			static void n_Close (IntPtr jnienv, IntPtr native__this)
			{
				global::MeldeVel.OkHttp.Internal_.SpdyTransport.SpdySource __this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.SpdyTransport.SpdySource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Close ();
			}
			#pragma warning restore 0169

			[global::Android.Runtime.RegisterAttribute ("close", "()V", "GetCloseHandler")]
			public virtual unsafe void Close ()
			{
				if (id_close == IntPtr.Zero)
					id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
				// When the object is exactly SpdySource, the call is an ordinary virtual call. A
				// managed subclass instead calls Java's close non-virtually, so an override that
				// calls base runs Java's code instead of dispatching back into itself.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_close);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "close", "()V"));
			}

			static Delegate cb_read_Lokio_Buffer_J;
			static IntPtr id_read_Lokio_Buffer_J;
			#pragma warning disable 0169

			static Delegate GetRead_Lokio_Buffer_JHandler ()
			{
				if (cb_read_Lokio_Buffer_J == null)
					cb_read_Lokio_Buffer_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, long>) n_Read_Lokio_Buffer_J);
				return cb_read_Lokio_Buffer_J;
			}

			/// <summary>
			/// p0 is Java's buffer and p1 the byte count requested. Both stay owned by Java, and
			/// the long from Read is returned to Java unchanged.
			/// </summary>
			static long n_Read_Lokio_Buffer_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
			{
				global::MeldeVel.OkHttp.Internal_.SpdyTransport.SpdySource __this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.SpdyTransport.SpdySource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::MeldeVel.Okios.OkBuffer p0 = global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.OkBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
				long __ret = __this.Read (p0, p1);
				return __ret;
			}
			#pragma warning restore 0169

			[global::Android.Runtime.RegisterAttribute ("read", "(Lokio/Buffer;J)J", "GetRead_Lokio_Buffer_JHandler")]
			public virtual unsafe long Read (global::MeldeVel.Okios.OkBuffer p0, long p1)
			{
				if (id_read_Lokio_Buffer_J == IntPtr.Zero)
					id_read_Lokio_Buffer_J = JNIEnv.GetMethodID (class_ref, "read", "(Lokio/Buffer;J)J");
				// Uses the same dispatch choice as Close, and the long from Java's read is
				// returned as it is.
				long __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallLongMethod  (Handle, id_read_Lokio_Buffer_J, new JValue (p0), new JValue (p1));
				else
					__ret = JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "read", "(Lokio/Buffer;J)J"), new JValue (p0), new JValue (p1));
				return __ret;
			}

			static Delegate cb_timeout;
			static IntPtr id_timeout;
			#pragma warning disable 0169

			static Delegate GetTimeoutHandler ()
			{
				if (cb_timeout == null)
					cb_timeout = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Timeout);
				return cb_timeout;
			}

			static IntPtr n_Timeout (IntPtr jnienv, IntPtr native__this)
			{
				global::MeldeVel.OkHttp.Internal_.SpdyTransport.SpdySource __this = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Internal_.SpdyTransport.SpdySource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The Timeout wrapper is handed back as a new local reference, which Java takes
				// over as the callback's return value.
				return JNIEnv.ToLocalJniHandle (__this.Timeout ());
			}
			#pragma warning restore 0169

			[global::Android.Runtime.RegisterAttribute ("timeout", "()Lokio/Timeout;", "GetTimeoutHandler")]
			public virtual unsafe global::MeldeVel.Okios.Timeout Timeout ()
			{
				if (id_timeout == IntPtr.Zero)
					id_timeout = JNIEnv.GetMethodID (class_ref, "timeout", "()Lokio/Timeout;");
				// Uses the same dispatch choice as Close; the Timeout returned by Java is wrapped
				// and takes over its local reference.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.Timeout> (JNIEnv.CallObjectMethod (Handle, id_timeout), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.Timeout> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "timeout", "()Lokio/Timeout;")), JniHandleOwnership.TransferLocalRef);
			}

		}
	}
}
