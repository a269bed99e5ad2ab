/*
 * A shared proxy for entity detail screens that holds the entity ID, add-new flag and metadata
 * type on top of the detail proxy. The activity type is passed in through the constructor.
 * EntityDetailActivity writes the key constants and EntityDetailFragment reads them.
 */
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Customers
{
	public class EntityDetailViewProxy : DetailViewProxy, Taltedex.Presenters.Customers.IEntityDetailView
	{
		#region Constructors

		public EntityDetailViewProxy(System.Type viewType)
			: base(viewType)
		{
		}

		#endregion

		#region Properties

		public int EntityID { get; set; }

		public bool AllowAddNew { get; set; }

		public EntityMetadataType MetadataType { get; set; }
		#endregion

		#region Constants

		public const string EntityIDKey = "EntityID";
		public const string AllowAddNewKey = "AllowAddNew";
		public const string MetadataTypeKey = "MetadataType";

		#endregion
	}
}
