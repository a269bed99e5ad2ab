/*
 * Shows asset requests as a list, either for the selected customer or for all customers, and lets
 * the user view, modify or delete eligible requests. The list can be narrowed by a category tab
 * (Today or History), a request-type combo and the search bar text. ConfigureView reads the asset
 * name setting and the sort options. OnBeginLoadViewDataAsync then builds the type filter and
 * binds a RequestsFilterData, whose FilterChanged event re-runs filtering under the view lock.
 * ProvideListItems loads and sorts the rows, and ApplyFilterCore ANDs the conditions together.
 * OnUnloadData unhooks and disposes the filter data, and RebindData attaches it again.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;

#endregion

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
	public class AssetRequestsPresenter : DocumentsPresenter<AssetRequestBase,AssetRequestRowItem,IAssetRequestsView>
	{
		/// <summary>
		/// These names serve as the NavigationAction names, the switch keys in PerformActionAsync
		/// and the checks in IsActionSupported, so all three places must use the same constants.
		/// </summary>
		private const string DeleteRequestAction = "DeleteRequest";
		private const string ModifyRequestAction = "ModifyRequest";

		/// <summary>
		/// Inserted into the friendly enum names of the filter labels, passed to every row item and
		/// used in the reservation-release error. It is set in ConfigureView, which must therefore
		/// run before OnBeginLoadViewDataAsync builds the labels.
		/// </summary>
		private string _assetName;
		/// <summary>
		/// Created in OnBeginLoadViewDataAsync and disposed and set to null in OnUnloadData.
		/// ApplyFilterCore and OnFilterDataChanged read it directly, so filtering relies on the
		/// data being loaded.
		/// </summary>
		private RequestsFilterData _filterData;
		private readonly IAssetManager _assetManager;

		public AssetRequestsPresenter(IAssetManager assetManager)
		{
			_assetManager = assetManager;
		}

		public override void ConfigureView()
		{
			// Get the assest management name from the settings.
			_assetName = ApplicationContext.Current.GetSetting<string>("AssetManagementSgName");

			// Get request list specific properties.
			View.Title = Resources.Assets_RequestPlural;
			View.NeedsSavingConfirmation = false;

			// Let the list load first, filters to load later on demand
			View.DelayLoad = false;

			// We allow sorting
			View.AllowSort = true;

			List<PropertyNameInfo> sortingProperties = new List<PropertyNameInfo>();
			// The customer sort column is offered only for the unscoped list. When a customer is
			// selected, ProvideListItems loads only that customer's requests, so every row shares
			// one name.
			if (View.SelectedCustomer == null)
				sortingProperties.Add(new PropertyNameInfo(AssetRequestRowItem.CustomerNameProperty, Resources.CommonTexts_Customer));
			sortingProperties.Add(new PropertyNameInfo(AssetRequestRowItem.FormattedRequestDateProperty, Resources.Assets_RequestDate));
			sortingProperties.Add(new PropertyNameInfo(AssetRequestRowItem.FridgeTypeProperty, Resources.CommonTexts_Type));
			sortingProperties.Add(new PropertyNameInfo(AssetRequestRowItem.RequestStatusProperty, Resources.CommonTexts_Status));
			sortingProperties.Add(new PropertyNameInfo(AssetRequestRowItem.RequestTypeProperty, Resources.Assets_RequestType));
			View.SetSortingProperties(sortingProperties, new PropertySortDescriptor(AssetRequestRowItem.FormattedRequestDateProperty, SortDirection.Descending));

			// "Search" means "Go" in this case, for a simple reason: the filter must be applied 
			// also when no filters are selected, in order to properly apply the category filter.  
			View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced), null);

			// Add custom categories
			AddDocumentsCategories();
		}

		protected override Task OnBeginLoadViewDataAsync()
		{
			// Create the filters objects
			List<NamedItem> requestTypes = new List<NamedItem>();
			// The -1 "All" entry matches the initial and reset TypeID of RequestsFilterData.
			// ApplyFilterCore adds a type condition only for IDs above zero, so "All" narrows
			// nothing. Each other label formats the enum's friendly name with _assetName as its
			// argument.
			requestTypes.AddRange(new[]
				{
					new NamedItem(-1,Resources.CommonTexts_All),
					new NamedItem((int) AssetRequestType.FridgeInstall, string.Format(TypeHelper.GetEnumFriendlyName(typeof(AssetRequestType),AssetRequestType.FridgeInstall),_assetName)),
					new NamedItem((int) AssetRequestType.Uninstall, string.Format(TypeHelper.GetEnumFriendlyName(typeof(AssetRequestType),AssetRequestType.Uninstall),_assetName)),
					new NamedItem((int) AssetRequestType.Service, string.Format(TypeHelper.GetEnumFriendlyName(typeof(AssetRequestType),AssetRequestType.Service),_assetName)),
					new NamedItem((int) AssetRequestType.Collect,string.Format(TypeHelper.GetEnumFriendlyName(typeof(AssetRequestType),AssetRequestType.Collect),_assetName)),
					new NamedItem((int) AssetRequestType.Relocation, string.Format(TypeHelper.GetEnumFriendlyName(typeof(AssetRequestType),AssetRequestType.Relocation),_assetName))
				});

			_filterData = new RequestsFilterData();

			// Define the search filters for the view.
			View.AddFilter(new DetailComboBoxItemDescriptor(Resources.Assets_RequestType, RequestsFilterData.TypeIDProperty, NamedItem.IDProperty,
				NamedItem.NameProperty, requestTypes));

			// The filter values are held by the datasource: this enables monitoring changes without specifying them explicitly 
			_filterData.FilterChanged += OnFilterDataChanged;
			// Binding the filter object lets the combo write its selection into TypeID. RebindData
			// assigns it again after a rebind, and OnUnloadData clears it.
			View.FiltersDataSource = _filterData;

			return base.OnBeginLoadViewDataAsync();
		}

		public override async Task PerformActionAsync(NavigationAction action)
		{
			await PerformActionAsync(action, null);
		}

		protected override Task OnEndLoadViewDataAsync()
		{
			// By default we select the 'Today' category on start up!
			View.SelectTab(DocumentsCategory.Today.ToString());
			return Task.CompletedTask;
		}

		protected override void ApplyFilterCore()
		{
			base.ApplyFilterCore();

			// Stays null for categories other than None, Today and History, which adds no category
			// condition. Today needs RequestDate equal to DateTime.Today and History needs it
			// earlier, so a request dated tomorrow appears in neither.
			IFilterSpecification<AssetRequestRowItem> filter = null;
			switch (View.SelectedCategory)
			{
				case DocumentsCategory.None:
					filter = BusinessObject<AssetRequestRowItem>.NoMatchingFilter;
					break;
				case DocumentsCategory.Today:
					filter = BusinessObject<AssetRequestRowItem>.PropertyEquals(AssetRequestRowItem.RequestDateProperty, DateTime.Today);
					break;
				case DocumentsCategory.History:
					filter = BusinessObject<AssetRequestRowItem>.PropertyLessThan(AssetRequestRowItem.RequestDateProperty, DateTime.Today);
					break;
			}

			// Both FridgeInstall and Collect select rows whose type is FridgeInstall, split by
			// RelocationNo. Choosing FridgeInstall keeps those without a relocation number, and
			// choosing Collect keeps those with one. Any other ID matches its own type.
			if (_filterData.TypeID > 0)
			{
				IFilterSpecification<AssetRequestRowItem> specification = null;
				switch (_filterData.TypeID)
				{
					case (int) AssetRequestType.FridgeInstall:
					{
						specification = BusinessObject<AssetRequestRowItem>
							.PropertyEquals(AssetRequestRowItem.AssetRequestTypeProperty, (AssetRequestType) _filterData.TypeID)
							.And(BusinessObject<AssetRequestRowItem>.PropertyIsNull(AssetRequestRowItem.RelocationNoProperty));
					}
						break;
					case (int) AssetRequestType.Collect:
					{
						specification = BusinessObject<AssetRequestRowItem>
							.PropertyEquals(AssetRequestRowItem.AssetRequestTypeProperty, AssetRequestType.FridgeInstall)
							.And(BusinessObject<AssetRequestRowItem>.PropertyIsNotNull(AssetRequestRowItem.RelocationNoProperty));
					}
						break;
					default:
					{
						specification = BusinessObject<AssetRequestRowItem>.PropertyEquals(AssetRequestRowItem.AssetRequestTypeProperty,
							(AssetRequestType) _filterData.TypeID);
					}
						break;
				}
				// The type condition is ANDed with the category condition, or it stands alone when
				// there is none.
				filter = filter == null ? specification : filter.And(specification);
			}

			// A row is kept if the text appears in its customer name, request type, fridge type or
			// serial number. The whole group is then ANDed with the earlier conditions.
			if( !String.IsNullOrEmpty(View.SearchBarText))
			{
				IFilterSpecification<AssetRequestRowItem> specification =
					BusinessObject<AssetRequestRowItem>.PropertyContains(AssetRequestRowItem.CustomerNameProperty, View.SearchBarText)
						.Or(BusinessObject<AssetRequestRowItem>.PropertyContains(AssetRequestRowItem.RequestTypeProperty, View.SearchBarText)
							.Or(BusinessObject<AssetRequestRowItem>.PropertyContains(AssetRequestRowItem.FridgeTypeProperty, View.SearchBarText)
								.Or(BusinessObject<AssetRequestRowItem>.PropertyContains(AssetRequestRowItem.FridgeSerialNumberProperty, View.SearchBarText))));
				filter = filter == null ? specification : filter.And(specification);
			} 

			// When no condition was built at all, any previous filter is removed so every loaded
			// row shows.
			if( filter != null)
				Items.ApplyFilter(filter);
			else
				Items.RemoveFilter();
		}

		protected override BusinessObjectCollection<AssetRequestRowItem> ProvideListItems()
		{
			BindingList<AssetRequestRowItem> requests = new BindingList<AssetRequestRowItem>();
			// Each request is wrapped with _assetName. The new collection is sorted by the view's
			// current descriptor, so a reload keeps the user's chosen order.
			foreach (AssetRequestBase request in View.SelectedCustomer != null
				? AssetRequestBase.GetByCustomerID(View.SelectedCustomer.ID)
				: AssetRequestBase.GetAll())
			{
				requests.Add(new AssetRequestRowItem(request,_assetName));
			}

			var list = new BusinessObjectCollection<AssetRequestRowItem>(requests);
			list.ApplySort(View.SortDescriptor);

			return list;
		}

		protected override string FormatFooter(long count)
		{
			return Utilities.FormatCount(count, Resources.Assets_Request,
				Resources.Assets_RequestPlural);
		}

		protected override async Task OnShowDocumentAsync(AssetRequestRowItem documentItem)
		{
			if (documentItem != null)
			{
				// The same install-request view is used read-only (AllowEdit false) with only an
				// OK button, and its RequestType is taken from the request. The using block
				// disposes it once the dialog returns.
				using (IMakeNewInstallRequestView displayRequestView = GetView<IMakeNewInstallRequestView>())
				{
					displayRequestView.AllowEdit = false;
					displayRequestView.RequestType = documentItem.BusinessObject.RequestType;
					(displayRequestView.Presenter as MakeNewInstallRequestPresenter)?.SetDatasource(documentItem.BusinessObject as InstallRequest);
					await View.DisplayPresentationViewAsync(displayRequestView, PredefinedButtons.OK, PresentationMode.Default);
				}

			}
		}

		protected override NavigationGroup GetDocumentActions(AssetRequestRowItem documentItem)
		{
			// Holds only the actions that IsActionSupported allows, so it can be empty.
			NavigationGroup options = new NavigationGroup("AssetRequestOptions");

			if (IsActionSupported(documentItem,DeleteRequestAction))
			{
				options.Items.Add(new NavigationAction(DeleteRequestAction,Resources.CommonActions_Delete));
			}
			if (IsActionSupported(documentItem,ModifyRequestAction))
			{
				options.Items.Add(new NavigationAction(ModifyRequestAction,Resources.CommonActions_Modify));
			}
			return options;
		}

		protected override void OnUnloadData()
		{
			base.OnUnloadData();

			if (_filterData != null)
			{
				// The handler is unhooked before disposal so the disposed object holds no
				// reference back. The null check makes a second unload skip this step.
				_filterData.FilterChanged -= OnFilterDataChanged;
				DisposeHelper.DisposeAndNullify(ref _filterData);
			}
			View.FiltersDataSource = null;
		}

		public override void RebindData()
		{
			base.RebindData();

			// Since filters must be reloaded at this time.
			View.FiltersDataSource = _filterData;
		}

		/// <summary>
		/// Performs the specified action item.
		/// </summary>
		/// <param name="action">The action attached to the detail item.</param>
		/// <param name="rowItem">Document item to which we attached to the action.</param>
		public async Task PerformActionAsync(NavigationItem action, AssetRequestRowItem rowItem)
		{
			switch (action.Name)
			{
				case DeleteRequestAction:
				{
					// Nothing happens unless the user answers Yes.
					if (await View.ShowYesNoQuestionAsync(Resources.Assets_ConfirmDeleteRequest) == ViewResult.Yes)
					{
						// If this is an install request, we release the fridge's reservation.
						if (rowItem.BusinessObject is InstallRequest)
						{
							// A reserved fridge is released with SetReserved(null) and pushed
							// through the asset manager. If the update fails, only an error is
							// shown and the deletion still goes ahead.
							int? fridgeId = (rowItem.BusinessObject as InstallRequest).Detail.FridgeID;
							if (fridgeId != null)
							{
								FridgeInfo fridge = FridgeInfo.GetByID((int)fridgeId);
								fridge.SetReserved(null);
								if (!await _assetManager.UpdateFridgeReservationAsync(fridge))
									await View.ShowErrorAsync(string.Format(Resources.Assets_CouldNotReleasePrevious, _assetName));
							}
						}
						// The request is marked deleted and then saved. The list is reloaded so
						// the row disappears.
						rowItem.BusinessObject.SetDeleted();
						rowItem.BusinessObject.SaveComplete(); 
						await LoadListDataAsync();
					}
				}
					break;
				case ModifyRequestAction:
				{
					// Each request class opens its own edit view, and the list reloads only when
					// the user confirms with OK. The uninstall branch reads SelectedCustomer.ID,
					// which IsActionSupported guarantees is set before Modify is offered.
					if (rowItem.BusinessObject is InstallRequest)	// Install request
					{
						using (IMakeNewInstallRequestView editRequestView = GetView<IMakeNewInstallRequestView>())
						{
							editRequestView.AllowEdit = true;
							editRequestView.RequestType = rowItem.BusinessObject.RequestType;
							(editRequestView.Presenter as MakeNewInstallRequestPresenter)?.SetDatasource(rowItem.BusinessObject as InstallRequest);
							if (await View.DisplayPresentationViewAsync(editRequestView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default) == ViewResult.OK)
							{
								await LoadListDataAsync();
							}
						}
					}
					else if (rowItem.BusinessObject is ServiceRequest)
					{
						using (IMakeNewServiceRequestView editRequestView = GetView<IMakeNewServiceRequestView>())
						{
							(editRequestView.Presenter as MakeNewServiceRequestPresenter)?.SetDatasource(rowItem.BusinessObject as ServiceRequest);
							if (await View.DisplayPresentationViewAsync(editRequestView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default) == ViewResult.OK)
							{
								await LoadListDataAsync();
							}
						}
					}
					else if (rowItem.BusinessObject is UninstallRequest)	// Uninstall request
					{
						using (IMakeNewUninstallRequestView editRequestView = GetView<IMakeNewUninstallRequestView>())
						{
							editRequestView.AllowUpdate = true;	
							editRequestView.SelectedCustomerID = View.SelectedCustomer.ID;
							(editRequestView.Presenter as MakeNewUninstallRequestPresenter)?.SetDatasource(rowItem.BusinessObject as UninstallRequest);
							if (await View.DisplayPresentationViewAsync(editRequestView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default) == ViewResult.OK)
							{
								await LoadListDataAsync();
							}
						}
					}
				}
					break;
			}
		}

		/// <summary>
		/// Modify and Delete are allowed only when all of these hold: a row is given, a customer is
		/// selected, a visit is current and the request is not synchronized. For FridgeInstall it
		/// must also have no RelocationNo. For example, an unsynchronized install request with a
		/// relocation number gets neither action.
		/// </summary>
		private bool IsActionSupported(AssetRequestRowItem rowItem, string actionName)
		{
			// Identify if this request can be canceled
			if (rowItem == null) return false;

			if( actionName == ModifyRequestAction || actionName == DeleteRequestAction)
			{
				if (View.SelectedCustomer != null && ApplicationContext.Current.CurrentVisit != null)
				{
					if (!rowItem.BusinessObject.IsSynchronized)	// Don't allow changes to synchronized requests!
					{
						if (rowItem.BusinessObject.RequestType == AssetRequestType.FridgeInstall)
						{
							// Don't allow changes to  requests that are part of a relocation process!
							return (rowItem.BusinessObject as InstallRequest).Detail.RelocationNo == null;
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// If the view lock cannot be taken, the change is ignored. The finally block clears IsBusy
		/// and releases the lock even when applying the filter throws.
		/// </summary>
		private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
		{
			if( !AquireViewLock(true)) return;
			try
			{
				_filterData.IsBusy = true;
				await ApplyFilterAsync();	// Rebind the list.
			}
			finally
			{
				_filterData.IsBusy = false;
				ReleaseViewLock();
			}
		}
	}
}
