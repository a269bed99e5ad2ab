using System.ComponentModel;

namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// An item that gives its own sort key for a property instead of the property value.
    /// </summary>
    public interface ICustomSortCallback
    {
        object GetCustomSortValue(PropertyDescriptor descriptor);
    }
}
