using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// Something that applies the current sort or filter of its view to its data.
    /// </summary>
    public interface ISortFilterApplier
    {
        Task ApplySortAsync();

        Task ApplyFilterAsync();
    }
}
