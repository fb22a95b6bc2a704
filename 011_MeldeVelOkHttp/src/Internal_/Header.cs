/*
 * Wraps a Java header entry so C# can read and write it through JNI. Each entry is a name/value
 * pair of okio ByteStrings, and the class also has seven static ByteString constants. Every
 * property looks up its JNI field ID on first use and caches it in a static IntPtr. The lookup
 * goes through class_ref, which resolves the Java class once and caches it in java_class_handle.
 * Reads wrap the returned local reference in a managed ByteString, while writes hand a temporary
 * local reference to Java and then delete it. The three constructors build the Java object from
 * ByteString or string arguments, and take a separate path when the runtime type is a managed
 * subclass.
 */
using System;
using Android.Runtime;
using Java.IO;

namespace MeldeVel.OkHttp.Internal_
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']"
	[global::Android.Runtime.Register ("com/meldevel/okhttp/internal/spdy/Header", DoNotGenerateAcw=true)]
	public sealed class Header : global::Java.Lang.Object {


		/// <summary>
		/// Cached JNI field ID for the static RESPONSE_STATUS field, shared by its getter and
		/// setter. IntPtr.Zero means the ID has not been looked up yet.
		/// </summary>
		static IntPtr RESPONSE_STATUS_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/field[@name='RESPONSE_STATUS']"
		[Register ("RESPONSE_STATUS")]
		public static global::MeldeVel.Okios.ByteString ResponseStatus {
			get {
				// The lookup runs only on first access. A JNI field ID stays valid while the class
				// is loaded, so later calls reuse the cached value.
				if (RESPONSE_STATUS_jfieldId == IntPtr.Zero)
					RESPONSE_STATUS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RESPONSE_STATUS", "Lokio/ByteString;");
				// GetStaticObjectField returns a new local reference to the ByteString currently
				// stored in the Java static field.
				var __ret = JNIEnv.GetStaticObjectField (class_ref, RESPONSE_STATUS_jfieldId);
				// TransferLocalRef gives the local reference to the managed wrapper, which is why
				// the getter does not delete it itself.
				return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ByteString> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// The setter shares the same cached ID, so whichever accessor runs first does the
				// lookup.
				if (RESPONSE_STATUS_jfieldId == IntPtr.Zero)
					RESPONSE_STATUS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RESPONSE_STATUS", "Lokio/ByteString;");
				// ToLocalJniHandle produces a local reference to the Java object behind the
				// managed ByteString.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, RESPONSE_STATUS_jfieldId, native_value);
				// Once stored, the Java field holds the object itself, so the temporary local
				// reference is freed. Without this, repeated sets would keep filling the local
				// reference table.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Cached field ID for TARGET_AUTHORITY, set on the first get or set.
		/// </summary>
		static IntPtr TARGET_AUTHORITY_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/field[@name='TARGET_AUTHORITY']"
		[Register ("TARGET_AUTHORITY")]
		public static global::MeldeVel.Okios.ByteString TargetAuthority {
			get {
				// The name and the descriptor "Lokio/ByteString;" must match the Java field
				// exactly, or GetStaticFieldID finds no field.
				if (TARGET_AUTHORITY_jfieldId == IntPtr.Zero)
					TARGET_AUTHORITY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TARGET_AUTHORITY", "Lokio/ByteString;");
				var __ret = JNIEnv.GetStaticObjectField (class_ref, TARGET_AUTHORITY_jfieldId);
				return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ByteString> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (TARGET_AUTHORITY_jfieldId == IntPtr.Zero)
					TARGET_AUTHORITY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TARGET_AUTHORITY", "Lokio/ByteString;");
				// Same handoff as the ResponseStatus setter: a temporary local reference is
				// created, stored into the static field, then deleted.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, TARGET_AUTHORITY_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Cached field ID for TARGET_HOST.
		/// </summary>
		static IntPtr TARGET_HOST_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/field[@name='TARGET_HOST']"
		[Register ("TARGET_HOST")]
		public static global::MeldeVel.Okios.ByteString TargetHost {
			get {
				if (TARGET_HOST_jfieldId == IntPtr.Zero)
					TARGET_HOST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TARGET_HOST", "Lokio/ByteString;");
				// Static fields are read against class_ref, not an instance handle, so no Header
				// object is needed.
				var __ret = JNIEnv.GetStaticObjectField (class_ref, TARGET_HOST_jfieldId);
				return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ByteString> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (TARGET_HOST_jfieldId == IntPtr.Zero)
					TARGET_HOST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TARGET_HOST", "Lokio/ByteString;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, TARGET_HOST_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Cached field ID for TARGET_METHOD.
		/// </summary>
		static IntPtr TARGET_METHOD_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/field[@name='TARGET_METHOD']"
		[Register ("TARGET_METHOD")]
		public static global::MeldeVel.Okios.ByteString TargetMethod {
			get {
				if (TARGET_METHOD_jfieldId == IntPtr.Zero)
					TARGET_METHOD_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TARGET_METHOD", "Lokio/ByteString;");
				var __ret = JNIEnv.GetStaticObjectField (class_ref, TARGET_METHOD_jfieldId);
				// The returned wrapper refers to the same Java object that the static field holds.
				return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ByteString> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (TARGET_METHOD_jfieldId == IntPtr.Zero)
					TARGET_METHOD_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TARGET_METHOD", "Lokio/ByteString;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Writing a static field changes the value seen by every user of the Java class,
				// not just this wrapper.
				JNIEnv.SetStaticField (class_ref, TARGET_METHOD_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Cached field ID for TARGET_PATH.
		/// </summary>
		static IntPtr TARGET_PATH_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/field[@name='TARGET_PATH']"
		[Register ("TARGET_PATH")]
		public static global::MeldeVel.Okios.ByteString TargetPath {
			get {
				if (TARGET_PATH_jfieldId == IntPtr.Zero)
					TARGET_PATH_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TARGET_PATH", "Lokio/ByteString;");
				var __ret = JNIEnv.GetStaticObjectField (class_ref, TARGET_PATH_jfieldId);
				return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ByteString> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (TARGET_PATH_jfieldId == IntPtr.Zero)
					TARGET_PATH_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TARGET_PATH", "Lokio/ByteString;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, TARGET_PATH_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Cached field ID for TARGET_SCHEME.
		/// </summary>
		static IntPtr TARGET_SCHEME_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/field[@name='TARGET_SCHEME']"
		[Register ("TARGET_SCHEME")]
		public static global::MeldeVel.Okios.ByteString TargetScheme {
			get {
				if (TARGET_SCHEME_jfieldId == IntPtr.Zero)
					TARGET_SCHEME_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TARGET_SCHEME", "Lokio/ByteString;");
				var __ret = JNIEnv.GetStaticObjectField (class_ref, TARGET_SCHEME_jfieldId);
				return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ByteString> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (TARGET_SCHEME_jfieldId == IntPtr.Zero)
					TARGET_SCHEME_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TARGET_SCHEME", "Lokio/ByteString;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, TARGET_SCHEME_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Cached field ID for VERSION.
		/// </summary>
		static IntPtr VERSION_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/field[@name='VERSION']"
		[Register ("VERSION")]
		public static global::MeldeVel.Okios.ByteString Version {
			get {
				if (VERSION_jfieldId == IntPtr.Zero)
					VERSION_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "VERSION", "Lokio/ByteString;");
				var __ret = JNIEnv.GetStaticObjectField (class_ref, VERSION_jfieldId);
				return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ByteString> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (VERSION_jfieldId == IntPtr.Zero)
					VERSION_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "VERSION", "Lokio/ByteString;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, VERSION_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// A field ID belongs to the class, not to one object, so this single static cache serves
		/// the name field of every Header instance.
		/// </summary>
		static IntPtr name_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/field[@name='name']"
		[Register ("name")]
		public  MeldeVel.Okios.ByteString Name {
			get {
				if (name_jfieldId == IntPtr.Zero)
					name_jfieldId = JNIEnv.GetFieldID (class_ref, "name", "Lokio/ByteString;");
				// Reads through this wrapper's Handle, so the result is the name of this
				// particular Java object.
				var __ret = JNIEnv.GetObjectField (Handle, name_jfieldId);
				return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ByteString> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (name_jfieldId == IntPtr.Zero)
					name_jfieldId = JNIEnv.GetFieldID (class_ref, "name", "Lokio/ByteString;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// SetField writes only into the Java object behind this wrapper. Other Header
				// instances keep their own names.
				JNIEnv.SetField (Handle, name_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Cached field ID for the instance value field, shared across all Header objects.
		/// </summary>
		static IntPtr value_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/field[@name='value']"
		[Register ("value")]
		public  MeldeVel.Okios.ByteString Value {
			get {
				if (value_jfieldId == IntPtr.Zero)
					value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "Lokio/ByteString;");
				// Returns this entry's value as a new local reference, which the next line hands
				// to a managed ByteString.
				var __ret = JNIEnv.GetObjectField (Handle, value_jfieldId);
				return global::Java.Lang.Object.GetObject<global::MeldeVel.Okios.ByteString> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (value_jfieldId == IntPtr.Zero)
					value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "Lokio/ByteString;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// The local reference is deleted right after the write because the Java object now
				// holds the value itself.
				JNIEnv.SetField (Handle, value_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Holds the global class reference once FindClass has filled it in. Until then it is
		/// IntPtr.Zero.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// FindClass takes java_class_handle by ref: the first call resolves and stores the
				// class, and later calls return the stored handle.
				return JNIEnv.FindClass ("com/meldevel/okhttp/internal/spdy/Header", ref java_class_handle);
			}
		}

		/// <summary>
		/// Together with ThresholdType, this gives the Java.Lang.Object base the Java class that
		/// matches the managed Header type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Header); }
		}

		/// <summary>
		/// Wraps an existing Java Header reference. transfer states whether the wrapper takes
		/// ownership of javaReference.
		/// </summary>
		internal Header (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Lokio_ByteString_Lokio_ByteString_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/constructor[@name='Header' and count(parameter)=2 and parameter[1][@type='okio.ByteString'] and parameter[2][@type='okio.ByteString']]"
		[Register (".ctor", "(Lokio/ByteString;Lokio/ByteString;)V", "")]
		public Header (global::MeldeVel.Okios.ByteString p0, global::MeldeVel.Okios.ByteString p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already attached to this wrapper, so
			// building another would leave one managed instance with two Java objects.
			if (Handle != IntPtr.Zero)
				return;

			// When the runtime type is a managed subclass, creation goes through GetType() and a
			// signature string. This makes the Java object created match that subclass rather than
			// plain Header.
			if (GetType () != typeof (Header)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lokio/ByteString;Lokio/ByteString;)V", new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				// Creation is split in two: SetHandle records the handle on the wrapper before
				// FinishCreateInstance runs the Java constructor, so the wrapper already has its
				// handle while the constructor runs.
				JNIEnv.FinishCreateInstance (Handle, "(Lokio/ByteString;Lokio/ByteString;)V", new JValue (p0), new JValue (p1));
				return;
			}

			// The constructor method ID is looked up once and reused for every later Header built
			// this way.
			if (id_ctor_Lokio_ByteString_Lokio_ByteString_ == IntPtr.Zero)
				id_ctor_Lokio_ByteString_Lokio_ByteString_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lokio/ByteString;Lokio/ByteString;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lokio_ByteString_Lokio_ByteString_, new JValue (p0), new JValue (p1)),
					JniHandleOwnership.TransferLocalRef);
			// Passes the same two JValue arguments as StartCreateInstance, so the Java constructor
			// receives p0 as the name and p1 as the value.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lokio_ByteString_Lokio_ByteString_, new JValue (p0), new JValue (p1));
		}

		static IntPtr id_ctor_Lokio_ByteString_Ljava_lang_String_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/constructor[@name='Header' and count(parameter)=2 and parameter[1][@type='okio.ByteString'] and parameter[2][@type='java.lang.String']]"
		[Register (".ctor", "(Lokio/ByteString;Ljava/lang/String;)V", "")]
		public Header (global::MeldeVel.Okios.ByteString p0, string p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The C# string is converted to a Java string local reference before either branch
			// runs, so both paths share it.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			if (GetType () != typeof (Header)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lokio/ByteString;Ljava/lang/String;)V", new JValue (p0), new JValue (native_p1)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lokio/ByteString;Ljava/lang/String;)V", new JValue (p0), new JValue (native_p1));
				// The Java string is deleted once the constructor has finished. After that point
				// the Java object holds its own reference to any data it kept.
				JNIEnv.DeleteLocalRef (native_p1);
				return;
			}

			// Separate cache from the ByteString pair constructor, because this constructor has a
			// different JNI signature.
			if (id_ctor_Lokio_ByteString_Ljava_lang_String_ == IntPtr.Zero)
				id_ctor_Lokio_ByteString_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lokio/ByteString;Ljava/lang/String;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lokio_ByteString_Ljava_lang_String_, new JValue (p0), new JValue (native_p1)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lokio_ByteString_Ljava_lang_String_, new JValue (p0), new JValue (native_p1));
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static IntPtr id_ctor_Ljava_lang_String_Ljava_lang_String_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.meldevel.okhttp.internal.spdy']/class[@name='Header']/constructor[@name='Header' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public Header (string p0, string p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Both strings are converted up front. Each becomes its own local reference that must
			// be deleted on whichever path returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			if (GetType () != typeof (Header)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;Ljava/lang/String;)V", new JValue (native_p0), new JValue (native_p1)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;Ljava/lang/String;)V", new JValue (native_p0), new JValue (native_p1));
				// The subclass path deletes both local references before its early return,
				// matching the cleanup at the end of the method.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				return;
			}

			if (id_ctor_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_ctor_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;Ljava/lang/String;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_Ljava_lang_String_, new JValue (native_p0), new JValue (native_p1)),
					JniHandleOwnership.TransferLocalRef);
			// Runs the (String, String) Java constructor on the object allocated just above, with
			// p0 as the name and p1 as the value.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_Ljava_lang_String_, new JValue (native_p0), new JValue (native_p1));
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

	}
}
