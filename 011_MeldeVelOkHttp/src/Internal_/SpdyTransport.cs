/*
 * Lets .NET code drive a Java SPDY transport object through JNI. The constructor creates the Java
 * peer and stores it in Handle, and every instance method then invokes the same-named Java method
 * on that peer. Each method looks up its Java method ID once, caches it in a static field, and
 * wraps any returned Java object as a managed peer that takes over the returned reference. Two
 * static helpers convert header blocks between managed lists of Header and Java Request or
 * Response builder objects, and they free the temporary JNI references they create. The Java
 * object's own state holds everything between calls; the managed side only keeps handles and
 * cached method IDs.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace MeldeVel.OkHttp.Internal_ {
	/// <java-name>
	/// com/meldevel/okhttp/internal/http/SpdyTransport
	/// </java-name>
	[global::Android.Runtime.Register ("com/meldevel/okhttp/internal/http/SpdyTransport", DoNotGenerateAcw=true)]
	public sealed partial class SpdyTransport : global::Java.Lang.Object, global::MeldeVel.OkHttp.Internal_.ITransport {
		/// <summary>
		/// Cached reference to the Java class; it stays zero until class_ref first resolves it.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Resolves the Java class by name on first use and stores it in java_class_handle, so
		/// later reads reuse that handle instead of searching by name again.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/meldevel/okhttp/internal/http/SpdyTransport", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// managed type this wrapper is bound to.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (SpdyTransport); }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether the wrapper takes over the given
		/// reference or only borrows it.
		/// </summary>
		internal SpdyTransport (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


		/// <summary>
		/// Method ID of the two-argument Java constructor, looked up on the first construction and
		/// reused afterwards.
		/// </summary>
		static IntPtr id_ctor_Lcom_meldevel_okhttp_internal_http_HttpEngine_Lcom_meldevel_okhttp_internal_spdy_SpdyConnection_;
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/meldevel/okhttp/internal/http/HttpEngine;Lcom/meldevel/okhttp/internal/spdy/SpdyConnection;)V", "")]
		public unsafe SpdyTransport (global::MeldeVel.OkHttp.Internal_.HttpEngine p0, global::MeldeVel.OkHttp.Internal_.Spdy.SpdyConnection p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java peer is already attached, so a second Java object is
			// not created.
			if (Handle != IntPtr.Zero)
				return;

			try {

				if (GetType () != typeof (SpdyTransport)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Lcom/meldevel/okhttp/internal/http/HttpEngine;Lcom/meldevel/okhttp/internal/spdy/SpdyConnection;)V", new JValue (p0), new JValue (p1)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/meldevel/okhttp/internal/http/HttpEngine;Lcom/meldevel/okhttp/internal/spdy/SpdyConnection;)V", new JValue (p0), new JValue (p1));
					return;
				}

				// The constructor ID is resolved against class_ref, so the lookup needs only the
				// class name and the constructor signature.
				if (id_ctor_Lcom_meldevel_okhttp_internal_http_HttpEngine_Lcom_meldevel_okhttp_internal_spdy_SpdyConnection_ == IntPtr.Zero)
					id_ctor_Lcom_meldevel_okhttp_internal_http_HttpEngine_Lcom_meldevel_okhttp_internal_spdy_SpdyConnection_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/meldevel/okhttp/internal/http/HttpEngine;Lcom/meldevel/okhttp/internal/spdy/SpdyConnection;)V");
				// Allocating the object and running its constructor are split so that the managed
				// wrapper owns the new handle before the Java constructor runs with p0 and p1.
				// TransferLocalRef makes the wrapper keep its own reference in place of the local
				// one.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_meldevel_okhttp_internal_http_HttpEngine_Lcom_meldevel_okhttp_internal_spdy_SpdyConnection_, new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_meldevel_okhttp_internal_http_HttpEngine_Lcom_meldevel_okhttp_internal_spdy_SpdyConnection_, new JValue (p0), new JValue (p1));
			} finally {
			}
		}


		/// <summary>
		/// Every static id_ field below follows the same rule: it is zero until the first call
		/// looks the Java method up by name and signature, and later calls reuse it.
		/// </summary>
		static IntPtr id_canReuseConnection;
		[global::Android.Runtime.RegisterAttribute ("canReuseConnection", "()Z", "")]
		public unsafe bool CanReuseConnection ()
		{
			if (id_canReuseConnection == IntPtr.Zero)
				id_canReuseConnection = JNIEnv.GetMethodID (class_ref, "canReuseConnection", "()Z");
			try {
				// Returns the Java boolean as is; nothing is cached, so each call asks the Java
				// object again.
				return JNIEnv.CallBooleanMethod  (Handle, id_canReuseConnection);
			} finally {
			}
		}


		static IntPtr id_createRequestBody_Lcom_meldevel_okhttp_Request_J;
		[global::Android.Runtime.RegisterAttribute ("createRequestBody", "(Lcom/meldevel/okhttp/Request;J)Lokio/Sink;", "")]
		public unsafe global::MeldeVel.Okios.ISink CreateRequestBody (global::MeldeVel.OkHttp.Request p0, long p1)
		{
			if (id_createRequestBody_Lcom_meldevel_okhttp_Request_J == IntPtr.Zero)
				id_createRequestBody_Lcom_meldevel_okhttp_Request_J = JNIEnv.GetMethodID (class_ref, "createRequestBody", "(Lcom/meldevel/okhttp/Request;J)Lokio/Sink;");
			try {
				// p1 is passed as a Java long, matching the J in the signature. The returned Sink
				// is wrapped with TransferLocalRef, so the wrapper takes over that reference.
				global::MeldeVel.Okios.ISink __ret = global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ISink> (JNIEnv.CallObjectMethod (Handle, id_createRequestBody_Lcom_meldevel_okhttp_Request_J, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
			}
		}


		static IntPtr id_disconnect_Lcom_meldevel_okhttp_internal_http_HttpEngine_;
		[global::Android.Runtime.RegisterAttribute ("disconnect", "(Lcom/meldevel/okhttp/internal/http/HttpEngine;)V", "")]
		public unsafe void Disconnect (global::MeldeVel.OkHttp.Internal_.HttpEngine p0)
		{
			if (id_disconnect_Lcom_meldevel_okhttp_internal_http_HttpEngine_ == IntPtr.Zero)
				id_disconnect_Lcom_meldevel_okhttp_internal_http_HttpEngine_ = JNIEnv.GetMethodID (class_ref, "disconnect", "(Lcom/meldevel/okhttp/internal/http/HttpEngine;)V");
			try {
				// Passes the Java reference behind p0 to the peer's disconnect method and returns
				// nothing.
				JNIEnv.CallVoidMethod  (Handle, id_disconnect_Lcom_meldevel_okhttp_internal_http_HttpEngine_, new JValue (p0));
			} finally {
			}
		}


		static IntPtr id_emptyTransferStream;
		[global::Android.Runtime.RegisterAttribute ("emptyTransferStream", "()V", "")]
		public unsafe void EmptyTransferStream ()
		{
			if (id_emptyTransferStream == IntPtr.Zero)
				id_emptyTransferStream = JNIEnv.GetMethodID (class_ref, "emptyTransferStream", "()V");
			try {
				// Takes no arguments and returns nothing; any effect stays inside the Java peer.
				JNIEnv.CallVoidMethod  (Handle, id_emptyTransferStream);
			} finally {
			}
		}

		/// <summary>
		/// Mirrors the Java constant DISCARD_STREAM_TIMEOUT_MILLIS. Because it is a C# const, its
		/// value 100 is copied into calling code at build time and does not follow a change on the
		/// Java side.
		/// </summary>
		public static class InterfaceConsts {

			/// <java-name>
			/// DISCARD_STREAM_TIMEOUT_MILLIS
			/// </java-name>
			[global::Android.Runtime.RegisterAttribute ("DISCARD_STREAM_TIMEOUT_MILLIS")]
			public const int DiscardStreamTimeoutMillis = (int) 100;
		}


		static IntPtr id_flushRequest;
		[global::Android.Runtime.RegisterAttribute ("flushRequest", "()V", "")]
		public unsafe void FlushRequest ()
		{
			if (id_flushRequest == IntPtr.Zero)
				id_flushRequest = JNIEnv.GetMethodID (class_ref, "flushRequest", "()V");
			try {
				// Calls flushRequest on the peer; any data already written through the sink from
				// CreateRequestBody is handled by the Java object.
				JNIEnv.CallVoidMethod  (Handle, id_flushRequest);
			} finally {
			}
		}


		static IntPtr id_getTransferStream_Lcom_meldevel_okhttp_internal_http_CacheRequest_;
		[global::Android.Runtime.RegisterAttribute ("getTransferStream", "(Lcom/meldevel/okhttp/internal/http/CacheRequest;)Lokio/Source;", "")]
		public unsafe global::MeldeVel.Okios.ISource GetTransferStream (global::MeldeVel.OkHttp.Internal_.ICacheRequest p0)
		{
			if (id_getTransferStream_Lcom_meldevel_okhttp_internal_http_CacheRequest_ == IntPtr.Zero)
				id_getTransferStream_Lcom_meldevel_okhttp_internal_http_CacheRequest_ = JNIEnv.GetMethodID (class_ref, "getTransferStream", "(Lcom/meldevel/okhttp/internal/http/CacheRequest;)Lokio/Source;");
			try {
				// p0 is passed to Java as the CacheRequest. The returned Source is wrapped with
				// TransferLocalRef, so no local reference is left behind.
				global::MeldeVel.Okios.ISource __ret = global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ISource> (JNIEnv.CallObjectMethod (Handle, id_getTransferStream_Lcom_meldevel_okhttp_internal_http_CacheRequest_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
			}
		}


		/// <summary>
		/// The static helpers call through class_ref instead of Handle, so they work without a
		/// SpdyTransport instance.
		/// </summary>
		static IntPtr id_readNameValueBlock_Ljava_util_List_Lcom_meldevel_okhttp_Protocol_;
		[global::Android.Runtime.RegisterAttribute ("readNameValueBlock", "(Ljava/util/List;Lcom/meldevel/okhttp/Protocol;)Lcom/meldevel/okhttp/Response$Builder;", "")]
		public static unsafe global::MeldeVel.OkHttp.Response.Builder ReadNameValueBlock (global::System.Collections.Generic.IList<global::MeldeVel.OkHttp.Internal_.Spdy.Header> p0, global::MeldeVel.OkHttp.Protocol p1)
		{
			if (id_readNameValueBlock_Ljava_util_List_Lcom_meldevel_okhttp_Protocol_ == IntPtr.Zero)
				id_readNameValueBlock_Ljava_util_List_Lcom_meldevel_okhttp_Protocol_ = JNIEnv.GetStaticMethodID (class_ref, "readNameValueBlock", "(Ljava/util/List;Lcom/meldevel/okhttp/Protocol;)Lcom/meldevel/okhttp/Response$Builder;");
			// Builds a Java list from the managed header list p0. This method owns that local
			// reference, which must stay valid until the Java call returns.
			IntPtr native_p0 = global::Android.Runtime.JavaList<global::MeldeVel.OkHttp.Internal_.Spdy.Header>.ToLocalJniHandle (p0);		
			try {
				global::MeldeVel.OkHttp.Response.Builder __ret = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Response.Builder> (JNIEnv.CallStaticObjectMethod  (class_ref, id_readNameValueBlock_Ljava_util_List_Lcom_meldevel_okhttp_Protocol_, new JValue (native_p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Freed in finally so the list reference is released even when the Java call
				// throws; Java has finished with it by this point.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}


		static IntPtr id_readResponseHeaders;
		[global::Android.Runtime.RegisterAttribute ("readResponseHeaders", "()Lcom/meldevel/okhttp/Response$Builder;", "")]
		public unsafe global::MeldeVel.OkHttp.Response.Builder ReadResponseHeaders ()
		{
			if (id_readResponseHeaders == IntPtr.Zero)
				id_readResponseHeaders = JNIEnv.GetMethodID (class_ref, "readResponseHeaders", "()Lcom/meldevel/okhttp/Response$Builder;");
			try {
				// Returns a Response builder wrapper that owns the reference returned by Java.
				global::MeldeVel.OkHttp.Response.Builder __ret = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Response.Builder> (JNIEnv.CallObjectMethod (Handle, id_readResponseHeaders), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
			}
		}


		static IntPtr id_releaseConnectionOnIdle;
		[global::Android.Runtime.RegisterAttribute ("releaseConnectionOnIdle", "()V", "")]
		public unsafe void ReleaseConnectionOnIdle ()
		{
			if (id_releaseConnectionOnIdle == IntPtr.Zero)
				id_releaseConnectionOnIdle = JNIEnv.GetMethodID (class_ref, "releaseConnectionOnIdle", "()V");
			try {
				// Calls releaseConnectionOnIdle on the peer with no arguments; the result of the
				// release lives entirely on the Java side.
				JNIEnv.CallVoidMethod  (Handle, id_releaseConnectionOnIdle);
			} finally {
			}
		}


		static IntPtr id_writeNameValueBlock_Lcom_meldevel_okhttp_Request_Lcom_meldevel_okhttp_Protocol_Ljava_lang_String_;
		[global::Android.Runtime.RegisterAttribute ("writeNameValueBlock", "(Lcom/meldevel/okhttp/Request;Lcom/meldevel/okhttp/Protocol;Ljava/lang/String;)Ljava/util/List;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::MeldeVel.OkHttp.Internal_.Spdy.Header> WriteNameValueBlock (global::MeldeVel.OkHttp.Request p0, global::MeldeVel.OkHttp.Protocol p1, string p2)
		{
			if (id_writeNameValueBlock_Lcom_meldevel_okhttp_Request_Lcom_meldevel_okhttp_Protocol_Ljava_lang_String_ == IntPtr.Zero)
				id_writeNameValueBlock_Lcom_meldevel_okhttp_Request_Lcom_meldevel_okhttp_Protocol_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "writeNameValueBlock", "(Lcom/meldevel/okhttp/Request;Lcom/meldevel/okhttp/Protocol;Ljava/lang/String;)Ljava/util/List;");
			// Turns p2 into a new Java string whose local reference lives only for the call below.
			IntPtr native_p2 = JNIEnv.NewString (p2);		
			try {
				// The Java List result becomes a managed IList of Header, and that wrapper takes
				// over the local reference.
				global::System.Collections.Generic.IList<global::MeldeVel.OkHttp.Internal_.Spdy.Header> __ret = global::Android.Runtime.JavaList<global::MeldeVel.OkHttp.Internal_.Spdy.Header>.FromJniHandle (JNIEnv.CallStaticObjectMethod  (class_ref, id_writeNameValueBlock_Lcom_meldevel_okhttp_Request_Lcom_meldevel_okhttp_Protocol_Ljava_lang_String_, new JValue (p0), new JValue (p1), new JValue (native_p2)), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Freed in finally so the string reference is released whether writeNameValueBlock
				// returns or throws.
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}


		static IntPtr id_writeRequestBody_Lcom_meldevel_okhttp_internal_http_RetryableSink_;
		[global::Android.Runtime.RegisterAttribute ("writeRequestBody", "(Lcom/meldevel/okhttp/internal/http/RetryableSink;)V", "")]
		public unsafe void WriteRequestBody (global::MeldeVel.OkHttp.Internal_.RetryableSink p0)
		{
			if (id_writeRequestBody_Lcom_meldevel_okhttp_internal_http_RetryableSink_ == IntPtr.Zero)
				id_writeRequestBody_Lcom_meldevel_okhttp_internal_http_RetryableSink_ = JNIEnv.GetMethodID (class_ref, "writeRequestBody", "(Lcom/meldevel/okhttp/internal/http/RetryableSink;)V");
			try {
				// Passes the Java reference behind p0, a RetryableSink, to the peer's
				// writeRequestBody.
				JNIEnv.CallVoidMethod  (Handle, id_writeRequestBody_Lcom_meldevel_okhttp_internal_http_RetryableSink_, new JValue (p0));
			} finally {
			}
		}


		static IntPtr id_writeRequestHeaders_Lcom_meldevel_okhttp_Request_;
		[global::Android.Runtime.RegisterAttribute ("writeRequestHeaders", "(Lcom/meldevel/okhttp/Request;)V", "")]
		public unsafe void WriteRequestHeaders (global::MeldeVel.OkHttp.Request p0)
		{
			if (id_writeRequestHeaders_Lcom_meldevel_okhttp_Request_ == IntPtr.Zero)
				id_writeRequestHeaders_Lcom_meldevel_okhttp_Request_ = JNIEnv.GetMethodID (class_ref, "writeRequestHeaders", "(Lcom/meldevel/okhttp/Request;)V");
			try {
				// Passes the Java Request behind p0 to the peer's writeRequestHeaders.
				JNIEnv.CallVoidMethod  (Handle, id_writeRequestHeaders_Lcom_meldevel_okhttp_Request_, new JValue (p0));
			} finally {
			}
		}

	}
}
