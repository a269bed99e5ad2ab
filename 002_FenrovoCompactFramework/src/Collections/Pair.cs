/*
 * A mutable pair of two values with value equality. Both values are compared with their type's
 * default equality comparer, and the hash combines both, so equal pairs hash alike.
 */
using System;
using System.Collections.Generic;

namespace Fenrovo.CompactFramework.Collections
{
    /// <summary>
    /// Two values kept together. Two pairs are equal when both of their values are.
    /// </summary>
    [Serializable]
    public class Pair<TFirst, TSecond> : IEquatable<Pair<TFirst, TSecond>>
    {
        public Pair()
        {
        }

        public Pair(TFirst first, TSecond second)
        {
            this.First = first;
            this.Second = second;
        }

        public TFirst First { get; set; }

        public TSecond Second { get; set; }

        public bool Equals(Pair<TFirst, TSecond> other)
        {
            // The default comparer handles null values, so two pairs of (null, 1) are equal.
            return other != null
                && EqualityComparer<TFirst>.Default.Equals(this.First, other.First)
                && EqualityComparer<TSecond>.Default.Equals(this.Second, other.Second);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Pair<TFirst, TSecond>);
        }

        public override int GetHashCode()
        {
            // First and Second are settable, so a pair used as a dictionary key must not change
            // while it is stored, or it can no longer be found.
            return HashCode.Combine(this.First, this.Second);
        }

        public override string ToString()
        {
            return string.Format("[{0}, {1}]", this.First, this.Second);
        }
    }
}
