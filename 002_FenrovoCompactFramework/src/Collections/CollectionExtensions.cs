using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Fenrovo.CompactFramework.Collections
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// True for null and for a sequence with no element.
        /// </summary>
        public static bool IsNullOrEmpty(this IEnumerable source)
        {
            if (source == null)
            {
                return true;
            }

            var collection = source as ICollection;
            if (collection != null)
            {
                return collection.Count == 0;
            }

            var enumerator = source.GetEnumerator();
            try
            {
                return !enumerator.MoveNext();
            }
            finally
            {
                (enumerator as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Adds the items to the list, in their order.
        /// </summary>
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            Guard.ArgumentNull(list, nameof(list));
            if (items == null)
            {
                return;
            }

            var concrete = list as List<T>;
            if (concrete != null)
            {
                concrete.AddRange(items);
                return;
            }

            foreach (var item in items)
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// The element at the index, when the index is inside the list.
        /// </summary>
        public static bool TryGetElement<T>(this IList<T> list, int index, out T element)
        {
            if (list != null && index >= 0 && index < list.Count)
            {
                element = list[index];
                return true;
            }

            element = default(T);
            return false;
        }

        /// <summary>
        /// Adds the item unless the list holds it already. True when it was added.
        /// </summary>
        public static bool AddUnique<T>(this IList<T> list, T item)
        {
            Guard.ArgumentNull(list, nameof(list));
            if (list.Contains(item))
            {
                return false;
            }

            list.Add(item);
            return true;
        }

        /// <summary>
        /// Adds each item the list does not hold yet, in their order.
        /// </summary>
        public static void AddRangeUnique<T>(this IList<T> list, IEnumerable<T> items)
        {
            Guard.ArgumentNull(list, nameof(list));
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                list.AddUnique(item);
            }
        }

        /// <summary>
        /// Removes the items that match. Returns how many were removed.
        /// </summary>
        public static int RemoveAll<T>(this IList<T> list, Predicate<T> match)
        {
            Guard.ArgumentNull(list, nameof(list));
            Guard.ArgumentNull(match, nameof(match));
            int removed = 0;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (match(list[i]))
                {
                    list.RemoveAt(i);
                    removed++;
                }
            }

            return removed;
        }

        /// <summary>
        /// True when both hold the same distinct items, in any order; two nulls are equal.
        /// </summary>
        public static bool EqualsSet<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return new HashSet<T>(first).SetEquals(second);
        }

        /// <summary>
        /// Copies the dictionary; values that can copy themselves are copied too. Null stays null.
        /// </summary>
        public static Dictionary<K, V> DeepClone<K, V>(this Dictionary<K, V> source)
        {
            if (source == null)
            {
                return null;
            }

            var result = new Dictionary<K, V>(source.Comparer);
            foreach (var item in source)
            {
                result.Add(item.Key, CloneValue(item.Value));
            }

            return result;
        }

        /// <summary>
        /// Copies the list into a new list of the same kind when it has a parameterless
        /// constructor, else into a List; elements that can copy themselves are copied too.
        /// </summary>
        public static IList<T> DeepClone<T>(this IList<T> source)
        {
            if (source == null)
            {
                return null;
            }

            IList<T> result = null;
            var type = source.GetType();
            if (!type.IsArray && type.GetConstructor(Type.EmptyTypes) != null)
            {
                result = Activator.CreateInstance(type) as IList<T>;
            }

            if (result == null || result.IsReadOnly)
            {
                result = new List<T>(source.Count);
            }

            foreach (var item in source)
            {
                result.Add(CloneValue(item));
            }

            return result;
        }

        public static List<T> DeepClone<T>(this List<T> source)
        {
            return source == null ? null : source.Select(CloneValue).ToList();
        }

        private static V CloneValue<V>(V value)
        {
            var typed = value as IDeepCloneable<V>;
            if (typed != null)
            {
                return typed.DeepClone();
            }

            var untyped = value as IDeepCloneable;
            if (untyped != null)
            {
                return (V)untyped.DeepClone();
            }

            return value;
        }
    }
}
