/*
 * Registers five Java package prefixes with the Xamarin.Android type manager, each paired with a
 * converter that turns a Java class name from that package into a CLR Type. Each converter builds
 * its package's mapping table on its first call and keeps it in a static field. It then passes the
 * table to Lookup, which asks TypeManager for the matching managed type name and resolves it with
 * Type.GetType. Each table entry has the form "java/name:Managed.Name", with '$' separating nested
 * Java classes and '/' separating nested managed types. Until a lookup for a package happens, that
 * package's table stays null.
 */
#pragma warning disable 1591

using System;

namespace Java.Interop {
	/// <summary>
	/// Holds only static state: one lazily built mapping table per registered package, plus the
	/// registration entry point and a shared lookup helper.
	/// </summary>
	class __TypeRegistrations {
		/// <summary>
		/// A null field means the table for that package has not been built yet. The matching
		/// converter fills it the first time it is called.
		/// </summary>
		static string[] package_com_meldevel_okhttp_mappings;
		static string[] package_com_meldevel_okhttp_internal_mappings;
		static string[] package_com_meldevel_okhttp_internal_http_mappings;
		static string[] package_com_meldevel_okhttp_internal_spdy_mappings;
		static string[] package_com_meldevel_okhttp_internal_tls_mappings;

		/// <summary>
		/// Must run before any of these packages can be resolved, because the type manager only
		/// learns about them through this call.
		/// </summary>
		public static void RegisterPackages ()
		{
			// Java package names use slashes, as in JNI class names, so they can be matched
			// against names such as "com/meldevel/okhttp/Address".
			string[] packages = new string[]{
		"com/meldevel/okhttp",
		"com/meldevel/okhttp/internal",
		"com/meldevel/okhttp/internal/http",
		"com/meldevel/okhttp/internal/spdy",
		"com/meldevel/okhttp/internal/tls",
		};
			// This array runs parallel to packages: the converter at index i serves the package at
			// index i. Adding a package means adding an entry to both arrays at the same position.
			Converter<string, Type>[] typeConverters = new Converter<string, Type> [] {
		lookup_com_meldevel_okhttp_package,
		lookup_com_meldevel_okhttp_internal_package,
		lookup_com_meldevel_okhttp_internal_http_package,
		lookup_com_meldevel_okhttp_internal_spdy_package,
		lookup_com_meldevel_okhttp_internal_tls_package,
		};
			// Hands both arrays to the runtime together. From here on, the runtime can call the
			// converters with Java class names.
			TypeManager.RegisterPackages (packages, typeConverters);
		}

		/// <summary>
		/// Shared by all five converters, so they differ only in which table they pass in.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			// Returns null when javaType is not in the table, and that null is passed straight
			// through as the result.
			string type = TypeManager.LookupTypeMapping (mappings, javaType);
			// Type.GetType is given only a type name with no assembly name. For example,
			// "com/meldevel/okhttp/Address" yields "MeldeVel.OkHttp.Address", which is then
			// resolved to the wrapper in MeldeVel.OkHttp.Address.cs.
			return type == null ? null : Type.GetType (type);
		}

		static Type lookup_com_meldevel_okhttp_package (string klass)
		{
			// The table is built only on first use, so packages that are never queried never
			// allocate one.
			if (package_com_meldevel_okhttp_mappings == null) {
				// Entries are in ordinal order of their Java names. For example, "Cache$Entry"
				// comes before "CacheControl" because '$' sorts before 'C'. New entries should
				// keep that order.
				package_com_meldevel_okhttp_mappings = new string[]{
			// com/meldevel/okhttp
			"com/meldevel/okhttp/Address:MeldeVel.OkHttp.Address",
			"com/meldevel/okhttp/Cache:MeldeVel.OkHttp.Cache",
			"com/meldevel/okhttp/Cache$CacheRequestImpl:MeldeVel.OkHttp.Cache/CacheRequestImpl",
			"com/meldevel/okhttp/Cache$CacheResponseBody:MeldeVel.OkHttp.Cache/CacheResponseBody",
			"com/meldevel/okhttp/Cache$Entry:MeldeVel.OkHttp.Cache/Entry",
			"com/meldevel/okhttp/CacheControl:MeldeVel.OkHttp.CacheControl",
			"com/meldevel/okhttp/CacheControl$Builder:MeldeVel.OkHttp.CacheControl/Builder",
			"com/meldevel/okhttp/Call:MeldeVel.OkHttp.Call",
			"com/meldevel/okhttp/Call$AsyncCall:MeldeVel.OkHttp.Call/AsyncCall",
			"com/meldevel/okhttp/Call$RealResponseBody:MeldeVel.OkHttp.Call/RealResponseBody",
			"com/meldevel/okhttp/CertificatePinner:MeldeVel.OkHttp.CertificatePinner",
			"com/meldevel/okhttp/CertificatePinner$Builder:MeldeVel.OkHttp.CertificatePinner/Builder",
			"com/meldevel/okhttp/Challenge:MeldeVel.OkHttp.Challenge",
			"com/meldevel/okhttp/CipherSuite:MeldeVel.OkHttp.CipherSuite",
			"com/meldevel/okhttp/Connection:MeldeVel.OkHttp.Connection",
			"com/meldevel/okhttp/ConnectionPool:MeldeVel.OkHttp.ConnectionPool",
			"com/meldevel/okhttp/ConnectionSpec:MeldeVel.OkHttp.ConnectionSpec",
			"com/meldevel/okhttp/ConnectionSpec$Builder:MeldeVel.OkHttp.ConnectionSpec/Builder",
			"com/meldevel/okhttp/Credentials:MeldeVel.OkHttp.Credentials",
			"com/meldevel/okhttp/Dispatcher:MeldeVel.OkHttp.Dispatcher",
			"com/meldevel/okhttp/FormEncodingBuilder:MeldeVel.OkHttp.FormEncodingBuilder",
			"com/meldevel/okhttp/Handshake:MeldeVel.OkHttp.Handshake",
			"com/meldevel/okhttp/Headers:MeldeVel.OkHttp.Headers",
			"com/meldevel/okhttp/Headers$Builder:MeldeVel.OkHttp.Headers/Builder",
			"com/meldevel/okhttp/MediaType:MeldeVel.OkHttp.MediaType",
			"com/meldevel/okhttp/MultipartBuilder:MeldeVel.OkHttp.MultipartBuilder",
			"com/meldevel/okhttp/MultipartBuilder$MultipartRequestBody:MeldeVel.OkHttp.MultipartBuilder/MultipartRequestBody",
			"com/meldevel/okhttp/OkHttpClient:MeldeVel.OkHttp.OkHttpClient",
			"com/meldevel/okhttp/Protocol:MeldeVel.OkHttp.Protocol",
			"com/meldevel/okhttp/Request:MeldeVel.OkHttp.Request",
			"com/meldevel/okhttp/Request$Builder:MeldeVel.OkHttp.Request/Builder",
			"com/meldevel/okhttp/RequestBody:MeldeVel.OkHttp.RequestBody",
			"com/meldevel/okhttp/Response:MeldeVel.OkHttp.Response",
			"com/meldevel/okhttp/Response$Builder:MeldeVel.OkHttp.Response/Builder",
			"com/meldevel/okhttp/ResponseBody:MeldeVel.OkHttp.ResponseBody",
			"com/meldevel/okhttp/Route:MeldeVel.OkHttp.Route",
			"com/meldevel/okhttp/TlsVersion:MeldeVel.OkHttp.TlsVersion",
				};
			}
			// The table is the one built above, or the cached one on later calls.
			return Lookup (package_com_meldevel_okhttp_mappings, klass);
		}

		// This method is called to lookup Java type names and retrieve the matching CLR Type.
		static Type lookup_com_meldevel_okhttp_internal_package (string klass)
		{
			// Same lazy pattern as the root package, with its own cache field.
			if (package_com_meldevel_okhttp_internal_mappings == null) {
				// All managed names here go into the MeldeVel.OkHttp.Internal_ namespace. A
				// numbered Java inner class such as "Network$1" maps to a flat managed name,
				// "Network1", rather than to a nested type.
				package_com_meldevel_okhttp_internal_mappings = new string[]{
			// com/meldevel/okhttp/internal
			"com/meldevel/okhttp/internal/DiskLruCache:MeldeVel.OkHttp.Internal_.DiskLruCache",
			"com/meldevel/okhttp/internal/DiskLruCache$Editor:MeldeVel.OkHttp.Internal_.DiskLruCache/Editor",
			"com/meldevel/okhttp/internal/DiskLruCache$Editor$FaultHidingSink:MeldeVel.OkHttp.Internal_.DiskLruCache/Editor/FaultHidingSink",
			"com/meldevel/okhttp/internal/DiskLruCache$Entry:MeldeVel.OkHttp.Internal_.DiskLruCache/Entry",
			"com/meldevel/okhttp/internal/DiskLruCache$Snapshot:MeldeVel.OkHttp.Internal_.DiskLruCache/Snapshot",
			"com/meldevel/okhttp/internal/Internal:MeldeVel.OkHttp.Internal_.Internal",
			"com/meldevel/okhttp/internal/NamedRunnable:MeldeVel.OkHttp.Internal_.NamedRunnable",
			"com/meldevel/okhttp/internal/Network$1:MeldeVel.OkHttp.Internal_.Network1",
			"com/meldevel/okhttp/internal/Platform:MeldeVel.OkHttp.Internal_.Platform",
			"com/meldevel/okhttp/internal/Platform$Android:MeldeVel.OkHttp.Internal_.Platform/Android",
			"com/meldevel/okhttp/internal/Platform$JdkWithJettyBootPlatform:MeldeVel.OkHttp.Internal_.Platform/JdkWithJettyBootPlatform",
			"com/meldevel/okhttp/internal/Platform$JettyNegoProvider:MeldeVel.OkHttp.Internal_.Platform/JettyNegoProvider",
			"com/meldevel/okhttp/internal/RouteDatabase:MeldeVel.OkHttp.Internal_.RouteDatabase",
			"com/meldevel/okhttp/internal/Util:MeldeVel.OkHttp.Internal_.Util",
			"com/meldevel/okhttp/internal/Version:MeldeVel.OkHttp.Internal_.Version",
				};
			}
			// Java names from other packages are not in this table, so lookups for them come back
			// null from here.
			return Lookup (package_com_meldevel_okhttp_internal_mappings, klass);
		}

		// This method is called to lookup Java type names and retrieve the matching CLR Type.
		static Type lookup_com_meldevel_okhttp_internal_http_package (string klass)
		{
			// Built on first call and cached in its own field, like the other converters.
			if (package_com_meldevel_okhttp_internal_http_mappings == null) {
				// Although these classes live in the http subpackage, they map into the same
				// MeldeVel.OkHttp.Internal_ namespace as the internal, spdy and tls entries.
				// Simple names must therefore stay unique across all four tables.
				package_com_meldevel_okhttp_internal_http_mappings = new string[]{
			// com/meldevel/okhttp/internal/http
			"com/meldevel/okhttp/internal/http/AuthenticatorAdapter:MeldeVel.OkHttp.Internal_.AuthenticatorAdapter",
			"com/meldevel/okhttp/internal/http/CacheStrategy:MeldeVel.OkHttp.Internal_.CacheStrategy",
			"com/meldevel/okhttp/internal/http/CacheStrategy$Factory:MeldeVel.OkHttp.Internal_.CacheStrategy/Factory",
			"com/meldevel/okhttp/internal/http/HeaderParser:MeldeVel.OkHttp.Internal_.HeaderParser",
			"com/meldevel/okhttp/internal/http/HttpConnection:MeldeVel.OkHttp.Internal_.HttpConnection",
			"com/meldevel/okhttp/internal/http/HttpConnection$AbstractSource:MeldeVel.OkHttp.Internal_.HttpConnection/AbstractSource",
			"com/meldevel/okhttp/internal/http/HttpConnection$ChunkedSink:MeldeVel.OkHttp.Internal_.HttpConnection/ChunkedSink",
			"com/meldevel/okhttp/internal/http/HttpConnection$ChunkedSource:MeldeVel.OkHttp.Internal_.HttpConnection/ChunkedSource",
			"com/meldevel/okhttp/internal/http/HttpConnection$FixedLengthSink:MeldeVel.OkHttp.Internal_.HttpConnection/FixedLengthSink",
			"com/meldevel/okhttp/internal/http/HttpConnection$FixedLengthSource:MeldeVel.OkHttp.Internal_.HttpConnection/FixedLengthSource",
			"com/meldevel/okhttp/internal/http/HttpConnection$UnknownLengthSource:MeldeVel.OkHttp.Internal_.HttpConnection/UnknownLengthSource",
			"com/meldevel/okhttp/internal/http/HttpDate:MeldeVel.OkHttp.Internal_.HttpDate",
			"com/meldevel/okhttp/internal/http/HttpEngine:MeldeVel.OkHttp.Internal_.HttpEngine",
			"com/meldevel/okhttp/internal/http/HttpMethod:MeldeVel.OkHttp.Internal_.HttpMethod",
			"com/meldevel/okhttp/internal/http/HttpTransport:MeldeVel.OkHttp.Internal_.HttpTransport",
			"com/meldevel/okhttp/internal/http/OkHeaders:MeldeVel.OkHttp.Internal_.OkHeaders",
			"com/meldevel/okhttp/internal/http/RequestLine:MeldeVel.OkHttp.Internal_.RequestLine",
			"com/meldevel/okhttp/internal/http/RetryableSink:MeldeVel.OkHttp.Internal_.RetryableSink",
			"com/meldevel/okhttp/internal/http/RouteSelector:MeldeVel.OkHttp.Internal_.RouteSelector",
			"com/meldevel/okhttp/internal/http/SpdyTransport:MeldeVel.OkHttp.Internal_.SpdyTransport",
			"com/meldevel/okhttp/internal/http/SpdyTransport$SpdySource:MeldeVel.OkHttp.Internal_.SpdyTransport/SpdySource",
			"com/meldevel/okhttp/internal/http/StatusLine:MeldeVel.OkHttp.Internal_.StatusLine",
				};
			}
			// Resolves klass against the http table only.
			return Lookup (package_com_meldevel_okhttp_internal_http_mappings, klass);
		}

		// This method is called to lookup Java type names and retrieve the matching CLR Type.
		static Type lookup_com_meldevel_okhttp_internal_spdy_package (string klass)
		{
			// Lazily builds the spdy table on first use.
			if (package_com_meldevel_okhttp_internal_spdy_mappings == null) {
				// Nested Java classes such as "Http20Draft14$Reader" map to nested managed types
				// ("Http20Draft14/Reader"), while "PushObserver$1" and "IncomingStreamHandler$1"
				// become flat types with a "1" suffix.
				package_com_meldevel_okhttp_internal_spdy_mappings = new string[]{
			// com/meldevel/okhttp/internal/spdy
			"com/meldevel/okhttp/internal/spdy/ErrorCode:MeldeVel.OkHttp.Internal_.ErrorCode",
			"com/meldevel/okhttp/internal/spdy/Header:MeldeVel.OkHttp.Internal_.Header",
			"com/meldevel/okhttp/internal/spdy/HeadersMode:MeldeVel.OkHttp.Internal_.HeadersMode",
			"com/meldevel/okhttp/internal/spdy/Http20Draft14:MeldeVel.OkHttp.Internal_.Http20Draft14",
			"com/meldevel/okhttp/internal/spdy/Http20Draft14$ContinuationSource:MeldeVel.OkHttp.Internal_.Http20Draft14/ContinuationSource",
			"com/meldevel/okhttp/internal/spdy/Http20Draft14$FrameLogger:MeldeVel.OkHttp.Internal_.Http20Draft14/FrameLogger",
			"com/meldevel/okhttp/internal/spdy/Http20Draft14$Reader:MeldeVel.OkHttp.Internal_.Http20Draft14/Reader",
			"com/meldevel/okhttp/internal/spdy/Http20Draft14$Writer:MeldeVel.OkHttp.Internal_.Http20Draft14/Writer",
			"com/meldevel/okhttp/internal/spdy/IncomingStreamHandler$1:MeldeVel.OkHttp.Internal_.IncomingStreamHandler1",
			"com/meldevel/okhttp/internal/spdy/Ping:MeldeVel.OkHttp.Internal_.Ping",
			"com/meldevel/okhttp/internal/spdy/PushObserver$1:MeldeVel.OkHttp.Internal_.PushObserver1",
			"com/meldevel/okhttp/internal/spdy/Settings:MeldeVel.OkHttp.Internal_.Settings",
			"com/meldevel/okhttp/internal/spdy/Spdy3:MeldeVel.OkHttp.Internal_.Spdy3",
			"com/meldevel/okhttp/internal/spdy/Spdy3$Reader:MeldeVel.OkHttp.Internal_.Spdy3/Reader",
			"com/meldevel/okhttp/internal/spdy/Spdy3$Writer:MeldeVel.OkHttp.Internal_.Spdy3/Writer",
			"com/meldevel/okhttp/internal/spdy/SpdyConnection:MeldeVel.OkHttp.Internal_.SpdyConnection",
			"com/meldevel/okhttp/internal/spdy/SpdyConnection$Builder:MeldeVel.OkHttp.Internal_.SpdyConnection/Builder",
			"com/meldevel/okhttp/internal/spdy/SpdyConnection$Reader:MeldeVel.OkHttp.Internal_.SpdyConnection/Reader",
			"com/meldevel/okhttp/internal/spdy/SpdyStream:MeldeVel.OkHttp.Internal_.SpdyStream",
			"com/meldevel/okhttp/internal/spdy/SpdyStream$SpdyDataSink:MeldeVel.OkHttp.Internal_.SpdyStream/SpdyDataSink",
			"com/meldevel/okhttp/internal/spdy/SpdyStream$SpdyDataSource:MeldeVel.OkHttp.Internal_.SpdyStream/SpdyDataSource",
			"com/meldevel/okhttp/internal/spdy/SpdyStream$SpdyTimeout:MeldeVel.OkHttp.Internal_.SpdyStream/SpdyTimeout",
				};
			}
			// Resolves klass against the spdy table only.
			return Lookup (package_com_meldevel_okhttp_internal_spdy_mappings, klass);
		}

		// This method is called to lookup Java type names and retrieve the matching CLR Type.
		static Type lookup_com_meldevel_okhttp_internal_tls_package (string klass)
		{
			// The tls table is built on first use even though it holds a single entry.
			if (package_com_meldevel_okhttp_internal_tls_mappings == null) {
				package_com_meldevel_okhttp_internal_tls_mappings = new string[]{
			// com/meldevel/okhttp/internal/tls
			"com/meldevel/okhttp/internal/tls/OkHostnameVerifier:MeldeVel.OkHttp.Internal_.OkHostnameVerifier",
				};
			}
			// Returns the wrapper Type for the hostname verifier, or null for any other name.
			return Lookup (package_com_meldevel_okhttp_internal_tls_mappings, klass);
		}
	}
}
