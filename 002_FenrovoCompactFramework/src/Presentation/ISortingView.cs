/*
 * Sorting support. It holds whether sorting is allowed, the list of sortable properties and the
 * current sort descriptor. The default descriptor is null when it is left out.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.CompactFramework.Presentation {

    public interface ISortingView {

        bool AllowSort { get; set; }

        PropertySortDescriptor SortDescriptor { get; }

        void SetSortingProperties(IList<PropertyNameInfo> sortProperties, PropertySortDescriptor defaultSortDescriptor = null);

    }

}
