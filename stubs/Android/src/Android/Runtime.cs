// Stand-in for the Android host: Android.Runtime (the Java bridge) reduced to plain .NET.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16,
    }

    /// <summary>A Java object seen from .NET; here every peer is a plain .NET object.</summary>
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property
        | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Enum | AttributeTargets.Struct, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
            : this(name)
        {
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }

        public string Signature { get; set; }

        public string Connector { get; set; }

        public bool DoNotGenerateAcw { get; set; }

        public int ApiSince { get; set; }
    }

    [AttributeUsage(AttributeTargets.ReturnValue | AttributeTargets.Parameter, AllowMultiple = false)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Constructor
        | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }

        public bool Conditional { get; set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>Gives the libraries' Resource ids the app's values (see ResourceTable.UpdateLibraryIds).</summary>
        public static void UpdateIdValues() => Android.Hosting.ResourceTable.UpdateLibraryIds();
    }

    public static class Extensions
    {
        /// <summary>
        /// Only the .NET type of the instance is checked here. The real JavaCast checks the Java
        /// object and can wrap it in a new TResult peer, so a cast that succeeds there can throw
        /// InvalidCastException here.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            if (instance == null)
            {
                return null;
            }
            if (instance is TResult result)
            {
                return result;
            }
            throw new InvalidCastException($"{instance.GetType().FullName} is not a {typeof(TResult).FullName}");
        }
    }

    /// <summary>
    /// Items are held in a plain .NET ArrayList here, not in a Java list as in Xamarin.Android.
    /// </summary>
    public class JavaList : Java.Lang.Object, IList
    {
        private readonly ArrayList _items = new ArrayList();

        public JavaList()
        {
        }

        public JavaList(IEnumerable items)
        {
            foreach (var item in items)
            {
                _items.Add(item);
            }
        }

        public object this[int index] { get => _items[index]; set => _items[index] = value; }
        public bool IsFixedSize => false;
        public bool IsReadOnly => false;
        public int Count => _items.Count;
        public bool IsSynchronized => false;
        public object SyncRoot => this;
        public int Add(object value) => _items.Add(value);
        public void Clear() => _items.Clear();
        public bool Contains(object value) => _items.Contains(value);
        public void CopyTo(Array array, int index) => _items.CopyTo(array, index);
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
        public int IndexOf(object value) => _items.IndexOf(value);
        public void Insert(int index, object value) => _items.Insert(index, value);
        public void Remove(object value) => _items.Remove(value);
        public void RemoveAt(int index) => _items.RemoveAt(index);
    }

    public class JavaList<T> : JavaList, IList<T>
    {
        public JavaList()
        {
        }

        public JavaList(IEnumerable<T> items)
            : base(items)
        {
        }

        public new T this[int index] { get => (T)base[index]; set => base[index] = value; }
        public void Add(T item) => base.Add(item);
        public bool Contains(T item) => base.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => base.CopyTo(array, arrayIndex);
        public int IndexOf(T item) => base.IndexOf(item);
        public void Insert(int index, T item) => base.Insert(index, item);
        public bool Remove(T item)
        {
            var had = base.Contains(item);
            base.Remove(item);
            return had;
        }

        public new IEnumerator<T> GetEnumerator()
        {
            foreach (var item in (IEnumerable)this)
            {
                yield return (T)item;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => base.GetEnumerator();
    }
}
