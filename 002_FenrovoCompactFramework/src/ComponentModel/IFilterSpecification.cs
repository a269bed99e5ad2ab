namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// A condition on items of type T that can be combined with others.
    /// </summary>
    public interface IFilterSpecification<T>
    {
        bool IsSatisfiedBy(T item);

        IFilterSpecification<T> And(IFilterSpecification<T> other);

        IFilterSpecification<T> Or(IFilterSpecification<T> other);

        IFilterSpecification<T> Not();
    }
}
