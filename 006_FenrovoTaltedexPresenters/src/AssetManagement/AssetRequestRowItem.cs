/*
 * Wraps one asset request as a display row and exposes read-only text for its list and detail
 * views. Most getters branch on the request type (install or swap, service, uninstall) and look up
 * the matching detail record by the request's ID. From that record they resolve fridge, warehouse,
 * customer or lookup-table names, and fall back to a "none" resource or null when a record is
 * missing. Nothing is cached, so each read repeats its lookups. Caption properties follow the same
 * branches as the value properties, so a view can label fields whose meaning changes with the
 * request type.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
	public class AssetRequestRowItem : RowItem<AssetRequestRowItem, AssetRequestBase>
	{
		/// <summary>
		/// Leaves _assetName null, so RequestType fills its placeholder with an empty string, since
		/// string.Format writes null arguments as empty text.
		/// </summary>
		public AssetRequestRowItem()
		{
		}

		/// <summary>
		/// assetName is substituted into the request type's friendly name by RequestType.
		/// </summary>
		public AssetRequestRowItem(AssetRequestBase document, string assetName):base(document)
		{
			_assetName = assetName;
		}

		/// <summary>
		/// These constants hold the names of the row's properties. GetCustomSortValue matches
		/// FormattedRequestDateProperty against a descriptor name, so each constant must stay equal
		/// to its property's name.
		/// </summary>
		public const string IsSynchronizedProperty = "IsSynchronized";

		public const string CustomerNameProperty = "CustomerName";

		public const string RequestDateProperty = "RequestDate";
		public const string FormattedRequestDateProperty = "FormattedRequestDate";

		public const string RequestTypeProperty = "RequestType";

		private readonly string _assetName;

		public const string RequestStatusProperty = "RequestStatus";

		public const string OtherInfoProperty = "OtherInfo";

		public const string CommentProperty = "Comment";

		public const string NumberProperty = "Number";

		public const string FridgeTypeProperty = "FridgeType";

		public const string DetailProperty = "Detail";

		public const string ExtraDetailProperty = "ExtraDetail";

		public const string ExtraDetail2Property = "ExtraDetail2";

		public const string WarehouseProperty = "Warehouse";

		public const string RelocationInfoProperty = "RelocationInfo";

		public const string AssetRequestTypeProperty = "AssetRequestType";

		public const string RelocationNoProperty = "RelocationNo";

		public const string FridgeSerialNumberProperty = "FridgeSerialNumber";

		public bool IsSynchronized
		{
			// Number is derived from this flag, so an unsynchronized request shows no number.
			get { return BusinessObject.IsSynchronized; }
		}

		#region Dekorációk / Products

		public bool HasDecorations
		{
			get
			{
				// True only for install or swap requests whose detail record lists at least one
				// decoration. The null-conditionals turn a missing detail record or a missing list
				// into a count of 0.
				return (BusinessObject.RequestType == AssetRequestType.FridgeInstall ||
				        BusinessObject.RequestType == AssetRequestType.FridgeSwap) &&
				       (InstallRequestDetail.GetByID(BusinessObject.ID)?.Decorations?.Count ?? 0) > 0;
			}
		}

		public string FormattedDecorationsCount
		{
			get
			{
				if (HasDecorations)
				{
					// Reads the count through the InstallRequest's own Detail rather than the
					// GetByID lookup used by HasDecorations. The as-cast gives null for any other
					// type, so install and swap rows must wrap InstallRequest instances.
					int pieces = (BusinessObject as InstallRequest).Detail.Decorations.Count;
					// For example, 3 decorations give "3" followed by the plural resource, and
					// exactly 1 gives the singular.
					if (pieces > 0)
						return string.Format("{0} {1}", pieces,
							pieces > 1 ? Presenters.Properties.Resources.Assets_DecorationPlural : Presenters.Properties.Resources.Assets_Decoration);
					else return string.Empty;
				}
				else return string.Empty;
			}
		}

		public bool HasProducts
		{
			get
			{
				return (BusinessObject.RequestType == AssetRequestType.FridgeInstall ||
				        BusinessObject.RequestType == AssetRequestType.FridgeSwap) &&
				       (InstallRequestDetail.GetByID(BusinessObject.ID)?.Products?.Count ?? 0) > 0;
			}
		}

		public string FormattedProductsCount
		{
			get
			{
				if (HasProducts)
				{
					// Same path as the decoration count. For example, 2 products give "2" followed
					// by the plural product text.
					int pieces = (BusinessObject as InstallRequest).Detail.Products.Count;
					if (pieces > 0)
						return string.Format("{0} {1}", pieces,
							pieces > 1 ? Presenters.Properties.Resources.CommonTexts_ProductPlural : Presenters.Properties.Resources.CommonTexts_Product);
					else return string.Empty;
				}
				else return string.Empty;
			}
		}

		#endregion

		public string CustomerName
		{
			// Resolves the customer ID to its record on every read and returns only the name.
			get { return Business.Model.Customers.CustomerInfo.GetByID(BusinessObject.CustomerID, false).Name; }
		}

		public string FormattedRequestDate
		{
			get
			{
				// A request made earlier today shows only its time. Requests from any other day
				// show date and time.
				return (BusinessObject.RequestDate.Date == DateTime.Today.Date)
					? Business.Common.Utilities.FormatShortTime(BusinessObject.RequestDate)
					: Business.Common.Utilities.FormatShortDateAndTime(BusinessObject.RequestDate, false);
			}
		}

		public string RequestType
		{
			get
			{
				// The enum's friendly name acts as a format string, and its placeholder receives
				// the asset name.
				return string.Format(TypeHelper.GetEnumFriendlyName(typeof (AssetRequestType),
					BusinessObject.RequestType), _assetName);
			}
		}

		public AssetRequestType AssetRequestType
		{
			get { return BusinessObject.RequestType; }
		}

		public string RequestStatus
		{
			get { return RequestStatusInfo.GetByID(BusinessObject.RequestStatusID).GetFriendlyName(); }
		}

		public string OtherInfo
		{
			get { return BusinessObject.OtherInfo; }
		}

		public string Comment
		{
			get { return BusinessObject.Comment; }
		}

		public string Number
		{
			// Only synchronized requests expose their ID as a displayable number. Otherwise the
			// result is null.
			get { return IsSynchronized ? BusinessObject.ID.ToString() : null; }
		}

		public string FridgeType
		{
			get
			{
				// Install and swap requests take the type recorded on the detail record. If that
				// record or its type ID is missing, the later type checks cannot match, so the
				// result is the "none" text.
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall ||
				    BusinessObject.RequestType == AssetRequestType.FridgeSwap)
				{
					var detail = InstallRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null)
					{
						if (detail.FridgeTypeID != null)
							return FridgeTypeInfo.GetByID(detail.FridgeTypeID.Value).GetFriendlyName();
					}
				}
				if (BusinessObject.RequestType == AssetRequestType.Service)
				{
					// Service and uninstall requests take the type from the fridge their detail
					// record points to.
					var detail = ServiceRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null)
						return FridgeInfo.GetByID(detail.FridgeID).FridgeType.GetFriendlyName();
				}
				if (BusinessObject.RequestType == AssetRequestType.Uninstall)
				{
					var detail = UninstallRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null)
						return FridgeInfo.GetByID(detail.FridgeID).FridgeType.GetFriendlyName();
				}
				return Presenters.Properties.Resources.CommonTexts_NoneM;
			}
		}

		public string FridgeSerialNumber
		{
			get
			{
				// A serial number appears for install or swap requests only once a fridge is
				// assigned. A missing fridge record in any branch gives null.
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall ||
				    BusinessObject.RequestType == AssetRequestType.FridgeSwap)
				{
					var detail = InstallRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null)
					{
						if (detail.FridgeID != null)
						{
							var fridge = FridgeInfo.GetByID(detail.FridgeID.Value);
							if (fridge != null) return fridge.SerialNo;
						}
					}
				}

				if (BusinessObject.RequestType == AssetRequestType.Service)
				{
					var detail = ServiceRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null)
					{
						var fridge = FridgeInfo.GetByID(detail.FridgeID);
						if (fridge != null) return fridge.SerialNo;
					}
				}
				if (BusinessObject.RequestType == AssetRequestType.Uninstall)
				{
					var detail = UninstallRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null)
					{
						var fridge = FridgeInfo.GetByID(detail.FridgeID);
						if (fridge != null) return fridge.SerialNo;
					}
				}
				return null;
			}
		}

		public string Warehouse
		{
			get
			{
				// Follows the same lookup path as FridgeSerialNumber but returns the fridge's
				// warehouse name.
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall ||
				    BusinessObject.RequestType == AssetRequestType.FridgeSwap)
				{
					var detail = InstallRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null)
					{
						if (detail.FridgeID != null)
						{
							var fridge = FridgeInfo.GetByID(detail.FridgeID.Value);
							if (fridge != null) return fridge.Warehouse.GetFriendlyName();
						}
					}
				}

				if (BusinessObject.RequestType == AssetRequestType.Service)
				{
					var detail = ServiceRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null)
					{
						var fridge = FridgeInfo.GetByID(detail.FridgeID);
						if (fridge != null) return fridge.Warehouse.GetFriendlyName();
					}
				}
				if (BusinessObject.RequestType == AssetRequestType.Uninstall)
				{
					var detail = UninstallRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null)
					{
						var fridge = FridgeInfo.GetByID(detail.FridgeID);
						if (fridge != null) return fridge.Warehouse.GetFriendlyName();
					}
				}
				return null;
			}
		}

		public string Detail
		{
			get
			{
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall ||
				    BusinessObject.RequestType == AssetRequestType.FridgeSwap)
				{
					// For install or swap requests, the detail is the Product hierarchy item named
					// on the record, and DetailCaption labels it as the brand. A missing record or
					// item ID gives the masculine "none" text.
					int? id = InstallRequestDetail.GetByID(BusinessObject.ID)?.HierarchyItemID;
					if (id != null)
						return Business.Model.Common.CustomAttributeHierarchyItem.GetByID(id.Value,
							CustomAttributeEntity.Product).Name;
					else return Presenters.Properties.Resources.CommonTexts_NoneM;
				}
				if (BusinessObject.RequestType == AssetRequestType.Service)
				{
					// A service request without a detail record falls through to the feminine
					// "none" text at the end.
					var detail = ServiceRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null)
					{
						int id = (int) detail.MalfunctionTypeID;
						return MalfunctionTypeInfo.GetByID(id).GetFriendlyName();
					}
				}
				if (BusinessObject.RequestType == AssetRequestType.Uninstall)
				{
					var detail = UninstallRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null)
					{
						// The reason ID is cast to int before the lookup, just as the malfunction
						// type ID is above.
						int id = (int) detail.UninstallReasonID;
						return UninstallReasonInfo.GetByID(id).GetFriendlyName();
					}
					else
						return Presenters.Properties.Resources.CommonTexts_NoneF;
				}
				return Presenters.Properties.Resources.CommonTexts_NoneF;
			}
		}

		public string ExtraDetail
		{
			get
			{
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall ||
				    BusinessObject.RequestType == AssetRequestType.FridgeSwap)
				{
					// Install and swap rows show the installation area, uninstall rows show the
					// free-text condition, and every other case gives null.
					int? id = InstallRequestDetail.GetByID(BusinessObject.ID)?.InstallationAreaID;
					if (id == null) return null;
					else
						return InstallationAreaInfo.GetByID(id.Value).GetFriendlyName();
				}
				if (BusinessObject.RequestType == AssetRequestType.Uninstall)
				{
					var detail = UninstallRequestDetail.GetByID(BusinessObject.ID);
					if (detail != null) return detail.Condition;
				}
				return null;
			}
		}

		public string ExtraDetail2
		{
			get
			{
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall ||
				    BusinessObject.RequestType == AssetRequestType.FridgeSwap)
				{
					// The installation period enum is shown through ToString, so the text is its
					// member name, not a friendly name.
					TimePeriod? id = InstallRequestDetail.GetByID(BusinessObject.ID)?.InstallationPeriod;
					if (id == null)
						return null;
					else
						return id.Value.ToString();
				}
				return null;
			}
		}

		public int? RelocationNo
		{
			get
			{
				// Only FridgeInstall carries a relocation number here. Swap requests return null
				// even though they share the InstallRequest detail elsewhere.
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall)
				{
					return (BusinessObject as InstallRequest).Detail.RelocationNo;
				}
				return null;
			}
		}

		public string RelocationInfo
		{
			get
			{
				// An install whose relocation number matches a known uninstall request shows that
				// request's customer, the fridge's origin. If no such request is found, the number
				// itself is shown.
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall)
				{
					int? relocationNo = (BusinessObject as InstallRequest).Detail.RelocationNo;
					if (relocationNo != null)
					{
						var relocationRequest =
							UninstallRequest.GetByAssetRequestID(relocationNo.Value);
						if (relocationRequest != null)
						{
							return Business.Model.Customers.CustomerInfo.GetByID(relocationRequest.CustomerID, false).Name;
						}
						else
							return relocationNo.ToString();
					}
				}
				if (BusinessObject.RequestType == AssetRequestType.Uninstall)
				{
					// Searches for an install detail whose RelocationNo equals this uninstall's
					// ID. For example, uninstall 42 matched by an install detail with RelocationNo
					// 42 yields that install's customer, the fridge's destination.
					var relatedRequest = System.Linq.Enumerable.FirstOrDefault(InstallRequestDetail.GetList(InstallRequestDetail.PropertyEquals(nameof(InstallRequestDetail.RelocationNo), BusinessObject.ID)));
					if (relatedRequest != null)
					{
						var installationRequest = Business.Model.AssetManagement.InstallRequest.GetByAssetRequestID(relatedRequest.AssetRequestID);
						if (installationRequest != null)
							return Business.Model.Customers.CustomerInfo.GetByID(installationRequest.CustomerID, false).Name;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Every other property sorts by whatever the base row item supplies.
		/// </summary>
		public override object GetCustomSortValue(System.ComponentModel.PropertyDescriptor descriptor)
		{
			// The shown date sorts by the request's date and time rather than by its text.
			if (descriptor.Name == FormattedRequestDateProperty)
				return BusinessObject.RequestDate;
			return base.GetCustomSortValue(descriptor);
		}

		public DateTime RequestDate
		{
			// Drops the time of day. The formatted date column sorts by the full timestamp through
			// GetCustomSortValue.
			get { return BusinessObject.RequestDate.Date; }
		}

		public string DetailCaption
		{
			get
			{
				// Each caption labels the matching branch of Detail. Request types outside these
				// branches get no caption.
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall ||
				    BusinessObject.RequestType == AssetRequestType.FridgeSwap)
				    return Presenters.Properties.Resources.Assets_Brand;
				else if (BusinessObject.RequestType == AssetRequestType.Service)
				    return Presenters.Properties.Resources.Assets_MalfunctionType;
				else if (BusinessObject.RequestType == AssetRequestType.Uninstall)
				    return Presenters.Properties.Resources.Assets_UninstallReason;
			    else return null;
			}
		}

		public string ExtraDetailCaption
		{
			get
			{
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall ||
				    BusinessObject.RequestType == AssetRequestType.FridgeSwap)
				{
					// Returns no caption when the area is unset, matching ExtraDetail's null for
					// install and swap rows. Uninstall rows always get the condition caption, even
					// when the condition is null.
					int? areaId = (BusinessObject as InstallRequest).Detail.InstallationAreaID;
					if (areaId == null) return null;
					return Presenters.Properties.Resources.Assets_InstallationArea;
				}
				else if (BusinessObject.RequestType == AssetRequestType.Uninstall)
				    return Presenters.Properties.Resources.Assets_Condition;
				else return null;
			}
		}

		public string ExtraDetail2Caption
		{
			get
			{
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall ||
				    BusinessObject.RequestType == AssetRequestType.FridgeSwap)
				{
					// Captions the period only when one is set, in step with ExtraDetail2.
					TimePeriod? durationId = (BusinessObject as InstallRequest).Detail.InstallationPeriod;
					if (durationId == null) return null;
					return Presenters.Properties.Resources.CommonTexts_Period;
				}
				else return null;
			}
		}

		public string RelocationInfoCaption
		{
			get
			{
				// Repeats RelocationInfo's lookup so the caption matches what is shown: "relocated
				// from" when the uninstall request is found, and the request-number caption when
				// only the number is shown.
				if (BusinessObject.RequestType == AssetRequestType.FridgeInstall)
				{
					int? relocationNo = (BusinessObject as InstallRequest).Detail.RelocationNo;
					if (relocationNo != null)
					{
						var relocationRequest =
							UninstallRequest.GetByAssetRequestID(relocationNo.Value);
						if (relocationRequest != null)
						{
							return Presenters.Properties.Resources.Assets_RelocatedFrom;
						}
						else
							return Presenters.Properties.Resources.Assets_RelocationRequestNo;
					}
				}
				if (BusinessObject.RequestType == AssetRequestType.Uninstall)
				{
					// Uninstall rows always get the "relocated to" caption, even when
					// RelocationInfo finds no matching install and returns null.
					return Presenters.Properties.Resources.Assets_RelocatedTo;
				}
				return null;
			}

		}
	}
}
