/*
 * Answers yes/no questions about what the current user may do by combining licence checks from the
 * licensing service with a per-permission bit field read from configuration. Each permission name
 * maps to an Int16 that is loaded once into a static dictionary shared by all instances.
 * GetPermissionValue loads that dictionary lazily under a lock and returns 0 for names it does not
 * hold. Most checks require every bit of a mask to be set, and where a licence test is present it
 * comes first, so a false licence skips the permission lookup. ResetPermissions drops the cached
 * dictionary so the next check reloads it.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Business.Services
{
    /// <summary>
    /// The permission cache is static, so two instances built with different configuration managers
    /// share whichever dictionary was loaded first.
    /// </summary>
    internal class AuthorizationService : IAuthorizationService
    {
        /// <summary>
        /// Guards both the lazy load and the reset of _permissions, so a reset cannot interleave
        /// with a load.
        /// </summary>
        private static readonly object _lockObject = new object();

        private readonly IConfigurationManager _configurationManager;
        private readonly ILicensingService _licensingService;

        /// <summary>
        /// Null means not loaded yet. GetPermissionValue fills it and ResetPermissions sets it back
        /// to null; being static, it outlives any single service instance.
        /// </summary>
        private static IDictionary<string, Int16> _permissions = null;

        public AuthorizationService(IConfigurationManager configurationManager, ILicensingService licensingService)
        {
            _configurationManager = configurationManager;
            _licensingService = licensingService;
        }

        /// <summary>
        /// Returns the bit field for a permission name, or 0 when the name is absent, which makes
        /// every mask test below fail and every "&gt; 0" test false.
        /// </summary>
        private Int16 GetPermissionValue(String permission)
        {
            // Double-checked loading: the outer test skips the lock once the dictionary is loaded,
            // and the inner test stops a thread that waited on the lock from loading a second
            // time.
            if (_permissions == null)
                lock (_lockObject)
                    if (_permissions == null)
                        _permissions = _configurationManager.GetPermissions();

            // The lookup runs outside the lock, on whatever dictionary the field currently holds.
            if (_permissions.ContainsKey(permission))
                return _permissions[permission];
            else
                return 0;
        }

        public Boolean IsCashRegisterAvailable()
        {
            // 16384 is bit 14 (0x4000). The licence is checked first; if the receipts module is
            // unlicensed, && short-circuits and the permission cache is never touched.
            return _licensingService.IsModuleLicensed(ApplicationModule<ReceiptsModule>.Instance) &&
                (GetPermissionValue("CashRegister") & 16384) == 16384;
        }

        public Boolean CanCloseWorkingDay()
        {
            // Checks no licence, only bit 14 of CloseWorkingDay.
            return (GetPermissionValue("CloseWorkingDay") & 16384) == 16384;
        }

        public Boolean CanViewCustomerDetails()
        {
            // Bit 0 alone grants viewing; the update, create and manage checks below extend this
            // mask.
            return (GetPermissionValue("CustomerPermissions") & 1) == 1;
        }

        public Boolean CanUpdateCustomerDetails()
        {
            // A mask with several bits requires all of them. Mask 3 needs bits 0 and 1, so a value
            // of 5 gives 5 & 3 = 1, which is not 3: updating is refused while viewing (bit 0) is
            // allowed.
            return (GetPermissionValue("CustomerPermissions") & 3) == 3;
        }

        public Boolean CanCreateCustomerDetails()
        {
            // Mask 7 adds bit 2 to the view and update bits, so creating implies both of those
            // rights.
            return (GetPermissionValue("CustomerPermissions") & 7) == 7;
        }

        public Boolean CanUpdateCustomerEmptyGpsInfo()
        {
            // Bit 3 alone allows filling in GPS info that is empty, provided the GPS feature is
            // licensed.
            return _licensingService.IsFeatureLicensed(SalesModule.GPSFeature) &&
                (GetPermissionValue("CustomerPermissions") & 8) == 8;
        }

        public Boolean CanUpdateCustomerGpsInfo()
        {
            // 24 is bits 3 and 4, so updating any GPS info also requires the empty-GPS bit.
            return _licensingService.IsFeatureLicensed(SalesModule.GPSFeature) && 
                (GetPermissionValue("CustomerPermissions") & 24) == 24;
        }

        public Boolean CanManageCustomers()
        {
            // 31 is bits 0 through 4, meaning every customer right above at once.
            return (GetPermissionValue("CustomerPermissions") & 31) == 31;
        }

        public Boolean CanDeliverGoods()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("Delivery") & 16384) == 16384;
        }

        public Boolean IsHideProductsWithoutStockSettingAvailable()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<PreSalesModule>.Instance) &&
                (GetPermissionValue("HideProductsWithoutStock") & 1) == 1;
        }

        public Boolean IsHideProductsWithoutStockSettingModifiable()
        {
            // 16385 is bit 14 plus bit 0, so modifying the setting also requires that it is
            // available (bit 0). A value of 16384 alone gives 16384 & 16385 = 16384, which is not
            // 16385, and is refused.
            return _licensingService.IsModuleLicensed(ApplicationModule<PreSalesModule>.Instance) &&
                (GetPermissionValue("HideProductsWithoutStock") & 16385) == 16385;
        }

        public Boolean CanViewMessages()
        {
            return _licensingService.IsFeatureLicensed(SalesModule.MessagesFeature) && 
                (GetPermissionValue("Messages") & 1) == 1;
        }

        public Boolean CanSendMessages()
        {
            return _licensingService.IsFeatureLicensed(SalesModule.MessagesFeature) &&
                (GetPermissionValue("Messages") & 2) == 2;
        }

        public Boolean CanSyncMessages()
        {
            // Needs two licensed features and mask 16387, which is bit 14 plus bits 0 and 1, so
            // syncing implies both viewing and sending.
            return _licensingService.IsFeatureLicensed(SalesModule.MessagesFeature) &&
                _licensingService.IsFeatureLicensed(SalesModule.SyncOnlineFeature) &&
                (GetPermissionValue("Messages") & 16387) == 16387;
        }

        public Boolean CanRevealDiscountsOnOrder()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<PreSalesModule>.Instance) &&
                (GetPermissionValue("ODiscountMarkOut") & 1) == 1;
        }

        public Boolean CanGroupDiscountsOnOrder()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<PreSalesModule>.Instance) &&
                (GetPermissionValue("ODiscountMarkOut") & 2) == 2;
        }

        public Boolean CanRevealAndGroupDiscountsOnOrder()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<PreSalesModule>.Instance) &&
                (GetPermissionValue("ODiscountMarkOut") & 3) == 3;
        }

        public Boolean CanTakeOrders()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<PreSalesModule>.Instance) &&
                (GetPermissionValue("Orders") & 1) == 1;
        }

        public Boolean CanTakeRetailOrders()
        {
            // The ExtendedOrders setting is read only when the licence and the bit test both pass.
            return _licensingService.IsModuleLicensed(ApplicationModule<PreSalesModule>.Instance) &&
                (GetPermissionValue("Orders") & 16385) == 16385 &&
                 _configurationManager.GetSetting<Boolean>("ExtendedOrders");
        }

        public Boolean CanDerogateOrders()
        {
            // Uses no permission bit: derogation depends on the licensed feature and on the
            // configured mode not being None.
            return _licensingService.IsFeatureLicensed(PreSalesModule.DerogationsFeature) && _configurationManager.GetSetting<OrderDerogationMode>("OrderDerogation") != OrderDerogationMode.None;
        }

        public Boolean CanChangePaymentTerm()
        {
            return (GetPermissionValue("PaymentTermChange") & 1) == 1;
        }

        public Boolean CanChangePrice()
        {
            return (GetPermissionValue("PriceChange") & 1) == 1;
        }

        public Boolean CanChangePriceAndShowMinPrice()
        {
            // Showing the minimum price requires bit 14 in addition to the change-price bit 0.
            return (GetPermissionValue("PriceChange") & 16385) == 16385;
        }

        public Boolean CanViewProducts()
        {
            return (GetPermissionValue("Products") & 1) == 1;
        }

        public Boolean IsRecommendedProductsSettingAvailable()
        {
            return _licensingService.IsFeatureLicensed(SalesModule.AssortmentsFeature) &&
                (GetPermissionValue("RecommendedProducts") & 1) == 1;
        }

        public Boolean IsRecommendedProductsSettingModifiable()
        {
            return _licensingService.IsFeatureLicensed(SalesModule.AssortmentsFeature) &&
                (GetPermissionValue("RecommendedProducts") & 16385) == 16385;
        }

        public Boolean CanFillQuestionnaires()
        {
            return _licensingService.IsFeatureLicensed(MerchandisingModule.QuestionnairesFeature) &&
                (GetPermissionValue("Questionnaires") & 16384) == 16384;
        }

        public Boolean CanRevealDiscountsOnReturn()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("RDiscountMarkOut") & 1) == 1;
        }

        public Boolean CanGroupDiscountsOnReturn()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("RDiscountMarkOut") & 2) == 2;
        }

        public Boolean CanRevealAndGroupDiscountsOnReturn()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("RDiscountMarkOut") & 3) == 3;
        }

        public Boolean CanMakeReceipts()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<ReceiptsModule>.Instance) &&
                (GetPermissionValue("Receipts") & 1) == 1;
        }

        public Boolean CanMakeAdvanceReceipts()
        {
            // Unlike CanMakeReceipts, this checks no module licence; it tests only bits 0 and 14
            // of Receipts.
            return (GetPermissionValue("Receipts") & 16385) == 16385;
        }

        public Boolean CanViewDaySummaryReports()
        {
            return (GetPermissionValue("Reports") & 1) == 1;
        }

        public Boolean CanMakeReturns()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("Returns") & 1) == 1;
        }

        public Boolean CanMakeReturnsAndUpdatePrice()
        {
            // Bit 14 on top of the Returns bit 0 allows updating the price on a return.
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("Returns") & 16385) == 16385;
        }

        public Boolean CanMakeSales()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("Sales") & 16384) == 16384;
        }

        public Boolean CanRevealDiscountsOnSale()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("SDiscountMarkOut") & 1) == 1;
        }

        public Boolean CanGroupDiscountsOnSale()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("SDiscountMarkOut") & 2) == 2;
        }

        public Boolean CanRevealAndGroupDiscountsOnSale()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("SDiscountMarkOut") & 3) == 3;
        }

        public Boolean CanChoosePlannedCustomerForVisit()
        {
            return (GetPermissionValue("SelectCustomerForVisit") & 1) == 1;
        }

        public Boolean CanChooseAnyCustomerForVisit()
        {
            // Choosing any customer needs bit 14 on top of the planned-customer bit 0.
            return (GetPermissionValue("SelectCustomerForVisit") & 16385) == 16385;
        }

        public Boolean CanMakeStockAdjustment()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("StockAdjustment") & 16384) == 16384;
        }

        public Boolean CanMakeStockTransfer()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("StockTransfer") & 16384) == 16384;
        }

        public Boolean CanMakeStockRequests()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) &&
                (GetPermissionValue("StockRequests") & 16384) == 16384;
        }

        public Boolean CanFillSurveys()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<MerchandisingModule>.Instance) &&
                (GetPermissionValue("Surveys") & 16384) == 16384;
        }

        public Boolean IsSyncOnLineSettingAvailable()
        {
            return _licensingService.IsFeatureLicensed(SalesModule.SyncOnlineFeature) &&
                (GetPermissionValue("SyncOnLine") & 1) == 1;
        }

        public Boolean IsSyncOnLineSettingModifiable()
        {
            return _licensingService.IsFeatureLicensed(SalesModule.SyncOnlineFeature) &&
                (GetPermissionValue("SyncOnLine") & 16385) == 16385;
        }

        public Boolean IsExitVisitConfirmationSettingAvailable()
        {
            return (GetPermissionValue("ExitVisitConfirmation") & 1) == 1;
        }

        public Boolean IsExitVisitConfirmationSettingModifiable()
        {
            return (GetPermissionValue("ExitVisitConfirmation") & 16385) == 16385;
        }

        public Boolean CanMakeUnplannedVisits()
        {
            // Any positive value counts, whatever bits are set. Because the value is a signed
            // Int16, one with bit 15 set is negative and gives false.
            return GetPermissionValue("UnplannedVisit") > 0;
        }

        public Boolean CanMakeUnplannedVisitsOnlyBackward()
        {
            return (GetPermissionValue("UnplannedVisit") & 1) == 1;
        }

        public Boolean CanMakeUnplannedVisitsOnlyForward()
        {
            return (GetPermissionValue("UnplannedVisit") & 2) == 2;
        }

        /// <summary>
        /// Mask 3 needs both the backward bit (0) and the forward bit (1), so "any day" implies the
        /// two narrower checks.
        /// </summary>
        public Boolean CanMakeUnplannedVisitsAnyDay()
        {
            return (GetPermissionValue("UnplannedVisit") & 3) == 3;
        }

        public Boolean CanPrintReceipts()
        {
            // Printing needs only a positive PrintReceipts value. The reprint and cancel checks
            // below test single bits and check no licence.
            return _licensingService.IsModuleLicensed(ApplicationModule<ReceiptsModule>.Instance) && GetPermissionValue("PrintReceipts") > 0;
        }

        public Boolean CanReprintReceipts()
        {
            var permissions = GetPermissionValue("PrintReceipts");
            // True when bit 0 or bit 1 is set. For example, a value of 2 allows reprinting and
            // also cancelling below.
            return (permissions & 1) == 1 || (permissions & 2) == 2;
        }

        public Boolean CanCancelPrintedReceipts()
        {
            var permissions = GetPermissionValue("PrintReceipts");
            // True when bit 1 or bit 3 is set. A value of 1 allows reprinting but not cancelling,
            // and 8 allows cancelling but not reprinting.
            return (permissions & 2) == 2 || (permissions & 8) == 8;
        }

        public Boolean CanTakeVisitPictures()
        {
            // Gated by a configured per-visit limit rather than a permission bit; a limit of 0
            // turns the check off.
            return _licensingService.IsFeatureLicensed(MerchandisingModule.PicturesFeature) && _configurationManager.GetSetting<Int32>("MaxPicturesPerVisit") > 0;
        }

        public Boolean CanTakeQuestionnairePictures()
        {
            return _licensingService.IsFeatureLicensed(MerchandisingModule.PicturesFeature) && _configurationManager.GetSetting<Int32>("MaxPicturesPerQGroup") > 0;
        }

        public Boolean CanTakeIRPictures()
        {
            // Both picture features must be licensed, and the IR limit must be above zero.
            return _licensingService.IsFeatureLicensed(MerchandisingModule.PicturesFeature) && _licensingService.IsFeatureLicensed(MerchandisingModule.IRPicturesFeature) && _configurationManager.GetSetting<Int32>("MaxIRPicturesPerVisit") > 0;
        }

        public Boolean CanSyncPictures()
        {
            // Evaluated left to right and stops at the first true result, so later licences and
            // settings may not be read.
            return CanTakeVisitPictures() || CanTakeQuestionnairePictures() || CanTakeIRPictures();
        }

        public Boolean CanViewUnpaidInvoices()
        {
            // A licence-only check: any one of the three modules is enough.
            return _licensingService.IsModuleLicensed(ApplicationModule<PreSalesModule>.Instance) || _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) || _licensingService.IsModuleLicensed(ApplicationModule<ReceiptsModule>.Instance);
        }

        public Boolean CanViewDocumentSeries()
        {
            return _licensingService.IsModuleLicensed(ApplicationModule<ReceiptsModule>.Instance) || _licensingService.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance);
        }

        public Boolean CanMakeAssetInventory()
        {
            return _licensingService.IsFeatureLicensed(MerchandisingModule.AssetManagementFeature) && GetPermissionValue("AssetInventory") > 0;
        }

        public Boolean CanManageFridges()
        {
            return _licensingService.IsFeatureLicensed(MerchandisingModule.AssetManagementFeature) && GetPermissionValue("FridgeManagement") > 0;
        }

        public Boolean CanRevealDiscounts(Operation operation)
        {
            // Routes to the per-operation check; any Operation other than Order, Sale or Return
            // yields false.
            switch (operation)
            {
                case Operation.Order:
                    return CanRevealDiscountsOnOrder();
                case Operation.Sale:
                    return CanRevealDiscountsOnSale();
                case Operation.Return:
                    return CanRevealDiscountsOnReturn();
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same routing as CanRevealDiscounts, but against the bit 1 (group) checks.
        /// </summary>
        public Boolean CanGroupDiscounts(Operation operation)
        {
            switch (operation)
            {
                case Operation.Order:
                    return CanGroupDiscountsOnOrder();
                case Operation.Sale:
                    return CanGroupDiscountsOnSale();
                case Operation.Return:
                    return CanGroupDiscountsOnReturn();
                default:
                    return false;
            }
        }

        /// <summary>
        /// Routes to the mask-3 checks, which need both the reveal and the group bits.
        /// </summary>
        public Boolean CanRevealAndGroupDiscounts(Operation operation)
        {
            switch (operation)
            {
                case Operation.Order:
                    return CanRevealAndGroupDiscountsOnOrder();
                case Operation.Sale:
                    return CanRevealAndGroupDiscountsOnSale();
                case Operation.Return:
                    return CanRevealAndGroupDiscountsOnReturn();
                default:
                    return false;
            }
        }

        public Boolean CanMakeControl()
        {
            // Depends only on the supervisors module licence.
            return _licensingService.IsModuleLicensed(ApplicationModule<SupervisorsModule>.Instance);
        }

        public Boolean CanShowPresentations(NavigationContext context)
        {
            // Passes whether context differs from its zero value to DocumentManager and requires
            // at least one multimedia document; the count is requested only when the feature is
            // licensed.
            return _licensingService.IsFeatureLicensed(MerchandisingModule.PresentationsFeature) && DocumentManager.FindMultimediaDocumentsCount(context != 0) > 0;
        }

        /// <summary>
        /// Drops the cached permissions so the next GetPermissionValue call from any instance
        /// reloads them from its configuration manager.
        /// </summary>
        internal static void ResetPermissions()
        {
            lock (_lockObject)
                if (_permissions != null)
                {
                    // Clearing empties the dictionary object itself, not only the field, so any
                    // code still reading that object finds no entries.
                    _permissions.Clear();
                    _permissions = null;
                }
        }
    }
}
