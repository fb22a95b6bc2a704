// Stand-in for Java.Lang of Mono.Android (java.lang bound to .NET): plain managed objects, no JVM.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
	public partial class Object : IJavaObject, IDisposable
	{
		static long s_next;

		public Object() : this(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
		}

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			// Handle is a number from a process-wide counter, not a JNI reference, and no Java
			// peer is created.
			Handle = handle != IntPtr.Zero ? handle : new IntPtr(Interlocked.Increment(ref s_next));
		}

		public IntPtr Handle { get; private set; }
		public Class Class { get { return new Class(GetType()); } }
		public bool IsDisposed { get; private set; }

		public void Dispose()
		{
			if (IsDisposed)
			{
				return;
			}
			// Only the flag changes and Handle keeps its value, unlike Mono.Android, where a
			// disposed object's Handle becomes IntPtr.Zero.
			IsDisposed = true;
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public static implicit operator Object(string value) { return value == null ? null : new String(value); }
		public static implicit operator Object(int value) { return new Integer(value); }
		public static implicit operator Object(bool value) { return new Boolean(value); }
		public static implicit operator Object(long value) { return new Long(value); }
		public static implicit operator Object(float value) { return new Float(value); }
		public static implicit operator Object(double value) { return new Double(value); }
		public static explicit operator string(Object value) { return value == null ? null : value.ToString(); }
		public static explicit operator int(Object value) { return value is Integer i ? i.IntValue() : int.Parse(value.ToString()); }
		public static explicit operator bool(Object value) { return value is Boolean b ? b.BooleanValue() : bool.Parse(value.ToString()); }
		public static explicit operator long(Object value) { return value is Long l ? l.LongValue() : long.Parse(value.ToString()); }
		public static explicit operator float(Object value) { return value is Float f ? f.FloatValue() : float.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture); }
		public static explicit operator double(Object value) { return value is Double d ? d.DoubleValue() : double.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture); }
	}

	public interface ICharSequence : IJavaObject, IEnumerable<char>
	{
		int Length();
		char CharAt(int index);
	}

	/// <summary>Boxes a .NET value as a Java object.</summary>
	public abstract class ValueObject<T> : Object
	{
		protected ValueObject(T value) { Value = value; }
		public T Value { get; }
		public override string ToString() { return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture); }
		public override bool Equals(object obj) { return obj is ValueObject<T> o && Equals(o.Value, Value); }
		public override int GetHashCode() { return Value == null ? 0 : Value.GetHashCode(); }
	}

	public sealed class String : ValueObject<string>, ICharSequence
	{
		public IEnumerator<char> GetEnumerator() { return Value.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return Value.GetEnumerator(); }
		public String(string value) : base(value ?? string.Empty) { }
		public int Length() { return Value.Length; }
		public char CharAt(int index) { return Value[index]; }
	}

	public sealed class Integer : ValueObject<int>
	{
		public Integer(int value) : base(value) { }
		public int IntValue() { return Value; }
		public static Integer ValueOf(int value) { return new Integer(value); }
	}

	public sealed class Long : ValueObject<long>
	{
		public Long(long value) : base(value) { }
		public long LongValue() { return Value; }
	}

	public sealed class Float : ValueObject<float>
	{
		public Float(float value) : base(value) { }
		public float FloatValue() { return Value; }
	}

	public sealed class Double : ValueObject<double>
	{
		public Double(double value) : base(value) { }
		public double DoubleValue() { return Value; }
	}

	public sealed class Boolean : ValueObject<bool>
	{
		public Boolean(bool value) : base(value) { }
		public bool BooleanValue() { return Value; }
	}

	public sealed class Class : Object
	{
		public Class(Type type) { Type = type; }
		public Type Type { get; }
		/// <summary>
		/// This is the .NET full type name, not the Java class name that getName gives on a device.
		/// </summary>
		public string Name { get { return Type.FullName; } }
		public static Class FromType(Type type) { return new Class(type); }
		public Java.Lang.Reflect.Field GetDeclaredField(string name)
		{
			// Without DeclaredOnly this also finds public and protected fields inherited from base
			// types; Java's getDeclaredField sees only fields the class itself declares.
			var f = Type.GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance);
			if (f == null)
			{
				throw new NoSuchFieldException(name);
			}
			return new Java.Lang.Reflect.Field(f);
		}
		public override string ToString() { return "class " + Name; }
	}

	public interface IRunnable : IJavaObject
	{
		void Run();
	}

	public class Runnable : Object, IRunnable
	{
		readonly Action m_action;
		public Runnable(Action handler) { m_action = handler; }
		public virtual void Run() { m_action?.Invoke(); }
	}

	public sealed class Runtime : Object
	{
		static readonly Runtime s_runtime = new Runtime();
		public static Runtime GetRuntime() { return s_runtime; }
		public long MaxMemory() { return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes; }
		public long TotalMemory() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
		public long FreeMemory() { return Math.Max(0, TotalMemory() - GC.GetTotalMemory(false)); }
	}

	public partial class Throwable : System.Exception, IJavaObject, IDisposable
	{
		static long s_next = 1L << 40;
		public Throwable() : base() { Handle = new IntPtr(Interlocked.Increment(ref s_next)); }
		public Throwable(string message) : base(message) { Handle = new IntPtr(Interlocked.Increment(ref s_next)); }
		public IntPtr Handle { get; }
		public virtual string LocalizedMessage { get { return Message; } }
		public void Dispose() { }
	}

	public class Exception : Throwable
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}

	public class Error : Throwable
	{
	}

	public class RuntimeException : Exception
	{
		public RuntimeException() { }
		public RuntimeException(string message) : base(message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException(string message) : base(message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException(string message) : base(message) { }
	}

	public class UnsupportedOperationException : RuntimeException
	{
		public UnsupportedOperationException(string message) : base(message) { }
	}

	public sealed class StringBuilder : Object
	{
		/// <summary>
		/// There is no Append, so the builder stays empty: Length gives 0 and ToString an empty
		/// string.
		/// </summary>
		readonly System.Text.StringBuilder m_sb = new System.Text.StringBuilder();
		public int Length() { return m_sb.Length; }
		public override string ToString() { return m_sb.ToString(); }
	}

	public class IllegalAccessException : Exception
	{
	}

	public class NoSuchFieldException : Exception
	{
		public NoSuchFieldException(string message) : base(message) { }
	}
}

namespace Java.Lang.Reflect
{
	public sealed class Field : Java.Lang.Object
	{
		readonly System.Reflection.FieldInfo m_field;
		public Field(System.Reflection.FieldInfo field) { m_field = field; }
		public bool Accessible { get; set; }
		/// <summary>
		/// Accessible is never read, so private fields are read and written either way, where Java
		/// throws IllegalAccessException unless setAccessible(true) was called.
		/// </summary>
		public Java.Lang.Object Get(Java.Lang.Object obj) { return Box(m_field.GetValue(obj)); }
		public void Set(Java.Lang.Object obj, Java.Lang.Object value) { m_field.SetValue(obj, value is Java.Lang.ValueObject<int> i ? (object)i.Value : value); }
		static Java.Lang.Object Box(object v)
		{
			switch (v)
			{
				case null: return null;
				case Java.Lang.Object o: return o;
				case int i: return i;
				case bool b: return b;
				case long l: return l;
				case float f: return f;
				case double d: return d;
				default: return v.ToString();
			}
		}
	}
}
