/*
 * Filter panel of a view. Filters are added as item descriptors and bound to an IFilterDataObject,
 * and their descriptors are read or updated by key.
 */
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IFiltersView {

        IFilterDataObject FiltersDataSource { get; set; }

        string FiltersTitle { get; set; }

        void AddFilter(DetailItemDescriptor filterDescriptor);
        T GetFilterProperties<T>(string key) where T : DetailItemDescriptor;

        void UpdateFilterProperties(DetailItemDescriptor descriptor);

    }
}
