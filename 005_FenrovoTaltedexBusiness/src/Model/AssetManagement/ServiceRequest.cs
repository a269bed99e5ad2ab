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
	/// Service call request with one ServiceRequestDetail; no fridge reservation or linked requests
	/// are involved.
	/// </summary>
	public class ServiceRequest : AssetRequestBase, IDatabaseObject
	{
		private ServiceRequestDetail _detail;

		/// <summary>
		/// Initializes a new instance of the ServiceRequest class.
		/// </summary>
		/// <remarks>
		/// This is the default constructor for the ServiceRequest class, and it requires you to use the CreateNew factory
		/// method to create new instances.
		/// </remarks>
		/// <seealso cref="CreateNew()" />
		protected ServiceRequest()
		{
			// Default type for instances materialized from the database; CreateNew leaves it as
			// Service.
			_requestType = AssetRequestType.Service;
		}

		/// <summary>
		/// Initializes a new instance of the ServiceRequest class, using the given instance to initialize the new instance.
		/// </summary>
		/// <param name="instance">
		/// An instance of the ServiceRequest class that will be used to initialize the new instance.
		/// </param>
		protected ServiceRequest(ServiceRequest instance)
			: base(instance)
		{
			if (instance._detail != null)
			{
				// Deep cloned so edits on a clone never reach the source's detail.
				_detail = instance._detail.DeepClone();
			}
		}

		/// <summary>
		/// Gets the fridge request detail.
		/// </summary>
		public ServiceRequestDetail Detail
		{
			// Loads or creates the detail on first access, keyed by the current ID.
			get { return _detail ?? (_detail = GetOrCreateDetail()); }
		}

		protected override void ResetDetail()
		{
			if (_detail != null)
			{
				// Drops the cached detail so the next Detail access reloads it.
				DisposeHelper.DisposeAndNullify(ref _detail);
			}
		}

		/// <summary>
		/// Gets or creates detail for this request.
		/// </summary>
		private ServiceRequestDetail GetOrCreateDetail()
		{
			return ServiceRequestDetail.GetByID(this.ID) ?? ServiceRequestDetail.CreateNew(this.ID);
		}

		/// <summary>
		/// Returns an instance of the ServiceRequest class with the given id.
		/// </summary>
		/// <param name="id">
		/// The unique identifier of the request.
		/// </param>
		/// <returns>
		/// An instance of the ServiceRequest class with the given id; or null, if no such request was found.
		/// </returns>
		public override AssetRequestBase GetByID(int id)
		{
			return GetByID(id, () => new ServiceRequest(), AssetRequestBase.GetSelectQuery);
		}

		/// <summary>
		/// Gets a list of service requests.
		/// </summary>
		/// <param name="filterSpecification">
		/// Specifies the filtering of the result.
		/// </param>
		/// <returns>
		/// A list of requests that match the given filter.
		/// </returns>
		public static List<AssetRequestBase> GetList(IFilterSpecification<AssetRequestBase> filterSpecification)
		{
			// Both branches restrict results to Service requests.
			if (filterSpecification != null)
				filterSpecification = filterSpecification.And(PropertyEquals(RequestTypeProperty, (int)AssetRequestType.Service));
			else
				filterSpecification = PropertyEquals(RequestTypeProperty, (int)AssetRequestType.Service);

			return GetList(filterSpecification, () => new ServiceRequest(), AssetRequestBase.GetSelectQuery);
		}

		/// <summary>
		/// Gets all service requests.
		/// </summary>
		/// <returns>
		/// List of all service requests.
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
		/// Gets a list of ServiceRequest instances for the given customer.
		/// </summary>
		public static List<AssetRequestBase> GetByCustomerID(int customerID)
		{
			return GetList(PropertyEquals(CustomerIDProperty, customerID));
		}

		/// <summary>
		/// Saves the given instance of the ServiceRequest class, any contained ServiceRequestDetail will also be save.
		/// </summary>
		/// <param name="instance">
		/// An instance of the ServiceRequest class that will be saved.
		/// </param>
		/// <returns>
		/// A saved instance of the ServiceRequest class
		/// </returns>
		public static ServiceRequest SaveComplete(ServiceRequest instance)
		{
			try
			{
				DataContext.Database.BeginTransaction();

				if (instance.State != ObjectState.Deleted)
				{
					// Read before Save so pending edits on the detail survive the instance being
					// replaced by Save's result.
					ServiceRequestDetail detail = instance.Detail;
					instance = (ServiceRequest)instance.Save(instance);

					// Re-links the detail to the saved request, whose ID may change on insert.
					detail.SetParent(instance);
					detail = ServiceRequestDetail.Save(detail);

					instance._detail = detail;
				}
				else
				{
					// Detail is deleted before the request so no detail row is left without a
					// parent.
					ServiceRequestDetail detail = instance.Detail;
					detail.SetDeleted();
					ServiceRequestDetail.Save(detail);

					instance = (ServiceRequest)instance.Save(instance);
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
				// Runs on success and failure so cached commands never carry over.
				DataContext.Database.ClearCachedCommands();
			}

			return instance;
		}

		/// <summary>
		/// Creates a new instance of the ServiceRequest class.
		/// </summary>
		/// <param name="customerID">
		/// The value for the CustomerID property of the new instance.
		/// </param>
		/// <param name="visitID">
		/// The value for the VisitID property of the new instance.
		/// </param>
		/// <returns>
		/// An instance of the ServiceRequest class.
		/// </returns>
		public static ServiceRequest CreateNew(int customerID, int visitID)
		{
			ServiceRequest instance = new ServiceRequest();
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
			return new ServiceRequest(this);
		}
	}
}
