// Stand-in for Android.Runtime and Java.Interop of Mono.Android: the interop attributes and casts the bound code uses, with no JNI behind them.
using System;

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.ReturnValue | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public static class ResourceIdManager
	{
		/// <summary>Called by each Resource class as it is initialised: its ids are made to agree with those of the classes seen before
		/// (one id per kind and name, no id for two names), as the app's build does for its libraries (see ResourceTable.Unify).</summary>
		public static void UpdateIdValues()
		{
			var type = new System.Diagnostics.StackFrame(1).GetMethod()?.DeclaringType;
			while (type?.DeclaringType != null)
			{
				type = type.DeclaringType;
			}
			if (type != null && type.Name == "Resource")
			{
				Android.Content.Res.ResourceTable.Unify(type);
			}
		}
	}

	public static class Extensions
	{
		public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
		{
			if (instance == null || instance is TResult)
			{
				return (TResult)instance;
			}
			throw new InvalidCastException("Unable to convert instance of type '" + instance.GetType().FullName + "' to type '" + typeof(TResult).FullName + "'.");
		}
	}
}

namespace Java.Interop
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute(string name) { Name = name; }
		public string Name { get; }
	}
}
