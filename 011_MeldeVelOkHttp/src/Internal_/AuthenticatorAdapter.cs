/*
 * Forwards authentication calls from managed code to a Java authenticator object through JNI.
 * Method and field IDs are looked up the first time they are needed and then cached in static
 * fields. All of them are resolved against class_ref, which caches the Java class handle in the
 * same way. Each call passes the proxy and the challenge response as JNI arguments, then wraps the
 * Java request that comes back in a managed object. The static Instance property reads and writes
 * the Java class's shared INSTANCE field directly, so every reader sees the same Java object.
 */
using System;
using Android.Runtime;
using MeldeVel.OkHttp;

namespace MeldeVel.OkHttp.Internal_ {
	/// <summary>
	/// DoNotGenerateAcw means no Java callable wrapper is produced for this type, so the named Java
	/// class must already exist at runtime.
	/// </summary>
	[global::Android.Runtime.Register ("com/meldevel/okhttp/internal/http/AuthenticatorAdapter", DoNotGenerateAcw=true)]
	public sealed class AuthenticatorAdapter : global::Java.Lang.Object, global::MeldeVel.OkHttp.IAuthenticator {
		/// <summary>
		/// Wraps an existing Java object; the transfer argument says whether this wrapper takes
		/// ownership of the given reference.
		/// </summary>
		internal AuthenticatorAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// JNI field ID for INSTANCE, shared by the getter and setter; zero means it has not been
		/// looked up yet.
		/// </summary>
		static IntPtr INSTANCE_jfieldId;

		internal new static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// FindClass fills java_class_handle on the first call and reuses it on later
				// calls.
				return JNIEnv.FindClass ("com/meldevel/okhttp/internal/http/AuthenticatorAdapter", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AuthenticatorAdapter); }
		}

		static IntPtr id_ctor;

		[Register (".ctor", "()V", "")]
		public AuthenticatorAdapter () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java peer already exists, so creating a second one is
			// skipped.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass needs its own Java peer type, so creation goes through the
			// runtime type rather than the cached constructor ID.
			if (GetType () != typeof (AuthenticatorAdapter)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"), 
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor), 
					JniHandleOwnership.TransferLocalRef);
			// Creation is split into start and finish steps around SetHandle, so the handle is set
			// before the Java constructor completes.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		static IntPtr id_authenticate_Ljava_net_Proxy_Lcom_meldevel_okhttp_Response_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='AuthenticatorAdapter']/method[@name='authenticate' and count(parameter)=2 and parameter[1][@type='java.net.Proxy'] and parameter[2][@type='com.meldevel.okhttp.Response']]"
		[Register ("authenticate", "(Ljava/net/Proxy;Lcom/meldevel/okhttp/Response;)Lcom/meldevel/okhttp/Request;", "")]
		public global::MeldeVel.OkHttp.Request Authenticate (global::Java.Net.Proxy p0, global::MeldeVel.OkHttp.Response p1)
		{
			if (id_authenticate_Ljava_net_Proxy_Lcom_meldevel_okhttp_Response_ == IntPtr.Zero)
				id_authenticate_Ljava_net_Proxy_Lcom_meldevel_okhttp_Response_ = JNIEnv.GetMethodID (class_ref, "authenticate", "(Ljava/net/Proxy;Lcom/meldevel/okhttp/Response;)Lcom/meldevel/okhttp/Request;");
			// TransferLocalRef lets the wrapper take over the local reference returned by the
			// call.
			global::MeldeVel.OkHttp.Request __ret = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Request> (JNIEnv.CallObjectMethod  (Handle, id_authenticate_Ljava_net_Proxy_Lcom_meldevel_okhttp_Response_, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static IntPtr id_authenticateProxy_Ljava_net_Proxy_Lcom_meldevel_okhttp_Response_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='AuthenticatorAdapter']/method[@name='authenticateProxy' and count(parameter)=2 and parameter[1][@type='java.net.Proxy'] and parameter[2][@type='com.meldevel.okhttp.Response']]"
		[Register ("authenticateProxy", "(Ljava/net/Proxy;Lcom/meldevel/okhttp/Response;)Lcom/meldevel/okhttp/Request;", "")]
		public global::MeldeVel.OkHttp.Request AuthenticateProxy (global::Java.Net.Proxy p0, global::MeldeVel.OkHttp.Response p1)
		{
			// Uses the same lazy ID caching as Authenticate, but calls the Java proxy-challenge
			// method.
			if (id_authenticateProxy_Ljava_net_Proxy_Lcom_meldevel_okhttp_Response_ == IntPtr.Zero)
				id_authenticateProxy_Ljava_net_Proxy_Lcom_meldevel_okhttp_Response_ = JNIEnv.GetMethodID (class_ref, "authenticateProxy", "(Ljava/net/Proxy;Lcom/meldevel/okhttp/Response;)Lcom/meldevel/okhttp/Request;");
			global::MeldeVel.OkHttp.Request __ret = global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.Request> (JNIEnv.CallObjectMethod  (Handle, id_authenticateProxy_Ljava_net_Proxy_Lcom_meldevel_okhttp_Response_, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.http']/class[@name='AuthenticatorAdapter']/field[@name='INSTANCE']"
		[Register ("INSTANCE")]
		public static global::MeldeVel.OkHttp.IAuthenticator Instance {
			get {
				if (INSTANCE_jfieldId == IntPtr.Zero)
					INSTANCE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INSTANCE", "Lcom/meldevel/okhttp/Authenticator;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, INSTANCE_jfieldId);
				// The wrapper is typed as IAuthenticator, so the field may hold any authenticator
				// and not only this class.
				return global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.IAuthenticator> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (INSTANCE_jfieldId == IntPtr.Zero)
					INSTANCE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INSTANCE", "Lcom/meldevel/okhttp/Authenticator;");
				// The local reference is needed only while SetStaticField runs, so it is deleted
				// right afterwards; the static field keeps its own reference.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, INSTANCE_jfieldId, native_value);
         		JNIEnv.DeleteLocalRef (native_value);
			}
		}

	}
}
