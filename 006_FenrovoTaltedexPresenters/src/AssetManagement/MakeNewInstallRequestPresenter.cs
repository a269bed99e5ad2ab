/*
 * Drives the screen for creating or editing an asset install or service request: header fields, a
 * header list of decorations and a details tab of products. OnLoadDataAsync runs PrepareHeaderData
 * off the UI thread. It then fills the header combo sources, creates a new request in
 * InitializeHeader when SetDatasource supplied none, filters brands, and builds the decoration and
 * product row lists from the request's brand and type. Changing type or brand clears the chosen
 * decorations and products and rebuilds both lists through OnHeaderPropertyChanged. SaveDataAsync
 * merges the row selections back into the request, saves it, and then reserves or releases fridges
 * through the asset manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
	public class MakeNewInstallRequestPresenter : BaseOperationPresenter<IMakeNewInstallRequestView>
	{
		#region private Members
		/// <summary>
		/// Used only for the remote fridge lookup in ValidateDataAsync and for reservation updates
		/// in SaveDataAsync.
		/// </summary>
		private readonly IAssetManager _assetManager;
		private BindingList<FridgeTypeInfo> _fridgeTypes;
		private List<InstallationAreaInfo> _installationAreas;
		private BindingList<CustomAttributeHierarchyItem> _brands;
		/// <summary>
		/// Row items shown in the header list; they are rebuilt on every brand or type change, and
		/// save reads Selected and Quantity from them.
		/// </summary>
		private BusinessObjectCollection<DecorationInfoRowItem> _availableDecorations;
		/// <summary>
		/// Row items of the products tab; ApplyFilterCore filters this same collection, so search
		/// narrows what is shown.
		/// </summary>
		private BusinessObjectCollection<ShallowProductInfoRowItem> _availableProducts;
		/// <summary>
		/// Stays null until SetDatasource passes an existing request or InitializeHeader creates a
		/// new one.
		/// </summary>
		private InstallRequest _installRequest;
		private InstallRequestDetail _installRequestDetail;
		/// <summary>
		/// Derived from the brand-level setting in PrepareHeaderData and reused in
		/// ProvideDetailsItems to filter products by brand.
		/// </summary>
		private int _attributeID;
		/// <summary>
		/// None hides the fridge and warehouse links and skips reservation on save; Mandatory also
		/// makes a chosen fridge a validation rule.
		/// </summary>
		private AssetQuickInstallationType _installationType;
		/// <summary>
		/// Fridge already on the request when it was loaded; save compares it with _selectedFridge
		/// to decide what to release or reserve.
		/// </summary>
		private FridgeInfo _initialFridge;
		/// <summary>
		/// Set only by the choose-fridge dialog, so it stays null unless the user picks a fridge in
		/// this session.
		/// </summary>
		private FridgeInfo _selectedFridge;
		private string _assetName;
		/// <summary>
		/// Singular asset name used in link texts and validation messages.
		/// </summary>
		private string _assetSgName;
		#endregion

		#region public commands
		private RelayCommand _chooseFridgeCommand;
		/// <summary>
		/// Created once on first access and cached; the async lambda means the command returns
		/// before the dialog work finishes.
		/// </summary>
		protected RelayCommand ChooseFridgeCommand
		{
			get
			{
				return _chooseFridgeCommand ?? (_chooseFridgeCommand = new RelayCommand(
					async () => await ChooseFridgeAsync()
				));
			}
		}
		private RelayCommand _chooseWarehouseCommand;
		protected RelayCommand ChooseWarehouseCommand
		{
			get
			{
				return _chooseWarehouseCommand ?? (_chooseWarehouseCommand = new RelayCommand(
					async () => await ChooseWarehouseAsync()
				));
			}
		}
		#endregion

		#region ctor
		public MakeNewInstallRequestPresenter(IOperationService operationService, IAssetManager assetManager)
			: base(operationService)
		{
			_assetManager = assetManager;
		}
		#endregion

		#region Public methods
		public override void ConfigureView()
		{
			// Read before ConfigureHeaderView runs, because the link descriptors format their
			// texts with _assetSgName.
			_assetName = ApplicationContext.Current.GetSetting<string>("AssetManagementName");
			_assetSgName = ApplicationContext.Current.GetSetting<string>("AssetManagementSgName");
 
			View.Title = Resources.Assets_InstallRequestDetails;

			// The names registered here must match the CommandName values of the link items added
			// in ConfigureHeaderView.
			RegisterCommand("ChooseFridgeCommand", ChooseFridgeCommand);
			RegisterCommand("ChooseWarehouseCommand", ChooseWarehouseCommand);

			View.NeedsSavingConfirmation = true;

			AddTabs(null, Resources.CommonTexts_ProductPlural);

			ConfigureHeaderView();

			// Products can be sorted by Name or Code, starting with Name ascending.
			View.SetSortingProperties(new List<PropertyNameInfo>
			{
				new PropertyNameInfo("Name", Resources.CommonTexts_Product),
				new PropertyNameInfo("Code", Resources.CommonTexts_Code)
			}, new PropertySortDescriptor("Name", SortDirection.Ascending));
		}

		/// <summary>
		/// Builds the header descriptors once; SetHeaderDataSources later adjusts data sources,
		/// visibility and texts by looking items up by name and null-checking each lookup.
		/// </summary>
		protected override void ConfigureHeaderView()
		{
			View.BeginUpdateHeaderLayout(true);
			if (View.RequestType == AssetRequestType.FridgeInstall)
			{
				// Both links start hidden; visibility is decided in SetHeaderDataSources once the
				// quick installation setting and initial fridge are known.
				View.AddHeaderLinkItem(new DetailLinkItemDescriptor(_assetSgName, "FridgeID")
				{
					Visible = false,
					TextDetached = true,
					Text = string.Format(Resources.Assets_Choose, _assetSgName.ToLower()),
					TextColor = UXColor.PrimaryColor,
					CommandName = "ChooseFridgeCommand"
				});
                View.AddHeaderLinkItem(new DetailLinkItemDescriptor(Resources.Assets_Warehouse, "Warehouse")
                {
                    Visible = false,
                    TextDetached = true,
                    Text = string.Empty,
                    TextColor = UXColor.PrimaryColor,
                    CommandName = "ChooseWarehouseCommand"
                });
			}

			// Empty type is allowed only for a Service request without a preset type, and the
			// combo is locked when the view presets FridgeTypeID; SetHeaderDataSources may later
			// allow empty selection for quick installation.
			View.AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Resources.CommonTexts_Type, "FridgeTypeID",
				"ID", "Name", null)
				{
					AllowEmptySelection = View.RequestType == AssetRequestType.Service && !View.FridgeTypeID.HasValue,
					Mandatory = false,
					EmptyItemText = Resources.CommonTexts_NoneM,
					EmptySelectionText = Resources.CommonTexts_NoneM,
					Enabled = View.AllowEdit && !View.FridgeTypeID.HasValue
				});

			// Marked mandatory yet allows an empty selection so a missing brand can be shown;
			// ValidateDataAsync enforces the brand.
			View.AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Resources.Assets_Brand, "HierarchyItemID",
				"ID", "Name", null)
			{
				AllowEmptySelection = true,
				Mandatory = true,
				EmptyItemText = Resources.CommonTexts_NoneM,
				EmptySelectionText = Resources.CommonTexts_NoneM,
				Enabled = View.AllowEdit && !View.HierarchyItemID.HasValue
			});

			View.AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Resources.Assets_InstallationArea, "InstallationAreaID", "ID", "Name", null)
			{
				Visible = View.RequestType == AssetRequestType.FridgeInstall,
				Enabled = View.AllowEdit,
				AllowEmptySelection = true,
				EmptyItemText = Resources.CommonTexts_NoneF,
				EmptySelectionText = Resources.CommonTexts_NoneF
			});

			// Service requests may leave the period empty; other types require it, matching the
			// one-month default InitializeHeader sets for FridgeInstall.
			if(View.RequestType == AssetRequestType.Service)
			{
				View.AddHeaderPeriodItem(new DetailPeriodItemDescriptor(Resources.CommonTexts_Period, "InstallationPeriod", DateTimePickerStyle.Date)
				{
					AllowEmptyPeriod = true,
					Mandatory = false,
					EmptyPeriodText = Resources.CommonTexts_NoneF,
					Enabled = View.AllowEdit
				});
			}
			else
			{
				View.AddHeaderPeriodItem(new DetailPeriodItemDescriptor(Resources.CommonTexts_Period, "InstallationPeriod", DateTimePickerStyle.Date)
				{
					AllowEmptyPeriod = false,
					Mandatory = true,
					Enabled = View.AllowEdit
				});
			}

			// Comment limited to 255 characters; its text is copied into the request by
			// IsDataChanged rather than through the header binding.
			View.AddHeaderTextItem(new DetailTextItemDescriptor(Resources.CommonTexts_Comment, null, 255)
			{
				Name = "OtherInfo",
				Enabled = View.AllowEdit
			});

			View.EndUpdateHeaderLayout(false);
		}

		/// <summary>
		/// In edit mode the candidates are all products under _attributeID for the chosen brand;
		/// with no brand the list starts empty. The request's saved products are then merged in so
		/// saved selections stay visible even when the filter no longer returns them. Read-only
		/// mode shows only the request's own products.
		/// </summary>
		protected override IBindingListViewEx ProvideDetailsItems()
		{
			if (View.AllowEdit)
			{
				var data = _installRequestDetail.HierarchyItemID.HasValue
							  ? _operationService.ProductManager.GetFilteredFridgeProducts(
								  _attributeID, _installRequestDetail.HierarchyItemID.Value)
							  : new List<ShallowProductInfo>();

				_availableProducts = new BusinessObjectCollection<ShallowProductInfoRowItem>(data
					.Select(product => new ShallowProductInfoRowItem(product)
					{
						ImagePath = _operationService.PictureManager.GetThumbnailPath(product)
					}).ToList());

				// A saved product already in the candidate list updates that row's state; one not
				// in the list gets its own row appended.
				foreach (InstallRequestProduct item in _installRequestDetail.Products)
				{
					ShallowProductInfoRowItem productView = _availableProducts.GetByID(item.ProductID);
					if (productView == null)
					{
						productView = new ShallowProductInfoRowItem(item)
						{
							ImagePath = _operationService.PictureManager.GetThumbnailPath(item.Product)
						};
						_availableProducts.Add(productView);
					}
					else
					{
						productView.UpdateFrom(item);
					}
				}
			}
			else
			{
				_availableProducts = new BusinessObjectCollection<ShallowProductInfoRowItem>(
					_installRequestDetail.Products
						.Select(product => new ShallowProductInfoRowItem(product)
						{
							ImagePath = _operationService.PictureManager.GetThumbnailPath(product.Product)
						}).ToList());
			}

			return _availableProducts;
		}

		/// <summary>
		/// Invoked through Task.Run from OnLoadDataAsync, so it loads the lookup data and settings
		/// before any header item is filled.
		/// </summary>
		protected override void PrepareHeaderData()
		{
			_fridgeTypes = new BindingList<FridgeTypeInfo>(FridgeTypeInfo.GetAll(View.AllowEdit));
			_installationAreas = InstallationAreaInfo.GetAll();

			int settings = ApplicationContext.Current.GetSetting<int>("AssetManagementBrandLevel");
			// The setting packs two values: for 1002453, 1002453 % 1000000 = 2453, so the
			// attribute ID is 2453 / 10 = 245 and the level is 2453 % 10 = 3.
			_attributeID = (settings % 1000000) / 10;
			int level = (settings % 1000000) % 10;
			_brands = CustomAttributeHierarchyItem.GetItems(_attributeID, CustomAttributeEntity.Product, (byte)level, null, false, false);

			_installationType = ApplicationContext.Current.GetSetting<AssetQuickInstallationType>("AssetQuickInstallation");

			// Only an existing FridgeInstall request that already has a FridgeID gets an initial
			// fridge; new requests leave it null.
			if (View.RequestType == AssetRequestType.FridgeInstall && _installRequest != null)
			{
				if (_installRequest.Detail.FridgeID.HasValue)
				{
					_initialFridge = FridgeInfo.GetByID(_installRequest.Detail.FridgeID.Value);
				}
			}

			base.PrepareHeaderData();
		}

		/// <summary>
		/// Decoration candidates come from brand and type together, from brand alone when no type
		/// is set, or are empty without a brand. Saved decorations are then merged in the same way
		/// ProvideDetailsItems merges products.
		/// </summary>
		protected void PrepareHeaderListData()
		{
			if (View.AllowEdit)
			{
				var data = _installRequestDetail.HierarchyItemID.HasValue
					? _installRequestDetail.FridgeTypeID.HasValue
						? DecorationInfo.GetByFridgeTypeAndBrand(_installRequestDetail.FridgeTypeID.Value, _installRequestDetail.HierarchyItemID.Value, true)
						: DecorationInfo.GetByBrand(_installRequestDetail.HierarchyItemID.Value)
					: new List<DecorationInfo>();

				_availableDecorations = new BusinessObjectCollection<DecorationInfoRowItem>(data
					.Select(decoration => new DecorationInfoRowItem(decoration)).ToList());
				foreach (InstallRequestDecoration item in _installRequestDetail.Decorations)
				{
					DecorationInfoRowItem itemView = _availableDecorations.GetByID(item.DecorationID);
					if (itemView == null)
					{
						itemView = new DecorationInfoRowItem(item);
						_availableDecorations.Add(itemView);
					}
					else
					{
						itemView.UpdateFrom(item);
					}
				}
			}
			else
			{
				_availableDecorations = new BusinessObjectCollection<DecorationInfoRowItem>(
					_installRequestDetail.Decorations.Select(decoration => new DecorationInfoRowItem(decoration)).ToList());
			}
		}

		protected override void SetHeaderDataSources()
		{
			var fridgeTypeIDItem =
				View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("FridgeTypeID");
			if (fridgeTypeIDItem != null)
			{
				fridgeTypeIDItem.DataSource = _fridgeTypes;
				// With quick installation the type may stay empty, because choosing a fridge
				// supplies the type in DisplayChooseFridgeViewAsync.
				if (View.RequestType == AssetRequestType.FridgeInstall && _installationType != AssetQuickInstallationType.None)
				{
					fridgeTypeIDItem.AllowEmptySelection = true;
				}
				// A request that already has a fridge keeps its type locked, since the type
				// follows that fridge.
				if(_initialFridge != null) 
				{
					fridgeTypeIDItem.Enabled = false;
				}
				View.UpdateHeaderItemProperties(fridgeTypeIDItem);
			}

			var installArea = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("InstallationAreaID");
			if(installArea != null)
			{
				installArea.DataSource = _installationAreas;
				View.UpdateHeaderItemProperties(installArea);
			}

			var fridgeDetail = View.GetHeaderItemProperties<DetailLinkItemDescriptor>("FridgeID");
			if (fridgeDetail != null)
			{
                // The fridge link appears only for FridgeInstall with quick installation enabled,
                // and is required only in Mandatory mode.
                fridgeDetail.Visible = View.RequestType == AssetRequestType.FridgeInstall &&
					_installationType != AssetQuickInstallationType.None;
				fridgeDetail.Mandatory = _installationType == AssetQuickInstallationType.Mandatory;				
                // Text priority: the initial fridge's serial number, then an unknown-asset text
                // when a FridgeID exists but no fridge was loaded, then a none-selected text in
                // read-only mode; otherwise the Choose text from ConfigureHeaderView stays. The ?.
                // is needed because on first load this runs before InitializeHeader assigns
                // _installRequestDetail.
                if(_initialFridge != null) 
                {
                    fridgeDetail.Text = _initialFridge.SerialNo;
                }
                else if(_installRequestDetail?.FridgeID != null) 
                {
					fridgeDetail.Text = string.Format(Resources.Assets_Unknown, _assetSgName.ToLower());
                }
				else if(!View.AllowEdit)
				{
					fridgeDetail.Text = Resources.CommonTexts_NoneM + " " + Resources.CommonTexts_Selected.ToLower();
				}
                View.UpdateHeaderItemProperties(fridgeDetail);
			}

			var warehouseDetail = View.GetHeaderItemProperties<DetailLinkItemDescriptor>("Warehouse");
			if (warehouseDetail != null)
			{
				// The warehouse link starts visible only when an initial fridge exists;
				// DisplayChooseFridgeViewAsync toggles it after a new choice.
				warehouseDetail.Visible = View.RequestType == AssetRequestType.FridgeInstall &&
					_installationType != AssetQuickInstallationType.None && _initialFridge != null;
				if(_initialFridge != null) 
				{
					warehouseDetail.Text = _initialFridge.Warehouse.GetFriendlyName();
				}
				View.UpdateHeaderItemProperties(warehouseDetail);
			}


			// The comment is pushed into the descriptor text, matching how IsDataChanged reads it
			// back.
			if (_installRequest != null)
			{
				var item = View.GetHeaderItemProperties<DetailTextItemDescriptor>("OtherInfo");
				if (item != null)
				{
					item.Text = _installRequest.OtherInfo;
					View.UpdateHeaderItemProperties(item);
				}
			}
			base.SetHeaderDataSources();
		}

		/// <summary>
		/// Sorting and simple search are enabled only on the details (products) category.
		/// </summary>
		protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
		{
			View.SuppressNavigationActionsChangeNotifications = true;

			View.AllowSort = isDetailsCategory;
			View.SetSearchMode(isDetailsCategory ? SearchMode.Simple : SearchMode.None);

			View.SuppressNavigationActionsChangeNotifications = false;
		}

		/// <summary>
		/// Order matters: data sources are set before InitializeHeader, FilterBrands needs the
		/// detail that InitializeHeader assigns, and the decoration list reads that detail's brand
		/// and type.
		/// </summary>
		protected override async Task OnLoadDataAsync()
		{
			View.ShowOverlayView(Resources.CommonTexts_Loading);

			await System.Threading.Tasks.Task.Run((Action)PrepareHeaderData);

			View.BeginUpdateHeaderLayout(false);
			SetHeaderDataSources();
			InitializeHeader();
			FilterBrands();
			View.EndUpdateHeaderLayout(false);
 
			View.SetHeaderDataSource(_installRequestDetail);

			await System.Threading.Tasks.Task.Run((Action)PrepareHeaderListData);
			View.SetHeaderListDataBinding(_availableDecorations);
			View.UpdateHeaderListFooter(FormatHeaderListFooter());
			await LoadDetailsDataAsync();

			await View.HideOverlayViewAsync();

			View.SelectTab(0);
			// Service requests never show the products tab, and a read-only request without
			// products hides it too.
			if (View.RequestType == AssetRequestType.Service || (!View.AllowEdit && _availableProducts.Count == 0))
			{
				View.RemoveProductsTab();
			}
		}

		/// <summary>
		/// The previous filter is removed first, so an empty search bar shows every product;
		/// otherwise a row matches on Name or Code.
		/// </summary>
		protected override void ApplyFilterCore()
		{
			_availableProducts.RemoveFilter();

			IFilterSpecification<ShallowProductInfoRowItem> filterCriteria = null;
			if (!string.IsNullOrEmpty(View.SearchBarText))
			{
				filterCriteria = BusinessObjectBase<ShallowProductInfoRowItem>.PropertyFilteredBy("Name", View.SearchBarText, false, true).Or(
					BusinessObjectBase<ShallowProductInfoRowItem>.PropertyFilteredBy("Code", View.SearchBarText, false, true));
			}

			if (filterCriteria != null)
				_availableProducts.ApplyFilter(filterCriteria);
		}

		/// <summary>
		/// Releases lists and business objects; the PropertyChanged handler is detached before the
		/// detail is disposed so no list rebuild runs on it.
		/// </summary>
		protected override void OnUnloadData()
		{
			base.OnUnloadData();
			if (_fridgeTypes != null)
			{
				_fridgeTypes.Clear();
				_fridgeTypes = null;
			}

			if (_brands != null)
			{
				_brands.Clear();
				_brands = null;
			}

			if(_installationAreas != null) 
			{
				_installationAreas.Clear();
				_installationAreas = null;
			}

			if (_availableDecorations != null)
			{
				_availableDecorations.Clear();
				_availableDecorations = null;
			}

			if (_availableProducts != null)
			{
				_availableProducts.Clear();
				_availableProducts = null;
			}

			if (_initialFridge != null)
			{
				DisposeHelper.DisposeAndNullify(ref _initialFridge);
			}

			if (_selectedFridge != null)
			{
				DisposeHelper.DisposeAndNullify(ref _selectedFridge);
			}

			if (_installRequest != null)
			{
				DisposeHelper.DisposeAndNullify(ref _installRequest);
			}

			if (_installRequestDetail != null)
			{
				_installRequestDetail.PropertyChanged -= OnHeaderPropertyChanged;
				DisposeHelper.DisposeAndNullify(ref _installRequestDetail);
			}
		}

		/// <summary>
		/// Read-only screens report no changes. Otherwise the comment text is copied into the
		/// request first, then any modified request or detail counts as changed; if both are
		/// unmodified, only edited decoration or product rows count.
		/// </summary>
		public override bool IsDataChanged()
		{
			if (!View.AllowEdit) return false;

			string comment = View.GetHeaderItemProperties<DetailTextItemDescriptor>("OtherInfo").Text;
			_installRequest.OtherInfo = comment;

			if (_installRequest != null)
			{
				if (_installRequest.State == ObjectState.Unmodified && _installRequest.Detail.State == ObjectState.Unmodified)
				{
					if (_availableDecorations.Any(d => d.State != ObjectState.Unmodified))
					{
						return true;
					}
					return _availableProducts.Any(d => d.State != ObjectState.Unmodified);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rules are checked in order and the first failure returns with its message, so the user
		/// sees one problem at a time.
		/// </summary>
		public override async Task<ValidationResult> ValidateDataAsync()
		{
			ValidationResult result = await base.ValidateDataAsync();
			if (result.IsValid)
			{
				if (View.RequestType == AssetRequestType.FridgeInstall)
				{
					if (!_installRequestDetail.FridgeTypeID.HasValue)
					{
						result.IsValid = false;
						result.Message = string.Format(Resources.ValidationMessages_MandatoryField, Resources.CommonTexts_Type);
						return result;
					}
				}
				if (!_installRequestDetail.HierarchyItemID.HasValue)
				{
					result.IsValid = false;
					result.Message = string.Format(Resources.ValidationMessages_MandatoryField, Resources.Assets_Brand);
					return result;
				}
				if (_installRequest.RequestType == AssetRequestType.FridgeInstall)
				{
					if (!_installRequestDetail.InstallationPeriod.HasValue)
					{
						result.IsValid = false;
						result.Message = string.Format(Resources.ValidationMessages_MandatoryField, Resources.CommonTexts_Period);
						return result;
					}
				}
				if(View.RequestType == AssetRequestType.FridgeInstall && _installationType == AssetQuickInstallationType.Mandatory)
				{
					if(!_installRequestDetail.FridgeID.HasValue)
					{
						result.IsValid = false;
						result.Message = string.Format(Resources.ValidationMessages_MandatoryField, _assetSgName);
						return result;
					}
				}
				// At least one decoration must be selected with a quantity above zero, for every
				// request type.
				if (!_availableDecorations.Any(d => d.Selected && d.Quantity > 0))
				{
					result.IsValid = false;
					result.Message = Resources.Assets_DecorationSelectWarning;
					return result;
				}
				if (_installRequest.RequestType == AssetRequestType.FridgeInstall)
				{
					if (!_availableProducts.Any(p => p.Selected))
					{
						result.IsValid = false;
						result.Message = Resources.Assets_ProductSelectWarning;
						return result;
					}
				}
				// With quick installation and a chosen fridge, its live state comes from the asset
				// manager; no result means availability could not be checked.
				if (View.RequestType == AssetRequestType.FridgeInstall && _installationType != AssetQuickInstallationType.None)
				{
					if(_installRequestDetail.FridgeID.HasValue)
					{
						FridgeInfo fridge = await _assetManager.GetFridgeAsync(_installRequestDetail.FridgeID.Value);
						if(fridge == null)
						{
							result.IsValid = false;
							result.Message = string.Format(Resources.Assets_CouldNotVerifyAvailability, _assetSgName.ToLower());
							return result;
						}
						if(fridge.UnderProcessing)
						{ 
							// A fridge under processing is still accepted when it is held by this
							// same request, so editing a request does not block on its own fridge.
							if (fridge.RequestNo != _installRequestDetail.AssetRequestID)
							{
								result.IsValid = false;
								result.Message = string.Format(Resources.Assets_AlreadyUnderProcessing, _assetSgName);
								return result;
							}
						}
						// Only status IDs 1 and 5 are accepted; any other status rejects the
						// fridge.
						if (fridge.StatusID != 1 &&
							fridge.StatusID != 5)
						{
							result.IsValid = false;
                            result.Message = string.Format(Resources.Assets_Unavailable, _assetSgName);
							return result;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns false only when there is no request. The collection merge runs only when some
		/// row changed; reservation errors are shown to the user but the method still returns true.
		/// </summary>
		public override async Task<bool> SaveDataAsync()
		{
			await base.SaveDataAsync();

			if (_installRequest != null)
			{
				if (_availableDecorations.Any(d => d.State != ObjectState.Unmodified))
				{
					// An existing decoration keeps its record with the row's quantity while
					// selected; unselected or missing rows mark it deleted.
					foreach (InstallRequestDecoration item in _installRequestDetail.Decorations)
					{
						DecorationInfoRowItem itemView = _availableDecorations.GetByID(item.DecorationID);
						if (itemView != null && itemView.Selected)
						{
							item.Quantity = itemView.Quantity;
						}
						else
						{
							item.SetDeleted();
						}
					}

					// New decorations are added only for selected rows with a positive quantity
					// that have no existing record.
					foreach (DecorationInfoRowItem itemView in _availableDecorations.Where(d => d.Selected && d.Quantity > 0))
					{
						if (_installRequestDetail.Decorations.GetByDecorationID(itemView.ID) == null)
						{
							_installRequestDetail.Decorations.Add(InstallRequestDecoration.CreateNew(_installRequest.ID, itemView.ID, itemView.Quantity));
						}
					}
				}

				if (_availableProducts.Any(d => d.State != ObjectState.Unmodified))
				{
					// Products follow the same merge without quantities: unselected rows delete
					// records and newly selected rows add them.
					foreach (InstallRequestProduct item in _installRequestDetail.Products)
					{
						ShallowProductInfoRowItem itemView = _availableProducts.GetByID(item.ProductID);
						if (itemView == null || !itemView.Selected)
						{
							item.SetDeleted();
						}
					}

					foreach (ShallowProductInfoRowItem itemView in _availableProducts.Where(p => p.Selected))
					{
						if (_installRequestDetail.Products.GetByProductID(itemView.ID) == null)
						{
							_installRequestDetail.Products.Add(
							InstallRequestProduct.CreateNew(_installRequest.ID, itemView.ID));
						}
					}
				}

				// SaveComplete returns the saved instance, which replaces the field before change
				// tracking is reset.
				_installRequest = InstallRequest.SaveComplete(_installRequest, true);
				_installRequest.AcceptChanges();

				// A newly chosen fridge different from the initial one releases the initial one
				// and reserves the new one; choosing the same fridge does nothing; clearing the
				// fridge releases the initial one.
				if(_installationType != AssetQuickInstallationType.None)
				{
					if(_selectedFridge != null) 
					{
						if(_initialFridge != null && _selectedFridge.ID != _initialFridge.ID) 
						{
                            _initialFridge.SetReserved(null);
                            if (!(await _assetManager.UpdateFridgeReservationAsync(_initialFridge)))
							{
								await View.ShowErrorAsync(string.Format(Resources.Assets_CouldNotReleasePrevious, _assetSgName.ToLower()));
							}
						}
						if(_initialFridge == null || _selectedFridge.ID != _initialFridge.ID) 
						{
							// If the fridge exists locally it is reserved and saved, and the saved
							// copy replaces _selectedFridge; otherwise the chooser's object is
							// marked added and saved as a new local record.
							FridgeInfo singleton = FridgeInfo.GetByID(_selectedFridge.ID);
							if (singleton != null)
							{
								singleton.SetReserved(_installRequest.ID);
								_selectedFridge = FridgeInfo.Save(singleton);
							}
							else
							{
								_selectedFridge.SetReserved(_installRequest.ID);
								_selectedFridge.SetAdded();
								FridgeInfo.Save(_selectedFridge);
							}
							if (!(await _assetManager.UpdateFridgeReservationAsync(_selectedFridge)))
							{
								await View.ShowErrorAsync(string.Format(Resources.Assets_CouldNotReserveSelected, _assetSgName.ToLower()));
							}
						}
					}
					else if(_initialFridge != null) 
					{
						if(!_installRequestDetail.FridgeID.HasValue) 
						{
							_initialFridge.SetReserved(null);
							if (!(await _assetManager.UpdateFridgeReservationAsync(_initialFridge)))
							{
								await View.ShowErrorAsync(string.Format(Resources.Assets_CouldNotReleasePrevious, _assetSgName.ToLower()));
							}
						}
					}
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Clears the detail's decoration and product collections before rejecting the detail and
		/// request changes.
		/// </summary>
		public override void RejectDataChanges()
		{
			base.RejectDataChanges();

			if (_installRequest != null)
			{
				_installRequestDetail.Decorations.Clear();
				_installRequestDetail.Products.Clear();
				_installRequestDetail.RejectChanges();
				_installRequest.RejectChanges();
			}
		}

		/// <summary>
		/// Product-tab footer count using the singular and plural product texts.
		/// </summary>
		protected override string FormatFooter(long count)
		{
			return FormattingHelper.FormatCount(count,
				Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural, false);
		}
		#endregion

		#region private Methods

		/// <summary>
		/// Header-list footer counting the decoration rows currently in _availableDecorations.
		/// </summary>
		private string FormatHeaderListFooter()
		{
			return FormattingHelper.FormatCount(_availableDecorations.Count,
				Resources.Assets_Decoration, Resources.Assets_DecorationPlural, false);
		}

		/// <summary>
		/// Keeps only brands that have at least one decoration for the current type; it runs on
		/// load and whenever the type changes.
		/// </summary>
		private void FilterBrands()
		{
			var possibleDecorations = DecorationInfo.GetByFridgeType(_installRequestDetail.FridgeTypeID);
			var source = _brands.Where(b => possibleDecorations.Any(d => d.HierarchyItemID == b.ID)).ToList();
			var brands = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("HierarchyItemID");
			if (brands != null)
			{
				brands.DataSource = source;
				View.UpdateHeaderItemProperties(brands);
			}
		}

		/// <summary>
		/// A new request is tied to the selected customer, the current visit and the view's request
		/// type.
		/// </summary>
		private void InitializeHeader()
		{
			if (_installRequest == null)
			{
				_installRequest = _installRequest ?? InstallRequest.CreateNew(View.SelectedCustomer.ID,
					ApplicationContext.Current.CurrentVisit.ID, View.RequestType);
				_installRequestDetail = _installRequest.Detail;
				// Service takes the view's preset type; FridgeInstall with quick installation
				// starts without a type so the chosen fridge sets it; other cases take the first
				// available type, or null when the list is empty.
				_installRequestDetail.FridgeTypeID = View.RequestType == AssetRequestType.Service ? View.FridgeTypeID :
					(View.RequestType != AssetRequestType.FridgeInstall || _installationType == AssetQuickInstallationType.None ? _fridgeTypes.FirstOrDefault()?.ID : null);
				_installRequestDetail.HierarchyItemID = View.HierarchyItemID;
				if (_installRequest.RequestType == AssetRequestType.FridgeInstall)
				{
					// Default period runs from now to one month later, for example from the 10th
					// of January to the 10th of February.
					_installRequestDetail.InstallationPeriod = 
						new TimePeriod(DateTime.Now, DateTime.Now.AddMonths(1));
				}
			}
			else
			{
				_installRequestDetail = _installRequest.Detail;
			}
			// Subscribed for both new and existing requests, and detached again in OnUnloadData.
			_installRequestDetail.PropertyChanged += OnHeaderPropertyChanged;
		}

		/// <summary>
		/// Must be called before loading to edit an existing request; otherwise InitializeHeader
		/// creates a new one.
		/// </summary>
		public void SetDatasource(InstallRequest installRequest)
		{
			_installRequest = installRequest;
		}
		#endregion

		#region EventHandlers
		/// <summary>
		/// Runs as async void, so exceptions are caught here and handed to the view. A change of
		/// type or brand discards every chosen decoration and product because the candidates depend
		/// on both; a type change also refilters brands.
		/// </summary>
		private async void OnHeaderPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName == "FridgeTypeID" || e.PropertyName == "HierarchyItemID")
				{
					if (e.PropertyName == "FridgeTypeID")
					{
						FilterBrands();
					}

					_installRequestDetail.Decorations.Clear();
					_installRequestDetail.Products.Clear();
					await System.Threading.Tasks.Task.Run((Action)PrepareHeaderListData);
					View.SetHeaderListDataBinding(_availableDecorations);
					View.UpdateHeaderListFooter(FormatHeaderListFooter());
					await LoadDetailsDataAsync();
				}
			}
			catch (Exception ex)
			{
				await View.HandleExceptionAsync(ex);
			}
		}
		#endregion

		protected override void ConfigureNavigationActions()
		{
		}

		#region Asset handling

		/// <summary>
		/// Returns silently when the view lock is not acquired; the lock keeps another dialog from
		/// opening until this one ends. Read-only screens show fridge details instead of the
		/// chooser.
		/// </summary>
		private async Task ChooseFridgeAsync()
		{
			if (!AquireViewLock(true)) return;

			try
			{
				if (View.AllowEdit)
				{
					await DisplayChooseFridgeViewAsync();
				}
				else
				{
					await DisplayFridgeInfoAsync();
				}
			}
			finally
			{
				ReleaseViewLock();
			}
		}

		/// <summary>
		/// Shows nothing when the request has no fridge.
		/// </summary>
		private async Task DisplayFridgeInfoAsync()
		{
			if (_installRequestDetail.FridgeID.HasValue)
			{
				using (var fridgeInfoView = GetView<IFridgeInfoView>())
				{
					fridgeInfoView.SelectedFridgeID = _installRequestDetail.FridgeID.Value;
					await View.DisplayPresentationViewAsync(fridgeInfoView, PredefinedButtons.OK);
				}
			}
		}

		/// <summary>
		/// The chooser gets the current type and fridge, and the initial fridge is passed in when
		/// its type matches. On OK, a selection copies its ID and type into the detail; no
		/// selection clears both. The type combo is then enabled only while no fridge is chosen.
		/// </summary>
		private async Task DisplayChooseFridgeViewAsync()
		{
			using (var chooseFridgeView = GetView<IChooseFridgeView>())
			{
				chooseFridgeView.FridgeTypeID = _installRequestDetail.FridgeTypeID;
				chooseFridgeView.SelectedFridgeID = _installRequestDetail.FridgeID;
				if(_initialFridge != null) 
				{
					if(_initialFridge.TypeID == _installRequestDetail.FridgeTypeID)
					{
						(chooseFridgeView.Presenter as ChooseFridgePresenter).IncludeFridge(_initialFridge);
					}
				}
				if (await View.DisplayPresentationViewAsync(chooseFridgeView, (PredefinedButtons.Select | PredefinedButtons.Cancel), PresentationMode.Modal) == ViewResult.OK)
				{
					FridgeInfoRowItem selectedItem = chooseFridgeView.GetSelectedItems()?.FirstOrDefault() as FridgeInfoRowItem;
					if(selectedItem != null) 
					{
						_selectedFridge = selectedItem.BusinessObject;
						_installRequestDetail.FridgeID = _selectedFridge.ID;
						_installRequestDetail.FridgeTypeID = _selectedFridge.TypeID;
					}
					else 
					{
						_selectedFridge = null;
						_installRequestDetail.FridgeID = null;
						_installRequestDetail.FridgeTypeID = null;
					}

					var fridgeTypes = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>("FridgeTypeID");
					if (fridgeTypes != null)
					{
						fridgeTypes.Enabled = _selectedFridge == null;
						View.UpdateHeaderItemProperties(fridgeTypes);
					}

					var fridgeDetail = View.GetHeaderItemProperties<DetailLinkItemDescriptor>("FridgeID");
					if (fridgeDetail != null)
					{
						fridgeDetail.Text = _selectedFridge != null ? _selectedFridge.SerialNo :
							string.Format(Resources.Assets_Choose, _assetSgName.ToLower());
						View.UpdateHeaderItemProperties(fridgeDetail);
					}

					var warehouseDetail = View.GetHeaderItemProperties<DetailLinkItemDescriptor>("Warehouse");
					if (warehouseDetail != null)
					{
						warehouseDetail.Visible = _selectedFridge != null;
						warehouseDetail.Text = _selectedFridge != null ? _selectedFridge.Warehouse.GetFriendlyName() : string.Empty;
						View.UpdateHeaderItemProperties(warehouseDetail);
					}
				}
			}
		}

		/// <summary>
		/// In read-only mode the warehouse link does nothing.
		/// </summary>
		private async Task ChooseWarehouseAsync()
		{
			if (!AquireViewLock(true)) return;

			try
			{
				if (View.AllowEdit)
				{
					await DisplayEditAssetViewAsync();
				}
			}
			finally
			{
				ReleaseViewLock();
			}
		}

		/// <summary>
		/// Prefers the local fridge record and falls back to _selectedFridge when none exists
		/// locally. Only the Warehouse label is refreshed afterwards, and only when the edit view
		/// reports Yes.
		/// </summary>
		private async Task DisplayEditAssetViewAsync()
		{
			if (!_installRequestDetail.FridgeID.HasValue) return;

            var fridge = FridgeInfo.GetByID(_installRequestDetail.FridgeID.Value) ?? _selectedFridge;
            if (fridge == null) return;

			var rowItem = new FridgeInfoRowItem(fridge, string.Empty);
			using (var editAsetView = GetView<IEditAssetView>())
			{
				(editAsetView.Presenter as EditAssetPresenter).SetDatasource(rowItem);
				await View.DisplayPresentationViewAsync(editAsetView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Modal);
				if (editAsetView.SavingResult == ViewResult.Yes)
				{
					FridgeInfo warehouse = (editAsetView.Presenter as EditAssetPresenter).UpdatedFridge;
					var warehouseDetail = View.GetHeaderItemProperties<DetailLinkItemDescriptor>("Warehouse");
					if (warehouseDetail != null)
					{
						warehouseDetail.Visible = warehouse != null;
						warehouseDetail.Text = warehouse != null ? warehouse.Warehouse.GetFriendlyName() : string.Empty;
						View.UpdateHeaderItemProperties(warehouseDetail);
					}
				}
			}
		}
		#endregion
	}
}
