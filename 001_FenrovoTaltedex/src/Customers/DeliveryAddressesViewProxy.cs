/*
 * Carries the customer, permissions, metadata type and save-changes flag for the delivery address
 * list and binds it to DeliveryAddressesActivity. The key constants name the bundle entries that
 * the activity writes and the fragment reads. The add-new and metadata-type key strings equal
 * those in EntityDetailViewProxy.
 */
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
	public class DeliveryAddressesViewProxy : ListViewProxy, IDeliveryAddressesView
	{
		#region Constructors

		public DeliveryAddressesViewProxy()
			: base(typeof(DeliveryAddressesActivity))
		{
		}

		#endregion

		#region Properties

		public Customer Customer { get; set; }

		public bool AllowAddNew { get; set; }

		public bool AllowUpdate { get; set; }

		public EntityMetadataType MetadataType { get; set; }

		public bool ShouldSaveDataChanges { get; set; }

		#endregion

		#region Constants 

		public const string CustomerKey = "Customer";
		public const string AllowAddNewKey = "AllowAddNew";
		public const string AllowUpdateKey = "AllowUpdate";
		public const string MetadataTypeKey = "MetadataType";
		public const string ShouldSaveDataChangesKey = "ShouldSaveDataChanges";

		#endregion
	}
}
