using System;

namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// Base of the filters: derived types decide IsSatisfiedBy, the combinations are built here.
    /// </summary>
    [Serializable]
    public abstract class FilterSpecification<T> : IFilterSpecification<T>
    {
        public abstract bool IsSatisfiedBy(T item);

        /// <summary>
        /// A null other leaves this filter as it is.
        /// </summary>
        public IFilterSpecification<T> And(IFilterSpecification<T> other)
        {
            return other == null ? this : new AndFilterSpecification<T>(this, other);
        }

        public IFilterSpecification<T> Or(IFilterSpecification<T> other)
        {
            return other == null ? this : new OrFilterSpecification<T>(this, other);
        }

        public IFilterSpecification<T> Not()
        {
            return new NotFilterSpecification<T>(this);
        }
    }

    /// <summary>
    /// Both parts must hold; the right part is not evaluated when the left one fails.
    /// </summary>
    [Serializable]
    public class AndFilterSpecification<T> : FilterSpecification<T>
    {
        public AndFilterSpecification(IFilterSpecification<T> left, IFilterSpecification<T> right)
        {
            Guard.ArgumentNull(left, nameof(left));
            Guard.ArgumentNull(right, nameof(right));
            this.Left = left;
            this.Right = right;
        }

        public IFilterSpecification<T> Left { get; private set; }

        public IFilterSpecification<T> Right { get; private set; }

        public override bool IsSatisfiedBy(T item)
        {
            return this.Left.IsSatisfiedBy(item) && this.Right.IsSatisfiedBy(item);
        }
    }

    /// <summary>
    /// One of the parts must hold; the right part is not evaluated when the left one holds.
    /// </summary>
    [Serializable]
    public class OrFilterSpecification<T> : FilterSpecification<T>
    {
        public OrFilterSpecification(IFilterSpecification<T> left, IFilterSpecification<T> right)
        {
            Guard.ArgumentNull(left, nameof(left));
            Guard.ArgumentNull(right, nameof(right));
            this.Left = left;
            this.Right = right;
        }

        public IFilterSpecification<T> Left { get; private set; }

        public IFilterSpecification<T> Right { get; private set; }

        public override bool IsSatisfiedBy(T item)
        {
            return this.Left.IsSatisfiedBy(item) || this.Right.IsSatisfiedBy(item);
        }
    }

    [Serializable]
    public class NotFilterSpecification<T> : FilterSpecification<T>
    {
        public NotFilterSpecification(IFilterSpecification<T> inner)
        {
            Guard.ArgumentNull(inner, nameof(inner));
            this.Inner = inner;
        }

        public IFilterSpecification<T> Inner { get; private set; }

        public override bool IsSatisfiedBy(T item)
        {
            return !this.Inner.IsSatisfiedBy(item);
        }
    }

    /// <summary>
    /// A filter no item satisfies; in SQL it is a condition that is never true.
    /// </summary>
    [Serializable]
    public class NoMatchFilterSpecification<T> : FilterSpecification<T>
    {
        public override bool IsSatisfiedBy(T item)
        {
            return false;
        }
    }

    /// <summary>
    /// A filter given as a predicate. It is checked in memory only and has no SQL form.
    /// </summary>
    [Serializable]
    public class ExpressionFilterSpecification<T> : FilterSpecification<T>
    {
        private readonly Func<T, bool> _predicate;

        public ExpressionFilterSpecification(Func<T, bool> predicate)
        {
            Guard.ArgumentNull(predicate, nameof(predicate));
            this._predicate = predicate;
        }

        public override bool IsSatisfiedBy(T item)
        {
            return this._predicate(item);
        }
    }
}
