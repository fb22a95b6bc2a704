/*
 * Exposes static helpers and three string constants of a Java header utility class to managed code
 * by calling across JNI. Each member looks up its Java field or method ID the first time it runs
 * and caches it in a static IntPtr, where zero means the lookup has not happened yet. Arguments
 * are turned into JNI handles, the static Java member is called through class_ref, and results are
 * turned back into managed strings, wrappers or collections. Any local JNI reference created for
 * an argument is deleted once the call returns. The class is sealed and has only an internal
 * constructor, so callers use it only through its static members.
 */
using System;
using Android.Runtime;

namespace MeldeVel.OkHttp.Internal_ {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']"
	[global::Android.Runtime.Register ("com/meldevel/okhttp/internal/http/OkHeaders", DoNotGenerateAcw=true)]
	public sealed class OkHeaders : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/field[@name='RECEIVED_MILLIS']"
		[global::Android.Runtime.Register ("RECEIVED_MILLIS")]
		public static string ReceivedMillis {
			// The getter and setter share the cached field ID, so whichever runs first does the
			// lookup and the other reuses it.
			get {
				// A zero ID means the field has not been resolved yet. Two threads racing here
				// would both look up the same field and store the same ID.
				if (RECEIVED_MILLIS_jfieldId == IntPtr.Zero)
					RECEIVED_MILLIS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RECEIVED_MILLIS", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, RECEIVED_MILLIS_jfieldId);
				// TransferLocalRef hands the local reference returned by GetStaticObjectField to
				// GetString, which releases it after building the managed string, so no separate
				// DeleteLocalRef is needed here.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (RECEIVED_MILLIS_jfieldId == IntPtr.Zero)
					RECEIVED_MILLIS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RECEIVED_MILLIS", "Ljava/lang/String;");
				// NewString makes a new Java string as a local reference. It has to exist before
				// SetStaticField so that the field can point at it.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetStaticField (class_ref, RECEIVED_MILLIS_jfieldId, native_value);
				// The static field now holds its own reference to the string, so the local
				// reference is freed. Skipping this would fill the JNI local reference table if
				// the setter were called often on one thread.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Cached JNI field ID for RECEIVED_MILLIS. It stays zero until ReceivedMillis is first
		/// read or written.
		/// </summary>
		static IntPtr RECEIVED_MILLIS_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/field[@name='SELECTED_PROTOCOL']"
		[global::Android.Runtime.Register ("SELECTED_PROTOCOL")]
		public static string SelectedProtocol {
			get {
				// Same lazy lookup as ReceivedMillis, with its own cache because every field has a
				// separate ID.
				if (SELECTED_PROTOCOL_jfieldId == IntPtr.Zero)
					SELECTED_PROTOCOL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SELECTED_PROTOCOL", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SELECTED_PROTOCOL_jfieldId);
				// The local reference from the field read is released by GetString through
				// TransferLocalRef.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (SELECTED_PROTOCOL_jfieldId == IntPtr.Zero)
					SELECTED_PROTOCOL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SELECTED_PROTOCOL", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetStaticField (class_ref, SELECTED_PROTOCOL_jfieldId, native_value);
				// Frees the temporary Java string once the field has been set. The field keeps its
				// own reference.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Cached field ID for SELECTED_PROTOCOL. It stays zero until first use.
		/// </summary>
		static IntPtr SELECTED_PROTOCOL_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/field[@name='SENT_MILLIS']"
		[global::Android.Runtime.Register ("SENT_MILLIS")]
		public static string SentMillis {
			get {
				// Uses the same lazy lookup and caching as the other two constants.
				if (SENT_MILLIS_jfieldId == IntPtr.Zero)
					SENT_MILLIS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SENT_MILLIS", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SENT_MILLIS_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (SENT_MILLIS_jfieldId == IntPtr.Zero)
					SENT_MILLIS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SENT_MILLIS", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetStaticField (class_ref, SENT_MILLIS_jfieldId, native_value);
				// Deletes only the local reference. The value stored in the static field stays
				// reachable from Java.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Cached field ID for SENT_MILLIS. It stays zero until first use.
		/// </summary>
		static IntPtr SENT_MILLIS_jfieldId;

		/// <summary>
		/// Every static call and field access below resolves its IDs against this class handle.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				// FindClass uses java_class_handle as its cache, so only the first access searches
				// for the Java class and later accesses return the stored handle.
				return JNIEnv.FindClass ("com/meldevel/okhttp/internal/http/OkHeaders", ref java_class_handle);
			}
		}

		/// <summary>
		/// Reports the Java class this wrapper stands for to the Java.Lang.Object base.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Reports the managed type paired with ThresholdClass.
		/// </summary>
		protected override Type ThresholdType {
			get { return typeof (OkHeaders); }
		}

		/// <summary>
		/// Holds the class handle that class_ref caches through FindClass. It is zero until
		/// class_ref is first read.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Wraps a Java reference that already exists. transfer tells the base class whether it
		/// takes ownership of javaReference.
		/// </summary>
		internal OkHeaders(IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}


		/// <summary>
		/// Cached method ID for addCookies. It stays zero until AddCookies first runs.
		/// </summary>
		static IntPtr id_addCookies_Lcom_meldevel_okhttp_Request_Builder_Ljava_util_Map_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/method[@name='addCookies' and count(parameter)=2 and parameter[1][@type='com.meldevel.okhttp.Request.Builder'] and parameter[2][@type='java.util.Map']]"
		[global::Android.Runtime.Register ("addCookies", "(Lcom/meldevel/okhttp/Request$Builder;Ljava/util/Map;)V", "")]
		public static void AddCookies (global::MeldeVel.OkHttp.Request.Builder p0, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string>> p1)
		{
			if (id_addCookies_Lcom_meldevel_okhttp_Request_Builder_Ljava_util_Map_ == IntPtr.Zero)
				id_addCookies_Lcom_meldevel_okhttp_Request_Builder_Ljava_util_Map_ = JNIEnv.GetStaticMethodID (class_ref, "addCookies", "(Lcom/meldevel/okhttp/Request$Builder;Ljava/util/Map;)V");
			// Turns the managed dictionary of header name to value list into a local JNI handle
			// for a Java Map. The builder p0 needs no conversion because JValue takes its existing
			// Java handle.
			IntPtr native_p1 = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string>>.ToLocalJniHandle (p1);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_addCookies_Lcom_meldevel_okhttp_Request_Builder_Ljava_util_Map_, new JValue (p0), new JValue (native_p1));
			// Deleted only after the call returns, because the Java method needs the Map handle
			// for the whole call.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// JNI method IDs depend on the full signature, so each contentLength overload keeps its
		/// own cached ID.
		/// </summary>
		static IntPtr id_contentLength_Lcom_meldevel_okhttp_Headers_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/method[@name='contentLength' and count(parameter)=1 and parameter[1][@type='com.meldevel.okhttp.Headers']]"
		[global::Android.Runtime.Register ("contentLength", "(Lcom/meldevel/okhttp/Headers;)J", "")]
		public static long ContentLength (global::MeldeVel.OkHttp.Headers p0)
		{
			if (id_contentLength_Lcom_meldevel_okhttp_Headers_ == IntPtr.Zero)
				id_contentLength_Lcom_meldevel_okhttp_Headers_ = JNIEnv.GetStaticMethodID (class_ref, "contentLength", "(Lcom/meldevel/okhttp/Headers;)J");
			// The Java method returns a JNI long, which maps directly to the managed long and
			// needs no conversion.
			return JNIEnv.CallStaticLongMethod  (class_ref, id_contentLength_Lcom_meldevel_okhttp_Headers_, new JValue (p0));
		}

		static IntPtr id_contentLength_Lcom_meldevel_okhttp_Request_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/method[@name='contentLength' and count(parameter)=1 and parameter[1][@type='com.meldevel.okhttp.Request']]"
		[global::Android.Runtime.Register ("contentLength", "(Lcom/meldevel/okhttp/Request;)J", "")]
		public static long ContentLength (global::MeldeVel.OkHttp.Request p0)
		{
			// Resolves the overload that takes a Request. Its signature string must match the
			// Register attribute, or the lookup finds a different method or none.
			if (id_contentLength_Lcom_meldevel_okhttp_Request_ == IntPtr.Zero)
				id_contentLength_Lcom_meldevel_okhttp_Request_ = JNIEnv.GetStaticMethodID (class_ref, "contentLength", "(Lcom/meldevel/okhttp/Request;)J");
			// Passes the Request's Java handle and returns the Java long unchanged.
			return JNIEnv.CallStaticLongMethod  (class_ref, id_contentLength_Lcom_meldevel_okhttp_Request_, new JValue (p0));
		}

		static IntPtr id_contentLength_Lcom_meldevel_okhttp_Response_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/method[@name='contentLength' and count(parameter)=1 and parameter[1][@type='com.meldevel.okhttp.Response']]"
		[global::Android.Runtime.Register ("contentLength", "(Lcom/meldevel/okhttp/Response;)J", "")]
		public static long ContentLength (global::MeldeVel.OkHttp.Response p0)
		{
			if (id_contentLength_Lcom_meldevel_okhttp_Response_ == IntPtr.Zero)
				id_contentLength_Lcom_meldevel_okhttp_Response_ = JNIEnv.GetStaticMethodID (class_ref, "contentLength", "(Lcom/meldevel/okhttp/Response;)J");
			// Same pattern for the Response overload. All three overloads call the same Java
			// method name and differ only in parameter type.
			return JNIEnv.CallStaticLongMethod  (class_ref, id_contentLength_Lcom_meldevel_okhttp_Response_, new JValue (p0));
		}

		static IntPtr id_hasVaryAll_Lcom_meldevel_okhttp_Response_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/method[@name='hasVaryAll' and count(parameter)=1 and parameter[1][@type='com.meldevel.okhttp.Response']]"
		[global::Android.Runtime.Register ("hasVaryAll", "(Lcom/meldevel/okhttp/Response;)Z", "")]
		public static bool HasVaryAll (global::MeldeVel.OkHttp.Response p0)
		{
			if (id_hasVaryAll_Lcom_meldevel_okhttp_Response_ == IntPtr.Zero)
				id_hasVaryAll_Lcom_meldevel_okhttp_Response_ = JNIEnv.GetStaticMethodID (class_ref, "hasVaryAll", "(Lcom/meldevel/okhttp/Response;)Z");
			// The JNI boolean comes back as a managed bool, so the result needs no further
			// conversion.
			return JNIEnv.CallStaticBooleanMethod  (class_ref, id_hasVaryAll_Lcom_meldevel_okhttp_Response_, new JValue (p0));
		}

		static IntPtr id_parseChallenges_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/method[@name='parseChallenges' and count(parameter)=2 and parameter[1][@type='com.meldevel.okhttp.Headers'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("parseChallenges", "(Lcom/meldevel/okhttp/Headers;Ljava/lang/String;)Ljava/util/List;", "")]
		public static global::System.Collections.Generic.IList<global::MeldeVel.OkHttp.Internal_.Challenge> ParseChallenges (global::MeldeVel.OkHttp.Headers p0, string p1)
		{
			if (id_parseChallenges_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_ == IntPtr.Zero)
				id_parseChallenges_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "parseChallenges", "(Lcom/meldevel/okhttp/Headers;Ljava/lang/String;)Ljava/util/List;");
			// The scheme or header name string becomes a temporary Java string that exists only
			// for this call.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			// The Java List result is wrapped as a managed IList of Challenge. TransferLocalRef
			// gives its local reference to the wrapper.
			global::System.Collections.Generic.IList<global::MeldeVel.OkHttp.Internal_.Challenge> __ret = global::Android.Runtime.JavaList<global::MeldeVel.OkHttp.Internal_.Challenge>.FromJniHandle (JNIEnv.CallStaticObjectMethod  (class_ref, id_parseChallenges_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_, new JValue (p0), new JValue (native_p1)), JniHandleOwnership.TransferLocalRef);
			// Freed after the call because Java only needed the string while parseChallenges ran.
			// The returned list does not depend on this handle.
			JNIEnv.DeleteLocalRef (native_p1);
			return __ret;
		}

		static IntPtr id_processAuthHeader_Lcom_meldevel_okhttp_Authenticator_Lcom_meldevel_okhttp_Response_Ljava_net_Proxy_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/method[@name='processAuthHeader' and count(parameter)=3 and parameter[1][@type='com.meldevel.okhttp.Authenticator'] and parameter[2][@type='com.meldevel.okhttp.Response'] and parameter[3][@type='java.net.Proxy']]"
		[global::Android.Runtime.Register ("processAuthHeader", "(Lcom/meldevel/okhttp/Authenticator;Lcom/meldevel/okhttp/Response;Ljava/net/Proxy;)Lcom/meldevel/okhttp/Request;", "")]
		public static global::MeldeVel.OkHttp.Request ProcessAuthHeader (global::MeldeVel.OkHttp.IAuthenticator p0, global::MeldeVel.OkHttp.Response p1, global::Java.Net.Proxy p2)
		{
			if (id_processAuthHeader_Lcom_meldevel_okhttp_Authenticator_Lcom_meldevel_okhttp_Response_Ljava_net_Proxy_ == IntPtr.Zero)
				id_processAuthHeader_Lcom_meldevel_okhttp_Authenticator_Lcom_meldevel_okhttp_Response_Ljava_net_Proxy_ = JNIEnv.GetStaticMethodID (class_ref, "processAuthHeader", "(Lcom/meldevel/okhttp/Authenticator;Lcom/meldevel/okhttp/Response;Ljava/net/Proxy;)Lcom/meldevel/okhttp/Request;");
			// All three arguments go through as their existing Java handles, including the
			// interface p0. The returned Request handle is wrapped by GetObject, which takes over
			// the local reference.
			global::MeldeVel.OkHttp.Request __ret = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Request> (JNIEnv.CallStaticObjectMethod  (class_ref, id_processAuthHeader_Lcom_meldevel_okhttp_Authenticator_Lcom_meldevel_okhttp_Response_Ljava_net_Proxy_, new JValue (p0), new JValue (p1), new JValue (p2)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static IntPtr id_toMultimap_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/method[@name='toMultimap' and count(parameter)=2 and parameter[1][@type='com.meldevel.okhttp.Headers'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("toMultimap", "(Lcom/meldevel/okhttp/Headers;Ljava/lang/String;)Ljava/util/Map;", "")]
		public static global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string>> ToMultimap (global::MeldeVel.OkHttp.Headers p0, string p1)
		{
			if (id_toMultimap_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_ == IntPtr.Zero)
				id_toMultimap_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "toMultimap", "(Lcom/meldevel/okhttp/Headers;Ljava/lang/String;)Ljava/util/Map;");
			// Same string conversion as in ParseChallenges. The handle stays valid until after
			// CallStaticObjectMethod returns.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			// The Java Map returned by toMultimap is wrapped as a dictionary from header name to
			// value list, the same shape that AddCookies takes as input.
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string>> __ret = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string>>.FromJniHandle (JNIEnv.CallStaticObjectMethod  (class_ref, id_toMultimap_Lcom_meldevel_okhttp_Headers_Ljava_lang_String_, new JValue (p0), new JValue (native_p1)), JniHandleOwnership.TransferLocalRef);
			// Deletes the temporary argument string. The dictionary wrapper holds the returned
			// Map, not this handle.
			JNIEnv.DeleteLocalRef (native_p1);
			return __ret;
		}

		static IntPtr id_varyHeaders_Lcom_meldevel_okhttp_Response_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/method[@name='varyHeaders' and count(parameter)=1 and parameter[1][@type='com.meldevel.okhttp.Response']]"
		[global::Android.Runtime.Register ("varyHeaders", "(Lcom/meldevel/okhttp/Response;)Lcom/meldevel/okhttp/Headers;", "")]
		public static global::MeldeVel.OkHttp.Headers VaryHeaders (global::MeldeVel.OkHttp.Response p0)
		{
			if (id_varyHeaders_Lcom_meldevel_okhttp_Response_ == IntPtr.Zero)
				id_varyHeaders_Lcom_meldevel_okhttp_Response_ = JNIEnv.GetStaticMethodID (class_ref, "varyHeaders", "(Lcom/meldevel/okhttp/Response;)Lcom/meldevel/okhttp/Headers;");
			// Wraps the returned Java Headers object. Its local reference passes to the wrapper
			// through TransferLocalRef.
			global::MeldeVel.OkHttp.Headers __ret = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Headers> (JNIEnv.CallStaticObjectMethod  (class_ref, id_varyHeaders_Lcom_meldevel_okhttp_Response_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static IntPtr id_varyMatches_Lcom_meldevel_okhttp_Response_Lcom_meldevel_okhttp_Headers_Lcom_meldevel_okhttp_Request_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='OkHeaders']/method[@name='varyMatches' and count(parameter)=3 and parameter[1][@type='com.meldevel.okhttp.Response'] and parameter[2][@type='com.meldevel.okhttp.Headers'] and parameter[3][@type='com.meldevel.okhttp.Request']]"
		[global::Android.Runtime.Register ("varyMatches", "(Lcom/meldevel/okhttp/Response;Lcom/meldevel/okhttp/Headers;Lcom/meldevel/okhttp/Request;)Z", "")]
		public static bool VaryMatches (global::MeldeVel.OkHttp.Response p0, global::MeldeVel.OkHttp.Headers p1, global::MeldeVel.OkHttp.Request p2)
		{
			if (id_varyMatches_Lcom_meldevel_okhttp_Response_Lcom_meldevel_okhttp_Headers_Lcom_meldevel_okhttp_Request_ == IntPtr.Zero)
				id_varyMatches_Lcom_meldevel_okhttp_Response_Lcom_meldevel_okhttp_Headers_Lcom_meldevel_okhttp_Request_ = JNIEnv.GetStaticMethodID (class_ref, "varyMatches", "(Lcom/meldevel/okhttp/Response;Lcom/meldevel/okhttp/Headers;Lcom/meldevel/okhttp/Request;)Z");
			// Takes the cached response, a set of headers and a new request, and passes the Java
			// boolean straight back as the result.
			return JNIEnv.CallStaticBooleanMethod  (class_ref, id_varyMatches_Lcom_meldevel_okhttp_Response_Lcom_meldevel_okhttp_Headers_Lcom_meldevel_okhttp_Request_, new JValue (p0), new JValue (p1), new JValue (p2));
		}

	}
}
