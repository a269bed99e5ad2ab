using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.CompactFramework;


namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
	/// <summary>
	/// Request of type FridgeInstall, DecorationInstall or FridgeSwap with one lazily loaded
	/// InstallRequestDetail; the request row and the detail row are saved together by SaveComplete.
	/// </summary>
	public class InstallRequest : AssetRequestBase, IDatabaseObject
	{
		private InstallRequestDetail _detail;

		/// <summary>
		/// Initializes a new instance of the InstallRequest class.
		/// </summary>
		/// <remarks>
		/// This is the default constructor for the InstallRequest class, and it requires you to use the CreateNew factory
		/// method to create new instances.
		/// </remarks>
		/// <seealso cref="CreateNew()" />
		protected InstallRequest()
		{
			// Default type for instances materialized from the database; CreateNew overwrites it
			// with the caller's type, so a swap keeps FridgeSwap.
			_requestType = AssetRequestType.FridgeInstall;
		}

		/// <summary>
		/// Initializes a new instance of the InstallRequest class, using the given instance to initialize the new instance.
		/// </summary>
		/// <param name="instance">
		/// An instance of the InstallRequest class that will be used to initialize the new instance.
		/// </param>
		protected InstallRequest(InstallRequest instance) : base(instance)
		{
			if (instance._detail != null)
			{
				// The detail is deep cloned so edits on a clone never reach the source's detail.
				_detail = instance._detail.DeepClone();
			}
		}

		/// <summary>
		/// Gets the detail of the current fridge request.
		/// </summary>
		public InstallRequestDetail Detail
		{
			// Loads or creates the detail on first access, keyed by the current ID, so reading it
			// before the request is saved yields a detail tied to the unsaved ID until SetParent
			// runs.
			get { return _detail ?? (_detail = GetOrCreateDetail()); }
		}

		protected override void ResetDetail()
		{
			if (_detail != null)
			{
				// Drops the cached detail so the next Detail access reloads it from the database.
				DisposeHelper.DisposeAndNullify(ref _detail);
			}
		}

		/// <summary>
		/// Gets or creates detail for this request.
		/// </summary>
		private InstallRequestDetail GetOrCreateDetail()
		{
			return InstallRequestDetail.GetByID(this.ID) ?? InstallRequestDetail.CreateNew(this.ID);
		}

		/// <summary>
		/// Creates a new instance of the InstallRequest class.
		/// </summary>
		/// <param name="customerID">
		/// The value for the CustomerID property of the new instance.
		/// </param>
		/// <param name="visitID">
		/// The value for the VisitID property of the new instance.
		/// </param>
		/// <returns>
		/// An instance of the InstallRequest class.
		/// </returns>
		public static InstallRequest CreateNew(int customerID, int visitID, AssetRequestType requestType)
		{
			InstallRequest instance = new InstallRequest();
			instance.OriginalState = ObjectState.New;
			instance.Dirty = true;
			instance._customerID = customerID;
			instance._visitID = visitID;
			instance._requestDate = DateTime.Now;
			instance._requestType = requestType;
			instance._requestStatusID = (int)FridgeRequestStatus.Requested;
			return instance;
		}

		/// <summary>
		/// Gets an InstallRequest by its asset request id.
		/// </summary>
		/// <param name="id">The unique identifier of the request to retrieve.</param>
		/// <returns>If found, the request as InstallRequest; otherwise null.</returns>
		public static new InstallRequest GetByAssetRequestID(int id)
		{
			return GetByID(id, () => new InstallRequest(), AssetRequestBase.GetSelectQuery) as InstallRequest;
		}

		/// <summary>
		/// Returns an instance of the InstallRequest class with the given id.
		/// </summary>
		/// <param name="id">
		/// The unique identifier of the request.
		/// </param>
		/// <returns>
		/// An instance of the InstallRequest class with the given id; or null, if no such request was found.
		/// </returns>
		public override AssetRequestBase GetByID(int id)
		{
			return GetByID(id, () => new InstallRequest(), AssetRequestBase.GetSelectQuery);
		}

		/// <summary>
		/// Gets a list of fridge requests.
		/// </summary>
		/// <param name="filterSpecification">
		/// Specifies the filtering of the result.
		/// </param>
		/// <returns>
		/// A list of requests that match the given filter.
		/// </returns>
		public static List<AssetRequestBase> GetList(IFilterSpecification<AssetRequestBase> filterSpecification)
		{
			// Both branches restrict results to install, decoration and swap types, so callers never
			// receive other request kinds from this class.
			if (filterSpecification != null)
				filterSpecification = filterSpecification.And(PropertyIn(RequestTypeProperty, new int[] { (int)AssetRequestType.FridgeInstall, (int)AssetRequestType.DecorationInstall, (int)AssetRequestType.FridgeSwap }));
			else
				filterSpecification = PropertyIn(RequestTypeProperty, new int[] { (int)AssetRequestType.FridgeInstall, (int)AssetRequestType.DecorationInstall, (int)AssetRequestType.FridgeSwap });

			return GetList(filterSpecification, () => new InstallRequest(), AssetRequestBase.GetSelectQuery);
		}

		/// <summary>
		/// Gets all fridge requests.
		/// </summary>
		/// <returns>
		/// List of all fridge requests.
		/// </returns>
		/// <remarks>
		/// Should typically be avoided in clients, as this can impose a serious impact on performance. Try to aim for a more specific
		/// filter when calling methods to retrieve lists.
		/// </remarks>
		/// <seealso cref="GetList(IFilterSpecification)">GetList(IFilterSpecification)</seealso>
		public static List<AssetRequestBase> GetAll()
		{
			return GetList(null);
		}

		/// <summary>
		/// Gets a list of InstallRequest instances for the given customer.
		/// </summary>
		public static List<AssetRequestBase> GetByCustomerID(int customerID)
		{
			return GetList(PropertyEquals(CustomerIDProperty, customerID));
		}

		/// <summary>
		/// Saves the given instance of the InstallRequest class, any contained InstallRequestDetail will also be save.
		/// </summary>
		/// <param name="instance">
		/// An instance of the InstallRequest class that will be saved.
		/// </param>
		/// <returns>
		/// A saved instance of the InstallRequest class
		/// </returns>
		public static InstallRequest SaveComplete(InstallRequest instance, bool inTransaction = true)
		{
			try
			{
				// Pass false when the caller already holds a transaction, as UninstallRequest
				// does; this method then neither commits nor rolls back.
				if (inTransaction)
					DataContext.Database.BeginTransaction();

				if (instance.State != ObjectState.Deleted)
				{
					// The detail is read before Save because Save returns a fresh instance whose
					// detail would be reloaded by ID rather than carry the pending edits.
					InstallRequestDetail detail = instance.Detail;
					instance = (InstallRequest)instance.Save(instance);

					// Re-links the detail to the saved request, which may have a new ID after
					// insert.
					detail.SetParent(instance);
					detail = InstallRequestDetail.SaveComplete(detail);

					instance._detail = detail;
				}
				else
				{
					// On delete the detail goes first, then the request, so the detail row never
					// outlives its parent.
					InstallRequestDetail detail = instance.Detail;
					detail.SetDeleted();
					InstallRequestDetail.SaveComplete(detail);

					instance = (InstallRequest)instance.Save(instance);
				}

				if (inTransaction)
					DataContext.Database.CommitTransaction();
			}
			catch (Exception)
			{
				if (inTransaction)
					DataContext.Database.RollbackTransaction();
				// Rethrows after rollback so callers see the failure; with inTransaction false,
				// the caller's transaction handles rollback.
				throw;
			}

			return instance;
		}

		protected override AssetRequestBase CreateClone()
		{
			return new InstallRequest(this);
		}
	}
}
