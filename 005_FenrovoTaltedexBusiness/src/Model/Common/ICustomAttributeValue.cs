using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Common {
    public interface ICustomAttributeValue : IChildBusinessObject, IValueComponent {
        int EntityID { get; }
        int AttributeID { get; }
        /// <summary>
        /// OriginalValue is untyped here. The generic interface hides it with a typed version.
        /// </summary>
        object OriginalValue { get; }
        string DisplayValue { get; }
    }
}
