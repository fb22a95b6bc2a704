/*
 * Forwards each hook of the abstract Internal type to the Java object behind a handle, so managed
 * callers reach the Java implementation of header parsing, connection ownership, recycling, cache,
 * network, route and protocol access. Every method follows the same steps: look up the Java method
 * ID once and keep it in a static field, pack the arguments as JValue entries, make the JNI call
 * on this instance's handle, and convert any result back to a managed type. No per-instance state
 * is kept; the only shared state is the cached method IDs, which all instances use.
 */
using System;
using Java.Lang;
using Java.Net;
using Proxy = Java.Net.Proxy;

namespace MeldeVel.OkHttp.Internal_
{
	/// <summary>
	/// The Register attribute ties this managed type to the Java class named in it.
	/// DoNotGenerateAcw is set, so no Java callable wrapper is produced for it, and instances only
	/// wrap Java objects that already exist.
	/// </summary>
	[global::Android.Runtime.Register ("com/meldevel/okhttp/internal/Internal", DoNotGenerateAcw=true)]
	internal class InternalInvoker : Internal
	{
		/// <summary>
		/// Each field holds a JNI method ID for one Java method. It starts at zero and is filled in
		/// on the first call of the matching method. The names encode the Java parameter types, so
		/// each field matches exactly one Java signature.
		/// </summary>
		static IntPtr id_addLine_Lcom_meldevel_okhttp_Headers_Builder_Ljava_lang_String_;
		static IntPtr id_clearOwner_Lcom_meldevel_okhttp_Connection_;
		static IntPtr id_closeIfOwnedBy_Lcom_meldevel_okhttp_Connection_Ljava_lang_Object_;
		static IntPtr id_connectAndSetOwner_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_Lcom_meldevel_okhttp_Request_;
		static IntPtr id_internalCache_Lcom_meldevel_okhttp_OkHttpClient_;
		static IntPtr id_isReadable_Lcom_meldevel_okhttp_Connection_;
		static IntPtr id_network_Lcom_meldevel_okhttp_OkHttpClient_;
		static IntPtr id_newTransport_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_;
		static IntPtr id_recycle_Lcom_meldevel_okhttp_ConnectionPool_Lcom_meldevel_okhttp_Connection_;
		static IntPtr id_recycleCount_Lcom_meldevel_okhttp_Connection_;
		static IntPtr id_routeDatabase_Lcom_meldevel_okhttp_OkHttpClient_;
		static IntPtr id_setCache_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_internal_InternalCache_;
		static IntPtr id_setNetwork_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_internal_Network_;
		static IntPtr id_setOwner_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_;
		static IntPtr id_setProtocol_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_Protocol_;

		/// <summary>
		/// Wraps an existing Java reference; transfer tells the base constructor how to treat the
		/// given handle, so callers must pass the ownership that matches how they obtained it.
		/// </summary>
		public InternalInvoker (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Returns this invoker's own type, which the binding runtime compares with the runtime
		/// type when choosing how calls dispatch. Every method here uses the virtual JNI call
		/// forms, so the Java object's own override runs.
		/// </summary>
		protected override System.Type ThresholdType {
			get { return typeof (InternalInvoker); }
		}

		/// <summary>
		/// Passes one raw header line to Java addLine for the given builder; whatever the Java side
		/// records goes into that builder, and nothing comes back.
		/// </summary>
		[global::Android.Runtime.Register ("addLine", "(Lcom/meldevel/okhttp/Headers$Builder;Ljava/lang/String;)V", "GetAddLine_Lcom_meldevel_okhttp_Headers_Builder_Ljava_lang_String_Handler")]
		public override void AddLine (MeldeVel.OkHttp.Headers.Builder builder, string line)
		{
			// The managed string has to become a Java string before it can cross JNI. The using
			// block keeps that Java copy alive until the call returns and then releases its
			// reference, so repeated calls do not pile up references.
			using (var lineValue = new Java.Lang.String (line)) {
				// Zero means the ID has not been looked up yet. The lookup uses class_ref and the
				// exact descriptor string, so a descriptor that differs from the Java method makes
				// the lookup fail rather than bind another method. Two threads arriving together
				// both just perform the lookup and store its result.
				if (id_addLine_Lcom_meldevel_okhttp_Headers_Builder_Ljava_lang_String_ == System.IntPtr.Zero)
					id_addLine_Lcom_meldevel_okhttp_Headers_Builder_Ljava_lang_String_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "addLine", "(Lcom/meldevel/okhttp/Headers$Builder;Ljava/lang/String;)V");
				// CallVoidMethod dispatches virtually on the Java object behind Handle, and each
				// JValue carries its argument's Java reference in the order the descriptor lists
				// them.
				Android.Runtime.JNIEnv.CallVoidMethod (this.Handle, id_addLine_Lcom_meldevel_okhttp_Headers_Builder_Ljava_lang_String_, new Android.Runtime.JValue (builder), new Android.Runtime.JValue (lineValue))
					;
			}
		}

		/// <summary>
		/// Calls Java clearOwner on the connection and hands back its boolean unchanged.
		/// </summary>
		[global::Android.Runtime.Register ("clearOwner", "(Lcom/meldevel/okhttp/Connection;)Z", "GetClearOwner_Lcom_meldevel_okhttp_Connection_Handler")]
		public override bool ClearOwner (MeldeVel.OkHttp.Connection p0)
		{
			if (id_clearOwner_Lcom_meldevel_okhttp_Connection_ == System.IntPtr.Zero)
				id_clearOwner_Lcom_meldevel_okhttp_Connection_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "clearOwner", "(Lcom/meldevel/okhttp/Connection;)Z");
			bool __ret = Android.Runtime.JNIEnv.CallBooleanMethod (this.Handle, id_clearOwner_Lcom_meldevel_okhttp_Connection_, new Android.Runtime.JValue (p0));
			return __ret;
		}

		/// <summary>
		/// Forwards the connection and the candidate owner object to Java closeIfOwnedBy; whether
		/// anything is closed is decided entirely on the Java side.
		/// </summary>
		[global::Android.Runtime.Register ("closeIfOwnedBy", "(Lcom/meldevel/okhttp/Connection;Ljava/lang/Object;)V", "GetCloseIfOwnedBy_Lcom_meldevel_okhttp_Connection_Ljava_lang_Object_Handler")]
		public override void CloseIfOwnedBy (MeldeVel.OkHttp.Connection p0, Java.Lang.Object p1)
		{
			if (id_closeIfOwnedBy_Lcom_meldevel_okhttp_Connection_Ljava_lang_Object_ == System.IntPtr.Zero)
				id_closeIfOwnedBy_Lcom_meldevel_okhttp_Connection_Ljava_lang_Object_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "closeIfOwnedBy", "(Lcom/meldevel/okhttp/Connection;Ljava/lang/Object;)V");
			Android.Runtime.JNIEnv.CallVoidMethod (this.Handle, id_closeIfOwnedBy_Lcom_meldevel_okhttp_Connection_Ljava_lang_Object_, new Android.Runtime.JValue (p0), new Android.Runtime.JValue (p1))
				;
		}

		/// <summary>
		/// Passes client, connection, engine and request to Java connectAndSetOwner. The JValue
		/// order must match the descriptor exactly, because JNI matches arguments by position, not
		/// by type.
		/// </summary>
		[global::Android.Runtime.Register ("connectAndSetOwner", "(Lcom/meldevel/okhttp/OkHttpClient;Lcom/meldevel/okhttp/Connection;Lcom/meldevel/okhttp/internal/http/HttpEngine;Lcom/meldevel/okhttp/Request;)V", "GetConnectAndSetOwner_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_Lcom_meldevel_okhttp_Request_Handler")]
		public override void ConnectAndSetOwner (OkHttpClient client, Connection connection, MeldeVel.OkHttp.Internal.Http.HttpEngine owner, Request request)
		{
			if (id_connectAndSetOwner_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_Lcom_meldevel_okhttp_Request_ == System.IntPtr.Zero)
				id_connectAndSetOwner_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_Lcom_meldevel_okhttp_Request_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "connectAndSetOwner", "(Lcom/meldevel/okhttp/OkHttpClient;Lcom/meldevel/okhttp/Connection;Lcom/meldevel/okhttp/internal/http/HttpEngine;Lcom/meldevel/okhttp/Request;)V");
			Android.Runtime.JNIEnv.CallVoidMethod (this.Handle, id_connectAndSetOwner_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_Lcom_meldevel_okhttp_Request_, new Android.Runtime.JValue (client), new Android.Runtime.JValue (connection), new Android.Runtime.JValue (owner), new Android.Runtime.JValue (request))
				;
		}

		/// <summary>
		/// Asks Java for the client's internal cache and returns it as a managed interface.
		/// </summary>
		[global::Android.Runtime.Register ("internalCache", "(Lcom/meldevel/okhttp/OkHttpClient;)Lcom/meldevel/okhttp/internal/InternalCache;", "GetInternalCache_Lcom_meldevel_okhttp_OkHttpClient_Handler")]
		public override IInternalCache InternalCache (MeldeVel.OkHttp.OkHttpClient p0)
		{
			if (id_internalCache_Lcom_meldevel_okhttp_OkHttpClient_ == System.IntPtr.Zero)
				id_internalCache_Lcom_meldevel_okhttp_OkHttpClient_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "internalCache", "(Lcom/meldevel/okhttp/OkHttpClient;)Lcom/meldevel/okhttp/internal/InternalCache;");
			// CallObjectMethod yields a local reference. TransferLocalRef lets GetObject take
			// ownership of it and release it, and the result is wrapped as the IInternalCache
			// interface rather than as a concrete class.
			MeldeVel.OkHttp.Internal_.IInternalCache __ret = Java.Lang.Object.GetObject<MeldeVel.OkHttp.Internal_.IInternalCache> (Android.Runtime.JNIEnv.CallObjectMethod (this.Handle, id_internalCache_Lcom_meldevel_okhttp_OkHttpClient_, new Android.Runtime.JValue (p0)), Android.Runtime.JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Returns Java isReadable for the connection as is; the check itself runs entirely in
		/// Java.
		/// </summary>
		[global::Android.Runtime.Register ("isReadable", "(Lcom/meldevel/okhttp/Connection;)Z", "GetIsReadable_Lcom_meldevel_okhttp_Connection_Handler")]
		public override bool IsReadable (MeldeVel.OkHttp.Connection p0)
		{
			if (id_isReadable_Lcom_meldevel_okhttp_Connection_ == System.IntPtr.Zero)
				id_isReadable_Lcom_meldevel_okhttp_Connection_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "isReadable", "(Lcom/meldevel/okhttp/Connection;)Z");
			bool __ret = Android.Runtime.JNIEnv.CallBooleanMethod (this.Handle, id_isReadable_Lcom_meldevel_okhttp_Connection_, new Android.Runtime.JValue (p0));
			return __ret;
		}

		/// <summary>
		/// Fetches the client's network object in the same way as InternalCache, handing over the
		/// local reference and wrapping it as INetwork.
		/// </summary>
		[global::Android.Runtime.Register ("network", "(Lcom/meldevel/okhttp/OkHttpClient;)Lcom/meldevel/okhttp/internal/Network;", "GetNetwork_Lcom_meldevel_okhttp_OkHttpClient_Handler")]
		public override INetwork Network (MeldeVel.OkHttp.OkHttpClient p0)
		{
			if (id_network_Lcom_meldevel_okhttp_OkHttpClient_ == System.IntPtr.Zero)
				id_network_Lcom_meldevel_okhttp_OkHttpClient_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "network", "(Lcom/meldevel/okhttp/OkHttpClient;)Lcom/meldevel/okhttp/internal/Network;");
			MeldeVel.OkHttp.Internal_.INetwork __ret = Java.Lang.Object.GetObject<MeldeVel.OkHttp.Internal_.INetwork> (Android.Runtime.JNIEnv.CallObjectMethod (this.Handle, id_network_Lcom_meldevel_okhttp_OkHttpClient_, new Android.Runtime.JValue (p0)), Android.Runtime.JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Asks Java to build a transport for the connection and engine. Afterwards, the returned
		/// local reference is owned by the ITransport wrapper.
		/// </summary>
		[global::Android.Runtime.Register ("newTransport", "(Lcom/meldevel/okhttp/Connection;Lcom/meldevel/okhttp/internal/http/HttpEngine;)Lcom/meldevel/okhttp/internal/http/Transport;", "GetNewTransport_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_Handler")]
		public override MeldeVel.OkHttp.Internal.Http.ITransport NewTransport (MeldeVel.OkHttp.Connection p0, MeldeVel.OkHttp.Internal.Http.HttpEngine p1)
		{
			if (id_newTransport_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_ == System.IntPtr.Zero)
				id_newTransport_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "newTransport", "(Lcom/meldevel/okhttp/Connection;Lcom/meldevel/okhttp/internal/http/HttpEngine;)Lcom/meldevel/okhttp/internal/http/Transport;");
			MeldeVel.OkHttp.Internal.Http.ITransport __ret = Java.Lang.Object.GetObject<MeldeVel.OkHttp.Internal.Http.ITransport> (Android.Runtime.JNIEnv.CallObjectMethod (this.Handle, id_newTransport_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_, new Android.Runtime.JValue (p0), new Android.Runtime.JValue (p1)), Android.Runtime.JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Hands the connection to the given pool through Java recycle; nothing comes back to
		/// managed code.
		/// </summary>
		[global::Android.Runtime.Register ("recycle", "(Lcom/meldevel/okhttp/ConnectionPool;Lcom/meldevel/okhttp/Connection;)V", "GetRecycle_Lcom_meldevel_okhttp_ConnectionPool_Lcom_meldevel_okhttp_Connection_Handler")]
		public override void Recycle (MeldeVel.OkHttp.ConnectionPool p0, MeldeVel.OkHttp.Connection p1)
		{
			if (id_recycle_Lcom_meldevel_okhttp_ConnectionPool_Lcom_meldevel_okhttp_Connection_ == System.IntPtr.Zero)
				id_recycle_Lcom_meldevel_okhttp_ConnectionPool_Lcom_meldevel_okhttp_Connection_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "recycle", "(Lcom/meldevel/okhttp/ConnectionPool;Lcom/meldevel/okhttp/Connection;)V");
			Android.Runtime.JNIEnv.CallVoidMethod (this.Handle, id_recycle_Lcom_meldevel_okhttp_ConnectionPool_Lcom_meldevel_okhttp_Connection_, new Android.Runtime.JValue (p0), new Android.Runtime.JValue (p1))
				;
		}

		/// <summary>
		/// Reads the Java int recycleCount for the connection and passes it through as a 32-bit int
		/// without adjustment.
		/// </summary>
		[global::Android.Runtime.Register ("recycleCount", "(Lcom/meldevel/okhttp/Connection;)I", "GetRecycleCount_Lcom_meldevel_okhttp_Connection_Handler")]
		public override int RecycleCount (MeldeVel.OkHttp.Connection p0)
		{
			if (id_recycleCount_Lcom_meldevel_okhttp_Connection_ == System.IntPtr.Zero)
				id_recycleCount_Lcom_meldevel_okhttp_Connection_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "recycleCount", "(Lcom/meldevel/okhttp/Connection;)I");
			int __ret = Android.Runtime.JNIEnv.CallIntMethod (this.Handle, id_recycleCount_Lcom_meldevel_okhttp_Connection_, new Android.Runtime.JValue (p0));
			return __ret;
		}

		/// <summary>
		/// Returns the client's route database as a RouteDatabase wrapper, a class type rather than
		/// an interface, built from the returned local reference.
		/// </summary>
		[global::Android.Runtime.Register ("routeDatabase", "(Lcom/meldevel/okhttp/OkHttpClient;)Lcom/meldevel/okhttp/internal/RouteDatabase;", "GetRouteDatabase_Lcom_meldevel_okhttp_OkHttpClient_Handler")]
		public override RouteDatabase RouteDatabase (MeldeVel.OkHttp.OkHttpClient p0)
		{
			if (id_routeDatabase_Lcom_meldevel_okhttp_OkHttpClient_ == System.IntPtr.Zero)
				id_routeDatabase_Lcom_meldevel_okhttp_OkHttpClient_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "routeDatabase", "(Lcom/meldevel/okhttp/OkHttpClient;)Lcom/meldevel/okhttp/internal/RouteDatabase;");
			RouteDatabase __ret = Java.Lang.Object.GetObject<RouteDatabase> (Android.Runtime.JNIEnv.CallObjectMethod (this.Handle, id_routeDatabase_Lcom_meldevel_okhttp_OkHttpClient_, new Android.Runtime.JValue (p0)), Android.Runtime.JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Passes the client and the cache to Java setCache, with the managed cache argument sent
		/// as its Java reference.
		/// </summary>
		[global::Android.Runtime.Register ("setCache", "(Lcom/meldevel/okhttp/OkHttpClient;Lcom/meldevel/okhttp/internal/InternalCache;)V", "GetSetCache_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_internal_InternalCache_Handler")]
		public override void SetCache (MeldeVel.OkHttp.OkHttpClient client, IInternalCache cache)
		{
			if (id_setCache_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_internal_InternalCache_ == System.IntPtr.Zero)
				id_setCache_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_internal_InternalCache_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "setCache", "(Lcom/meldevel/okhttp/OkHttpClient;Lcom/meldevel/okhttp/internal/InternalCache;)V");
			Android.Runtime.JNIEnv.CallVoidMethod (this.Handle, id_setCache_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_internal_InternalCache_, new Android.Runtime.JValue (client), new Android.Runtime.JValue (cache))
				;
		}

		/// <summary>
		/// Passes the client and the network to Java setNetwork, sending the INetwork argument as
		/// its Java reference.
		/// </summary>
		[global::Android.Runtime.Register ("setNetwork", "(Lcom/meldevel/okhttp/OkHttpClient;Lcom/meldevel/okhttp/internal/Network;)V", "GetSetNetwork_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_internal_Network_Handler")]
		public override void SetNetwork (OkHttpClient client, INetwork network)
		{
			if (id_setNetwork_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_internal_Network_ == System.IntPtr.Zero)
				id_setNetwork_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_internal_Network_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "setNetwork", "(Lcom/meldevel/okhttp/OkHttpClient;Lcom/meldevel/okhttp/internal/Network;)V");
			Android.Runtime.JNIEnv.CallVoidMethod (this.Handle, id_setNetwork_Lcom_meldevel_okhttp_OkHttpClient_Lcom_meldevel_okhttp_internal_Network_, new Android.Runtime.JValue (client), new Android.Runtime.JValue (network));
		}

		/// <summary>
		/// Passes the connection and engine to Java setOwner. Ownership is tracked only on the Java
		/// side, and this wrapper stores none.
		/// </summary>
		[global::Android.Runtime.Register ("setOwner", "(Lcom/meldevel/okhttp/Connection;Lcom/meldevel/okhttp/internal/http/HttpEngine;)V", "GetSetOwner_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_Handler")]
		public override void SetOwner (MeldeVel.OkHttp.Connection p0, MeldeVel.OkHttp.Internal.Http.HttpEngine p1)
		{
			if (id_setOwner_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_ == System.IntPtr.Zero)
				id_setOwner_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "setOwner", "(Lcom/meldevel/okhttp/Connection;Lcom/meldevel/okhttp/internal/http/HttpEngine;)V");
			Android.Runtime.JNIEnv.CallVoidMethod (this.Handle, id_setOwner_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_internal_http_HttpEngine_, new Android.Runtime.JValue (p0), new Android.Runtime.JValue (p1))
				;
		}

		/// <summary>
		/// Passes the connection and a Protocol wrapper to Java setProtocol; the Protocol travels
		/// as its Java reference, not as a managed value.
		/// </summary>
		[global::Android.Runtime.Register ("setProtocol", "(Lcom/meldevel/okhttp/Connection;Lcom/meldevel/okhttp/Protocol;)V", "GetSetProtocol_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_Protocol_Handler")]
		public override void SetProtocol (MeldeVel.OkHttp.Connection p0, MeldeVel.OkHttp.Protocol p1)
		{
			if (id_setProtocol_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_Protocol_ == System.IntPtr.Zero)
				id_setProtocol_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_Protocol_ = Android.Runtime.JNIEnv.GetMethodID (class_ref, "setProtocol", "(Lcom/meldevel/okhttp/Connection;Lcom/meldevel/okhttp/Protocol;)V");
			Android.Runtime.JNIEnv.CallVoidMethod (this.Handle, id_setProtocol_Lcom_meldevel_okhttp_Connection_Lcom_meldevel_okhttp_Protocol_, new Android.Runtime.JValue (p0), new Android.Runtime.JValue (p1))
				;
		}
	}
}
