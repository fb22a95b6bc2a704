/*
 * Wraps a Java Address object so managed code can create one and read back what it holds: the URI
 * host and port, the socket factories, hostname verifier, authenticator, proxy, protocols and
 * connection specs. The constructor converts managed arguments into JNI values, creates the Java
 * instance and binds its reference to this wrapper. Each getter looks up its Java method ID once,
 * caches it in a static field, calls the method on Handle and turns the returned reference into a
 * managed wrapper, string or list. The constructor and every getter rely on class_ref to reach the
 * Java class.
 */
using System;
using Android.Runtime;
using System.Collections.Generic;

namespace MeldeVel.OkHttp {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.meldevel.okhttp']/class[@name='Address']"
	[global::Android.Runtime.Register ("com/meldevel/okhttp/Address", DoNotGenerateAcw=true)]
	public sealed partial class Address : global::Java.Lang.Object {
		/// <summary>
		/// Cached reference to the Java class, filled in through the ref parameter of
		/// JNIEnv.FindClass. It stays zero until class_ref is first read.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Used when wrapping a Java Address that already exists. The transfer argument tells the
		/// base class how to treat the reference it is given.
		/// </summary>
		internal Address (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>
		/// Cached constructor method ID. It is zero until the first construction, and later
		/// constructions reuse it.
		/// </summary>
		static IntPtr id_ctor_Ljava_lang_String_ILjavax_net_SocketFactory_Ljavax_net_ssl_SSLSocketFactory_Ljavax_net_ssl_HostnameVerifier_Lcom_meldevel_okhttp_CertificatePinner_Lcom_meldevel_okhttp_Authenticator_Ljava_net_Proxy_Ljava_util_List_Ljava_util_List_;
		/// <summary>
		/// The parameters follow the JNI signature in order: a String, an int, then the socket
		/// factory, SSL socket factory, hostname verifier, certificate pinner, authenticator and
		/// proxy, and finally two Lists built from p8 and p9.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/String;ILjavax/net/SocketFactory;Ljavax/net/ssl/SSLSocketFactory;Ljavax/net/ssl/HostnameVerifier;Lcom/meldevel/okhttp/CertificatePinner;Lcom/meldevel/okhttp/Authenticator;Ljava/net/Proxy;Ljava/util/List;Ljava/util/List;)V", "")]
		public unsafe Address (string p0, int p1, global::Javax.Net.SocketFactory p2, global::Javax.Net.Ssl.SSLSocketFactory p3, global::Javax.Net.Ssl.IHostnameVerifier p4, global::MeldeVel.OkHttp.CertificatePinner p5, global::MeldeVel.OkHttp.IAuthenticator p6, global::Java.Net.Proxy p7, global::System.Collections.Generic.IList<global::MeldeVel.OkHttp.Protocol> p8, global::System.Collections.Generic.IList<global::MeldeVel.OkHttp.ConnectionSpec> p9)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already attached to this wrapper, so no
			// second one is created.
			if (Handle != IntPtr.Zero)
				return;

			// The string and both lists need temporary local JNI references, made before the Java
			// object is created. The other arguments are already Java-backed wrappers and go into
			// JValue directly.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p8 = global::Android.Runtime.JavaList<global::MeldeVel.OkHttp.Protocol>.ToLocalJniHandle (p8);
			IntPtr native_p9 = global::Android.Runtime.JavaList<global::MeldeVel.OkHttp.ConnectionSpec>.ToLocalJniHandle (p9);
			if (GetType () != typeof (Address)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;ILjavax/net/SocketFactory;Ljavax/net/ssl/SSLSocketFactory;Ljavax/net/ssl/HostnameVerifier;Lcom/meldevel/okhttp/CertificatePinner;Lcom/meldevel/okhttp/Authenticator;Ljava/net/Proxy;Ljava/util/List;Ljava/util/List;)V", new JValue (native_p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7), new JValue (native_p8), new JValue (native_p9)),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;ILjavax/net/SocketFactory;Ljavax/net/ssl/SSLSocketFactory;Ljavax/net/ssl/HostnameVerifier;Lcom/meldevel/okhttp/CertificatePinner;Lcom/meldevel/okhttp/Authenticator;Ljava/net/Proxy;Ljava/util/List;Ljava/util/List;)V", new JValue (native_p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7), new JValue (native_p8), new JValue (native_p9));
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p8);
				JNIEnv.DeleteLocalRef (native_p9);
				return;
			}

			// The method ID is resolved from class_ref only once and then reused by every later
			// construction.
			if (id_ctor_Ljava_lang_String_ILjavax_net_SocketFactory_Ljavax_net_ssl_SSLSocketFactory_Ljavax_net_ssl_HostnameVerifier_Lcom_meldevel_okhttp_CertificatePinner_Lcom_meldevel_okhttp_Authenticator_Ljava_net_Proxy_Ljava_util_List_Ljava_util_List_ == IntPtr.Zero)
				id_ctor_Ljava_lang_String_ILjavax_net_SocketFactory_Ljavax_net_ssl_SSLSocketFactory_Ljavax_net_ssl_HostnameVerifier_Lcom_meldevel_okhttp_CertificatePinner_Lcom_meldevel_okhttp_Authenticator_Ljava_net_Proxy_Ljava_util_List_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;ILjavax/net/SocketFactory;Ljavax/net/ssl/SSLSocketFactory;Ljavax/net/ssl/HostnameVerifier;Lcom/meldevel/okhttp/CertificatePinner;Lcom/meldevel/okhttp/Authenticator;Ljava/net/Proxy;Ljava/util/List;Ljava/util/List;)V");
			// StartCreateInstance allocates the Java object, and SetHandle with TransferLocalRef
			// binds its reference to this wrapper. This happens before FinishCreateInstance runs
			// the Java constructor with the same arguments.
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_ILjavax_net_SocketFactory_Ljavax_net_ssl_SSLSocketFactory_Ljavax_net_ssl_HostnameVerifier_Lcom_meldevel_okhttp_CertificatePinner_Lcom_meldevel_okhttp_Authenticator_Ljava_net_Proxy_Ljava_util_List_Ljava_util_List_, new JValue (native_p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7), new JValue (native_p8), new JValue (native_p9)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_ILjavax_net_SocketFactory_Ljavax_net_ssl_SSLSocketFactory_Ljavax_net_ssl_HostnameVerifier_Lcom_meldevel_okhttp_CertificatePinner_Lcom_meldevel_okhttp_Authenticator_Ljava_net_Proxy_Ljava_util_List_Ljava_util_List_, new JValue (native_p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7), new JValue (native_p8), new JValue (native_p9));
			// The temporary references are deleted only after FinishCreateInstance, because the
			// constructor call still reads them.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p8);
			JNIEnv.DeleteLocalRef (native_p9);
		}

		/// <summary>
		/// After the first successful FindClass, the class reference comes from java_class_handle
		/// instead of being looked up again.
		/// </summary>
		internal static IntPtr class_ref {
			get {
 				return JNIEnv.FindClass ("com/meldevel/okhttp/Address", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base class which Java class this binding corresponds to.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get {
				return class_ref;
			}
		}

		/// <summary>
		/// The managed counterpart of ThresholdClass, naming this wrapper type.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get {
				return typeof (Address);
			}
		}

		/// <summary>
		/// Cached method ID, looked up on the first read of Authenticator.
		/// </summary>
		static IntPtr id_getAuthenticator;
		public unsafe global::MeldeVel.OkHttp.IAuthenticator Authenticator {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp']/class[@name='Address']/method[@name='getAuthenticator' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAuthenticator", "()Lcom/meldevel/okhttp/Authenticator;", "GetGetAuthenticatorHandler")]
			get {
				if (id_getAuthenticator == IntPtr.Zero)
					id_getAuthenticator = JNIEnv.GetMethodID (class_ref, "getAuthenticator", "()Lcom/meldevel/okhttp/Authenticator;");
				// GetObject takes over the local reference returned by Java and gives back a
				// managed wrapper for it, or null if Java returned null.
				return global::Java.Lang.Object.GetObject<global::MeldeVel.OkHttp.IAuthenticator> (JNIEnv.CallObjectMethod  (Handle, id_getAuthenticator), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getConnectionSpecs;
		/// <summary>
		/// Read-only view of the connection specs held by the Java object.
		/// </summary>
		public unsafe global::System.Collections.Generic.IList<global::MeldeVel.OkHttp.ConnectionSpec> ConnectionSpecs {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp']/class[@name='Address']/method[@name='getConnectionSpecs' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getConnectionSpecs", "()Ljava/util/List;", "GetGetConnectionSpecsHandler")]
			get {
				if (id_getConnectionSpecs == IntPtr.Zero)
					id_getConnectionSpecs = JNIEnv.GetMethodID (class_ref, "getConnectionSpecs", "()Ljava/util/List;");
				// JavaList.FromJniHandle takes over the returned list reference and presents it as
				// an IList of ConnectionSpec.
				return global::Android.Runtime.JavaList<global::MeldeVel.OkHttp.ConnectionSpec>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getConnectionSpecs), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getHostnameVerifier;
		public unsafe global::Javax.Net.Ssl.IHostnameVerifier HostnameVerifier {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp']/class[@name='Address']/method[@name='getHostnameVerifier' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getHostnameVerifier", "()Ljavax/net/ssl/HostnameVerifier;", "GetGetHostnameVerifierHandler")]
			get {
				if (id_getHostnameVerifier == IntPtr.Zero)
					id_getHostnameVerifier = JNIEnv.GetMethodID (class_ref, "getHostnameVerifier", "()Ljavax/net/ssl/HostnameVerifier;");
				// Returns the Java verifier through its managed interface wrapper, taking over the
				// local reference.
				return global::Java.Lang.Object.GetObject<global::Javax.Net.Ssl.IHostnameVerifier> (JNIEnv.CallObjectMethod  (Handle, id_getHostnameVerifier), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getProtocols;
		public unsafe global::System.Collections.Generic.IList<global::MeldeVel.OkHttp.Protocol> Protocols {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp']/class[@name='Address']/method[@name='getProtocols' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getProtocols", "()Ljava/util/List;", "GetGetProtocolsHandler")]
			get {
				if (id_getProtocols == IntPtr.Zero)
					id_getProtocols = JNIEnv.GetMethodID (class_ref, "getProtocols", "()Ljava/util/List;");
				// Same list handling as ConnectionSpecs, but with Protocol elements.
				return global::Android.Runtime.JavaList<global::MeldeVel.OkHttp.Protocol>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getProtocols), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getProxy;
		public unsafe global::Java.Net.Proxy Proxy {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp']/class[@name='Address']/method[@name='getProxy' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getProxy", "()Ljava/net/Proxy;", "GetGetProxyHandler")]
			get {
				if (id_getProxy == IntPtr.Zero)
					id_getProxy = JNIEnv.GetMethodID (class_ref, "getProxy", "()Ljava/net/Proxy;");
				// Returns the proxy as a managed Java.Net.Proxy wrapper, with the local reference
				// handed over to it.
				return global::Java.Lang.Object.GetObject<global::Java.Net.Proxy> (JNIEnv.CallObjectMethod  (Handle, id_getProxy), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getSocketFactory;
		public unsafe global::Javax.Net.SocketFactory SocketFactory {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp']/class[@name='Address']/method[@name='getSocketFactory' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getSocketFactory", "()Ljavax/net/SocketFactory;", "GetGetSocketFactoryHandler")]
			get {
				if (id_getSocketFactory == IntPtr.Zero)
					id_getSocketFactory = JNIEnv.GetMethodID (class_ref, "getSocketFactory", "()Ljavax/net/SocketFactory;");
				// The plain socket factory is fetched through its own cached method ID.
				return global::Java.Lang.Object.GetObject<global::Javax.Net.SocketFactory> (JNIEnv.CallObjectMethod  (Handle, id_getSocketFactory), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getSslSocketFactory;
		public unsafe global::Javax.Net.Ssl.SSLSocketFactory SslSocketFactory {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp']/class[@name='Address']/method[@name='getSslSocketFactory' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getSslSocketFactory", "()Ljavax/net/ssl/SSLSocketFactory;", "GetGetSslSocketFactoryHandler")]
			get {
				if (id_getSslSocketFactory == IntPtr.Zero)
					id_getSslSocketFactory = JNIEnv.GetMethodID (class_ref, "getSslSocketFactory", "()Ljavax/net/ssl/SSLSocketFactory;");
				// The SSL socket factory is separate from SocketFactory and has its own cached
				// method ID.
				return global::Java.Lang.Object.GetObject<global::Javax.Net.Ssl.SSLSocketFactory> (JNIEnv.CallObjectMethod  (Handle, id_getSslSocketFactory), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getUriHost;
		public unsafe string UriHost {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp']/class[@name='Address']/method[@name='getUriHost' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getUriHost", "()Ljava/lang/String;", "GetGetUriHostHandler")]
			get {
				if (id_getUriHost == IntPtr.Zero)
					id_getUriHost = JNIEnv.GetMethodID (class_ref, "getUriHost", "()Ljava/lang/String;");
				// JNIEnv.GetString turns the returned Java string into a managed string and
				// releases the local reference, as TransferLocalRef asks.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getUriHost), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getUriPort;
		public unsafe int UriPort {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.meldevel.okhttp']/class[@name='Address']/method[@name='getUriPort' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getUriPort", "()I", "GetGetUriPortHandler")]
			get {
				if (id_getUriPort == IntPtr.Zero)
					id_getUriPort = JNIEnv.GetMethodID (class_ref, "getUriPort", "()I");
				// The port comes back as a primitive int, so there is no reference to release.
				return JNIEnv.CallIntMethod  (Handle, id_getUriPort);
			}
		}

	}
}
