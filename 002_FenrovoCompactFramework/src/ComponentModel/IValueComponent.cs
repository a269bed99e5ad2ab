namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// An object that stands for one value, such as a custom attribute value.
    /// </summary>
    public interface IValueComponent
    {
        object Value { get; set; }

        bool IsEmpty { get; }

        string DisplayValue { get; }
    }

    public interface IValueComponent<V> : IValueComponent
    {
        new V Value { get; set; }
    }
}
