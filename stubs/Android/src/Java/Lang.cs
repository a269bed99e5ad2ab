// Stand-in for the Android host: Java.Lang peers as plain .NET objects (no JVM behind them).
using System;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Object")]
    public class Object : IJavaObject, IDisposable, Java.Interop.IJavaPeerable
    {
        private static long _nextHandle = 0x1000;
        private IntPtr _handle;

        public Object()
        {
            // Handle is only a number counted up from 0x1000, unlike Mono.Android, where it is a
            // JNI reference to a Java peer; no Java object exists behind it.
            _handle = new IntPtr(Interlocked.Increment(ref _nextHandle));
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            _handle = handle != IntPtr.Zero ? handle : new IntPtr(Interlocked.Increment(ref _nextHandle));
        }

        public IntPtr Handle => _handle;

        public bool IsDisposed { get; private set; }

        public Class Class => new Class(GetType());

        public virtual Type ThresholdType => GetType();

        public virtual IntPtr ThresholdClass => IntPtr.Zero;

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This does nothing in this stub, unlike Mono.Android, where disposing releases the
        /// object's JNI reference.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public virtual string ToString(string format) => ToString();

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(double value) => new Double(value);
        public static implicit operator Object(float value) => new Float(value);

        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator int(Object value) => value is Integer i ? i.IntValue() : Convert.ToInt32(value?.ToString());
        public static explicit operator long(Object value) => value is Long l ? l.LongValue() : Convert.ToInt64(value?.ToString());
        public static explicit operator bool(Object value) => value is Boolean b ? b.BooleanValue() : Convert.ToBoolean(value?.ToString());
        public static explicit operator double(Object value) => value is Double d ? d.DoubleValue() : Convert.ToDouble(value?.ToString(), System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>Wraps any .NET value as a Java object, as Xamarin's JavaObject wrapper does.</summary>
        public static Object FromManaged(object value)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return o;
                case string s: return new String(s);
                case int i: return new Integer(i);
                case long l: return new Long(l);
                case bool b: return new Boolean(b);
                case double d: return new Double(d);
                case float f: return new Float(f);
                default: return new JavaObjectWrapper(value);
            }
        }

        /// <summary>Unwraps a wrapped .NET value.</summary>
        public virtual object ToManaged() => this;

        // Java.Lang.Object members the code calls through Java-style names
        public virtual int JavaHashCode() => GetHashCode();
    }

    /// <summary>A .NET object carried where a Java object is wanted.</summary>
    public sealed class JavaObjectWrapper : Object
    {
        public JavaObjectWrapper(object instance)
        {
            Instance = instance;
        }

        public object Instance { get; }

        public override object ToManaged() => Instance;

        public override string ToString() => Instance?.ToString();

        public override bool Equals(object obj) => obj is JavaObjectWrapper w ? Equals(w.Instance, Instance) : Equals(obj, Instance);

        public override int GetHashCode() => Instance?.GetHashCode() ?? 0;
    }

    public sealed class Class : Object
    {
        public Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        /// <summary>
        /// This gives the .NET type name, such as "System.String", where Java's getName gives a
        /// Java name such as "java.lang.String"; SimpleName and CanonicalName likewise come from
        /// the .NET Type.
        /// </summary>
        public string Name => Type.FullName;

        public string SimpleName => Type.Name;

        public string CanonicalName => Type.FullName;

        public static Class FromType(Type type) => new Class(type);

        /// <summary>
        /// This resolves a .NET type name through Type.GetType and throws TypeLoadException if the
        /// type is not found, unlike Java, which looks up a Java class and throws
        /// ClassNotFoundException.
        /// </summary>
        public static Class ForName(string name) => new Class(Type.GetType(name, true));

        public override bool Equals(object obj) => obj is Class c && c.Type == Type;

        public override int GetHashCode() => Type.GetHashCode();

        public override string ToString() => "class " + Type.FullName;
    }

    public interface ICharSequence : IJavaObject, System.Collections.Generic.IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
        string ToString();
    }

    public interface IComparable : IJavaObject
    {
        int CompareTo(Object o);
    }

    public interface IIterable : IJavaObject
    {
    }

    public interface ICloneable : IJavaObject
    {
    }

    public interface IAppendable : IJavaObject
    {
    }

    public sealed class String : Object, ICharSequence, IComparable, IConvertible
    {
        private readonly string _value;

        public String()
            : this(string.Empty)
        {
        }

        public String(string value)
        {
            _value = value ?? string.Empty;
        }

        public char CharAt(int index) => _value[index];

        public int Length() => _value.Length;

        public ICharSequence SubSequenceFormatted(int start, int end) => new String(_value.Substring(start, end - start));

        public int CompareTo(Object o) => string.CompareOrdinal(_value, o?.ToString());

        public bool IsEmpty => _value.Length == 0;

        public override object ToManaged() => _value;

        public override string ToString() => _value;

        public override bool Equals(object obj) => obj is String s ? s._value == _value : obj is string str && str == _value;

        public override int GetHashCode() => _value.GetHashCode();

        public System.Collections.Generic.IEnumerator<char> GetEnumerator() => _value.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public static implicit operator String(string value) => value == null ? null : new String(value);

        private IConvertible Value => _value;
        public TypeCode GetTypeCode() => TypeCode.String;
        public bool ToBoolean(IFormatProvider provider) => Value.ToBoolean(provider);
        public byte ToByte(IFormatProvider provider) => Value.ToByte(provider);
        public char ToChar(IFormatProvider provider) => Value.ToChar(provider);
        public DateTime ToDateTime(IFormatProvider provider) => Value.ToDateTime(provider);
        public decimal ToDecimal(IFormatProvider provider) => Value.ToDecimal(provider);
        public double ToDouble(IFormatProvider provider) => Value.ToDouble(provider);
        public short ToInt16(IFormatProvider provider) => Value.ToInt16(provider);
        public int ToInt32(IFormatProvider provider) => Value.ToInt32(provider);
        public long ToInt64(IFormatProvider provider) => Value.ToInt64(provider);
        public sbyte ToSByte(IFormatProvider provider) => Value.ToSByte(provider);
        public float ToSingle(IFormatProvider provider) => Value.ToSingle(provider);
        public string ToString(IFormatProvider provider) => _value;
        public object ToType(Type conversionType, IFormatProvider provider) => Value.ToType(conversionType, provider);
        public ushort ToUInt16(IFormatProvider provider) => Value.ToUInt16(provider);
        public uint ToUInt32(IFormatProvider provider) => Value.ToUInt32(provider);
        public ulong ToUInt64(IFormatProvider provider) => Value.ToUInt64(provider);
    }

    /// <summary>As in Mono.Android, a boxed Java number converts with System.Convert (a view's Tag set from an int is read back with Convert.ToInt32).</summary>
    public abstract class Number : Object, IConvertible
    {
        public abstract int IntValue();
        public abstract long LongValue();
        public abstract double DoubleValue();
        public virtual float FloatValue() => (float)DoubleValue();
        public virtual short ShortValue() => (short)IntValue();
        public virtual sbyte ByteValue() => (sbyte)IntValue();

        private IConvertible Managed => (IConvertible)ToManaged();

        TypeCode IConvertible.GetTypeCode() => Managed.GetTypeCode();
        bool IConvertible.ToBoolean(IFormatProvider provider) => Managed.ToBoolean(provider);
        byte IConvertible.ToByte(IFormatProvider provider) => Managed.ToByte(provider);
        char IConvertible.ToChar(IFormatProvider provider) => Managed.ToChar(provider);
        DateTime IConvertible.ToDateTime(IFormatProvider provider) => Managed.ToDateTime(provider);
        decimal IConvertible.ToDecimal(IFormatProvider provider) => Managed.ToDecimal(provider);
        double IConvertible.ToDouble(IFormatProvider provider) => Managed.ToDouble(provider);
        short IConvertible.ToInt16(IFormatProvider provider) => Managed.ToInt16(provider);
        int IConvertible.ToInt32(IFormatProvider provider) => Managed.ToInt32(provider);
        long IConvertible.ToInt64(IFormatProvider provider) => Managed.ToInt64(provider);
        sbyte IConvertible.ToSByte(IFormatProvider provider) => Managed.ToSByte(provider);
        float IConvertible.ToSingle(IFormatProvider provider) => Managed.ToSingle(provider);
        string IConvertible.ToString(IFormatProvider provider) => Managed.ToString(provider);
        object IConvertible.ToType(Type conversionType, IFormatProvider provider) => Managed.ToType(conversionType, provider);
        ushort IConvertible.ToUInt16(IFormatProvider provider) => Managed.ToUInt16(provider);
        uint IConvertible.ToUInt32(IFormatProvider provider) => Managed.ToUInt32(provider);
        ulong IConvertible.ToUInt64(IFormatProvider provider) => Managed.ToUInt64(provider);
    }

    public sealed class Integer : Number, IComparable
    {
        public const int MaxValue = int.MaxValue;
        public const int MinValue = int.MinValue;
        private readonly int _value;

        public Integer(int value)
        {
            _value = value;
        }

        public override int IntValue() => _value;
        public override long LongValue() => _value;
        public override double DoubleValue() => _value;
        public override object ToManaged() => _value;
        public int CompareTo(Object o) => _value.CompareTo(((Number)o).IntValue());
        public static Integer ValueOf(int value) => new Integer(value);
        /// <summary>
        /// This uses int.Parse, which accepts white space around the digits and throws
        /// FormatException or OverflowException, where Java's parseInt rejects white space and
        /// throws NumberFormatException.
        /// </summary>
        public static int ParseInt(string value) => int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        public static string ToString(int value) => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static string ToHexString(int value) => value.ToString("x");
        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Integer i && i._value == _value;
        public override int GetHashCode() => _value;
        public static implicit operator Integer(int value) => new Integer(value);
        public static explicit operator int(Integer value) => value._value;
    }

    public sealed class Long : Number, IComparable
    {
        private readonly long _value;

        public Long(long value)
        {
            _value = value;
        }

        public override int IntValue() => (int)_value;
        public override long LongValue() => _value;
        public override double DoubleValue() => _value;
        public override object ToManaged() => _value;
        public int CompareTo(Object o) => _value.CompareTo(((Number)o).LongValue());
        public static Long ValueOf(long value) => new Long(value);
        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Long l && l._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
    }

    public sealed class Double : Number, IComparable
    {
        private readonly double _value;

        public Double(double value)
        {
            _value = value;
        }

        public override int IntValue() => (int)_value;
        public override long LongValue() => (long)_value;
        public override double DoubleValue() => _value;
        public override object ToManaged() => _value;
        public int CompareTo(Object o) => _value.CompareTo(((Number)o).DoubleValue());
        public static Double ValueOf(double value) => new Double(value);
        /// <summary>
        /// This is .NET formatting, so 1.0 gives "1", where Java's Double.toString gives "1.0".
        /// </summary>
        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>
        /// double.Equals treats 0.0 and -0.0 as equal, unlike Java's Double.equals, which tells
        /// them apart.
        /// </summary>
        public override bool Equals(object obj) => obj is Double d && d._value.Equals(_value);
        public override int GetHashCode() => _value.GetHashCode();
    }

    public sealed class Float : Number, IComparable
    {
        private readonly float _value;

        public Float(float value)
        {
            _value = value;
        }

        public override int IntValue() => (int)_value;
        public override long LongValue() => (long)_value;
        public override double DoubleValue() => _value;
        public override float FloatValue() => _value;
        public override object ToManaged() => _value;
        public int CompareTo(Object o) => _value.CompareTo(((Number)o).FloatValue());
        /// <summary>
        /// As with Double, 2.0f gives "2" here, where Java gives "2.0".
        /// </summary>
        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Float f && f._value.Equals(_value);
        public override int GetHashCode() => _value.GetHashCode();
    }

    public sealed class Boolean : Object, IComparable, IConvertible
    {
        public static readonly Boolean True = new Boolean(true);
        public static readonly Boolean False = new Boolean(false);
        private readonly bool _value;

        public Boolean(bool value)
        {
            _value = value;
        }

        public bool BooleanValue() => _value;
        public override object ToManaged() => _value;
        public int CompareTo(Object o) => _value.CompareTo(((Boolean)o)._value);

        private IConvertible Value => _value;
        public TypeCode GetTypeCode() => TypeCode.Boolean;
        public bool ToBoolean(IFormatProvider provider) => _value;
        public byte ToByte(IFormatProvider provider) => Value.ToByte(provider);
        public char ToChar(IFormatProvider provider) => Value.ToChar(provider);
        public DateTime ToDateTime(IFormatProvider provider) => Value.ToDateTime(provider);
        public decimal ToDecimal(IFormatProvider provider) => Value.ToDecimal(provider);
        public double ToDouble(IFormatProvider provider) => Value.ToDouble(provider);
        public short ToInt16(IFormatProvider provider) => Value.ToInt16(provider);
        public int ToInt32(IFormatProvider provider) => Value.ToInt32(provider);
        public long ToInt64(IFormatProvider provider) => Value.ToInt64(provider);
        public sbyte ToSByte(IFormatProvider provider) => Value.ToSByte(provider);
        public float ToSingle(IFormatProvider provider) => Value.ToSingle(provider);
        public string ToString(IFormatProvider provider) => Value.ToString(provider);
        public object ToType(Type conversionType, IFormatProvider provider) => Value.ToType(conversionType, provider);
        public ushort ToUInt16(IFormatProvider provider) => Value.ToUInt16(provider);
        public uint ToUInt32(IFormatProvider provider) => Value.ToUInt32(provider);
        public ulong ToUInt64(IFormatProvider provider) => Value.ToUInt64(provider);
        public static Boolean ValueOf(bool value) => value ? True : False;
        public override string ToString() => _value ? "true" : "false";
        public override bool Equals(object obj) => obj is Boolean b && b._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    /// <summary>Runs a .NET action where Java wants a Runnable.</summary>
    public sealed class Runnable : Object, IRunnable
    {
        private readonly Action _handler;

        public Runnable(Action handler)
        {
            _handler = handler;
        }

        public void Run() => _handler?.Invoke();
    }

    public class Throwable : System.Exception, IJavaObject, Java.Interop.IJavaPeerable
    {
        public Throwable()
        {
        }

        public Throwable(string message)
            : base(message)
        {
        }

        public Throwable(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// This stub ignores the handle and ownership, and Handle below is always zero, unlike
        /// Mono.Android, which binds the exception to that Java throwable.
        /// </summary>
        public Throwable(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public IntPtr Handle => IntPtr.Zero;

        public string LocalizedMessage => Message;

        public Throwable Cause => InnerException as Throwable;

        /// <summary>
        /// This writes the .NET exception's text to standard error, not a Java stack trace.
        /// </summary>
        public void PrintStackTrace() => Console.Error.WriteLine(this);

        /// <summary>
        /// This does nothing here, unlike Mono.Android, where it releases the JNI reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message)
            : base(message)
        {
        }

        public Exception(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        public Exception(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message)
            : base(message)
        {
        }

        public RuntimeException(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException()
        {
        }

        public IllegalStateException(string message)
            : base(message)
        {
        }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException()
        {
        }

        public IllegalArgumentException(string message)
            : base(message)
        {
        }
    }

    public class SecurityException : RuntimeException
    {
        public SecurityException(string message)
            : base(message)
        {
        }
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public static long NanoTime() => System.Diagnostics.Stopwatch.GetTimestamp() * (1_000_000_000L / System.Diagnostics.Stopwatch.Frequency);

        /// <summary>
        /// Only the .NET heap is collected, since this stub has no Java heap.
        /// </summary>
        public static void Gc() => GC.Collect();

        /// <summary>
        /// This reads an environment variable, not a Java system property, so a key such as
        /// "line.separator" gives null here.
        /// </summary>
        public static string GetProperty(string key) => Environment.GetEnvironmentVariable(key);
    }

    public class Thread : Object
    {
        /// <summary>
        /// Each call gives a new object, unlike Java, where calls on the same thread return the
        /// same Thread.
        /// </summary>
        public static Thread CurrentThread() => new Thread();

        public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);
    }
}
