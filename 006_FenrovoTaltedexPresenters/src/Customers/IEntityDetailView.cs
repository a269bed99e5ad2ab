/*
 * Shared base of the address, contacts, delivery address and owner detail views, adding an entity
 * ID, an AllowAddNew flag and an EntityMetadataType.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface IEntityDetailView : IDetailView
    {
        int EntityID { get; set; }
        bool AllowAddNew { get; set; }
        EntityMetadataType MetadataType { get; set; }
    }
}
