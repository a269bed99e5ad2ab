/*
 * A delivery address list. It restores its settings from the arguments that
 * DeliveryAddressesActivity writes and builds one row type, whose holders get this fragment's
 * presenter. Selection is optional and single. Tapping a row selects it only when data changes are
 * not being saved. The close button reports OK by default.
 */
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
	public class DeliveryAddressesFragment : ListFragment<DeliveryAddressesPresenter>, IDeliveryAddressesView
	{
		#region Properties

		public Customer Customer { get; set; }

		public bool AllowAddNew { get; set; }

		public bool AllowUpdate { get; set; }

		public EntityMetadataType MetadataType { get; set; }

		public bool ShouldSaveDataChanges { get; set; }

		#endregion

		#region Constructors

		public DeliveryAddressesFragment() 
			: base()
		{
			this.CloseButtonDefaultViewResult = ViewResult.OK;
		}

		#endregion

		#region Overrides

		protected override void InitializeFromArguments(Bundle args)
		{
			// When no customer was written, the string default passed to the deserializer is null.
			this.Customer = JsonHelper.DeserializeObject<Customer>(args.GetString(DeliveryAddressesViewProxy.CustomerKey, null));
			// Flags missing from the bundle read as false.
			this.AllowUpdate = args.GetBoolean(DeliveryAddressesViewProxy.AllowUpdateKey, false);
			this.AllowAddNew = args.GetBoolean(DeliveryAddressesViewProxy.AllowAddNewKey, false);
			// Without a stored metadata type, Customer is used.
			this.MetadataType = (EntityMetadataType)args.GetInt(DeliveryAddressesViewProxy.MetadataTypeKey, (int)EntityMetadataType.Customer);
			this.ShouldSaveDataChanges = args.GetBoolean(DeliveryAddressesViewProxy.ShouldSaveDataChangesKey, false);
		}

		protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);

			this.SelectionMode = SelectionMode.OptionalSingle;
			this.ListView.HasDividers = true;
			this.ListView.HeaderVisible = false;
			// Tapping a row selects it only when ShouldSaveDataChanges is false.
			this.ListView.AllowRowClickSelection = !this.ShouldSaveDataChanges;
		}

		protected override System.Collections.Generic.IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			// The factory passes this.Presenter as it is when each holder is created, and the
			// holder keeps only a weak reference to it.
			return new[]
			{
				new TabularDataRowInfo(Resource.Layout.DeliveryAddressRowItem, typeof(DeliveryAddressRowItem), itemView => new DeliveryAddressRowItemHolder(itemView, this.Presenter))
			};
		}

		#endregion
	}
}
