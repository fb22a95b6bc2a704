/*
 * Lets managed code run a Java NamedRunnable whose concrete class has no managed binding, by
 * calling its Java execute method through JNI.
 */
using System;
using Android.Runtime;

namespace MeldeVel.OkHttp.Internal_
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.meldevel.okhttp.internal']/class[@name='NamedRunnable']"
	[global::Android.Runtime.Register ("com/meldevel/okhttp/internal/NamedRunnable", DoNotGenerateAcw=true)]
	internal class NamedRunnableInvoker : NamedRunnable {
		static IntPtr id_execute;

		public NamedRunnableInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		protected override System.Type ThresholdType {
			get { return typeof (NamedRunnableInvoker); }
		}

		/// <summary>
		/// The method ID is cached on first use, and the virtual call runs the Java subclass's own
		/// execute.
		/// </summary>
		[Register ("execute", "()V", "GetExecuteHandler")]
		protected override void Execute ()
		{
			if (id_execute == IntPtr.Zero)
				id_execute = JNIEnv.GetMethodID (class_ref, "execute", "()V");
			JNIEnv.CallVoidMethod (Handle, id_execute);
		}

	}
}
