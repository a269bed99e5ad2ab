using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Common;
using System.Linq;
using Fenrovo.CompactFramework;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
	/// <summary>
	/// Removal request with one UninstallRequestDetail; saving it also reserves the fridge and
	/// keeps a linked relocation install in step with the detail's target CustomerID.
	/// </summary>
	public class UninstallRequest : AssetRequestBase, IDatabaseObject
	{
		private UninstallRequestDetail _detail;

		/// <summary>
		/// Initializes a new instance of the UninstallRequest class.
		/// </summary>
		/// <remarks>
		/// This is the default constructor for the UninstallRequest class, and it requires you to use the CreateNew factory
		/// method to create new instances.
		/// </remarks>
		/// <seealso cref="CreateNew()" />
		protected UninstallRequest()
		{
			// Default type for instances materialized from the database; CreateNew leaves it as
			// Uninstall.
			_requestType = AssetRequestType.Uninstall;
		}

		/// <summary>
		/// Initializes a new instance of the UninstallRequest class, using the given instance to initialize the new instance.
		/// </summary>
		/// <param name="instance">
		/// An instance of the UninstallRequest class that will be used to initialize the new instance.
		/// </param>
		protected UninstallRequest(UninstallRequest instance)
			: base(instance)
		{
			if (instance._detail != null)
			{
				_detail = instance._detail.DeepClone();
			}
		}

		/// <summary>
		/// Gets detail of this uninstall request.
		/// </summary>
		public UninstallRequestDetail Detail
		{
			// Loads or creates the detail on first access, keyed by the current ID.
			get { return _detail ?? (_detail = GetOrCreateDetail()); }
		}

		protected override void ResetDetail()
		{
			if (_detail != null)
			{
				DisposeHelper.DisposeAndNullify(ref _detail);
			}
		}

		/// <summary>
		/// Gets or creates detail for this request.
		/// </summary>
		private UninstallRequestDetail GetOrCreateDetail()
		{
			return UninstallRequestDetail.GetByID(this.ID) ?? UninstallRequestDetail.CreateNew(this.ID);
		}

		/// <summary>
		/// Gets an UninstallRequest by its asset request id.
		/// </summary>
		/// <param name="id">The unique identifier of the request to retrieve.</param>
		/// <returns>If found, the request as UninstallRequest; otherwise null.</returns>
		public static new UninstallRequest GetByAssetRequestID(int id)
		{
			return GetByID(id, () => new UninstallRequest(), AssetRequestBase.GetSelectQuery) as UninstallRequest;
		}

		/// <summary>
		/// Returns an instance of the UninstallRequest class with the given id.
		/// </summary>
		/// <param name="id">
		/// The unique identifier of the request.
		/// </param>
		/// <returns>
		/// An instance of the UninstallRequest class with the given id; or null, if no such request was found.
		/// </returns>
		public override AssetRequestBase GetByID(int id)
		{
			return GetByID(id, () => new UninstallRequest(), AssetRequestBase.GetSelectQuery);
		}

		/// <summary>
		/// Gets a list of uninstall requests.
		/// </summary>
		/// <param name="filterSpecification">
		/// Specifies the filtering of the result.
		/// </param>
		/// <returns>
		/// A list of requests that match the given filter.
		/// </returns>
		public static List<AssetRequestBase> GetList(IFilterSpecification<AssetRequestBase> filterSpecification)
		{
			// Both branches restrict results to Uninstall requests.
			if (filterSpecification != null)
				filterSpecification = filterSpecification.And(PropertyEquals(RequestTypeProperty, (int)AssetRequestType.Uninstall));
			else
				filterSpecification = PropertyEquals(RequestTypeProperty, (int)AssetRequestType.Uninstall);

			return GetList(filterSpecification, () => new UninstallRequest(), AssetRequestBase.GetSelectQuery);
		}

		/// <summary>
		/// Gets all uninstall requests.
		/// </summary>
		/// <returns>
		/// List of all uninstall requests.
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
		/// Gets a list of UninstallRequest instances for the given customer.
		/// </summary>
		public static List<AssetRequestBase> GetByCustomerID(int customerID)
		{
			return GetList(PropertyEquals(CustomerIDProperty, customerID));
		}

		/// <summary>
		/// Saves the given instance of the UninstallRequest class, any contained UninstallRequestDetail will also be save.
		/// </summary>
		/// <param name="instance">
		/// An instance of the UninstallRequest class that will be saved.
		/// </param>
		/// <returns>
		/// A saved instance of the UninstallRequest class
		/// </returns>
		public static UninstallRequest SaveComplete(UninstallRequest instance)
		{
			try
			{
				// Everything below, including the linked install and the fridge reservation, runs
				// in one transaction; InstallRequest.SaveComplete is called with false so it joins
				// it.
				DataContext.Database.BeginTransaction();

				if (instance.State != ObjectState.Deleted)
				{
					UninstallRequestDetail detail = instance.Detail;

					// A CustomerID on the detail means a relocation: the fridge is to be installed
					// at that customer after removal.
					int? customerID = detail.CustomerID;
					instance = (UninstallRequest)instance.Save(instance);

					detail.SetParent(instance);
					detail = UninstallRequestDetail.Save(detail);

					var fridge = FridgeInfo.GetByID(detail.FridgeID);
					// Marks the fridge as reserved by this request; the delete branch clears the
					// reservation.
					fridge.SetReserved(instance.ID);
					fridge = FridgeInfo.Save(fridge);

					InstallRequest existingInstall = null;
					// The relocation install is found through its detail's RelocationNo, which
					// holds this uninstall's ID.
					var relInstallDetail = InstallRequestDetail.GetList(BusinessObjectBase<InstallRequestDetail>.PropertyEquals("RelocationNo", instance.ID)).FirstOrDefault();
					if (relInstallDetail != null)
					{
						existingInstall = InstallRequest.GetByAssetRequestID(relInstallDetail.AssetRequestID);
						// An existing install is deleted when the relocation target is cleared or
						// changed, which leaves existingInstall null so a new one is created for
						// the new customer.
						if (existingInstall != null && (!customerID.HasValue || existingInstall.CustomerID != customerID.Value))
						{
							existingInstall.SetDeleted();
							existingInstall = InstallRequest.SaveComplete(existingInstall, false);
						}
					}

					// Creates the install only when none remains; an unchanged target keeps the
					// existing install untouched.
					if (customerID.HasValue && existingInstall == null)
					{
						var install = InstallRequest.CreateNew(
							customerID.Value,
							ApplicationContext.Current.CurrentVisit.ID,
							AssetRequestType.FridgeInstall);

						var installDetail = install.Detail;
						installDetail.FridgeID = fridge.ID;
						installDetail.FridgeTypeID = fridge.TypeID;
						installDetail.HierarchyItemID = fridge.HierarchyItemID;
						// Links the install back to this uninstall so later saves and deletes can
						// find it.
						installDetail.RelocationNo = instance.ID;

						InstallRequest.SaveComplete(install, false);
					}

					instance._detail = detail;
				}
				else
				{
					// Releases the fridge reservation before the request is removed.
					var fridge = FridgeInfo.GetByID(instance.Detail.FridgeID);
					fridge.SetReserved(null);
					FridgeInfo.Save(fridge);

					UninstallRequestDetail detail = instance.Detail;
					var installDetail = InstallRequestDetail.GetList(BusinessObjectBase<InstallRequestDetail>.PropertyEquals("RelocationNo", instance.ID)).FirstOrDefault();
					if (installDetail != null)
					{
						var install = InstallRequest.GetByAssetRequestID(installDetail.AssetRequestID);
						if (install != null)
						{
							install.SetDeleted();
							InstallRequest.SaveComplete(install, false);
						}
					}

					// The detail is deleted after the linked install and before the request row.
					detail.SetDeleted();
					UninstallRequestDetail.Save(detail);

					instance = (UninstallRequest)instance.Save(instance);
				}

				DataContext.Database.CommitTransaction();
			}
			catch (Exception)
			{
				DataContext.Database.RollbackTransaction();
				throw;
			}
			finally
			{
				// Runs on success and failure so cached commands never carry over to the next
				// save.
				DataContext.Database.ClearCachedCommands();
			}

			return instance;
		}

		/// <summary>
		/// Creates a new instance of the UninstallRequest class.
		/// </summary>
		/// <param name="customerID">
		/// The value for the CustomerID property of the new instance.
		/// </param>
		/// <param name="visitID">
		/// The value for the VisitID property of the new instance.
		/// </param>
		/// <returns>
		/// An instance of the UninstallRequest class.
		/// </returns>
		public static UninstallRequest CreateNew(int customerID, int visitID)
		{
			UninstallRequest instance = new UninstallRequest();
			instance.OriginalState = ObjectState.New;
			instance.Dirty = true;
			instance._customerID = customerID;
			instance._visitID = visitID;
			instance._requestDate = DateTime.Now;
			instance._requestStatusID = (int)FridgeRequestStatus.Requested;

			return instance;
		}

		protected override AssetRequestBase CreateClone()
		{
			return new UninstallRequest(this);
		}
	}
}
