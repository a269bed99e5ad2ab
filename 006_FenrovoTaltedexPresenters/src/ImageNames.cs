/*
 * Holds the string keys that name images across the presenters as public constants, and maps
 * navigation and dashboard item names to such keys. Most constants hold a value equal to their own
 * name, but a few differ, so the value and not the identifier is what reaches whatever loads the
 * image. GetNavigationItemImageName picks a fixed key for items that share or rename an image, and
 * otherwise builds "Main" plus the item name, which lines up with the Main keys.
 * GetDashboardItemImageName returns null for excluded or non-operation items and "Dash" plus the
 * name for operations, so its callers must allow a null result.
 */
using System;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters
{
    /// <summary>
    /// The class is static and holds only constants and two pure functions, so it keeps no state
    /// and needs no setup. Because the fields are const, their values are copied into every
    /// assembly that uses them at compile time, so a changed value takes effect there only after
    /// that assembly is rebuilt.
    /// </summary>
    public static class ImageNames
    {
        /// <summary>
        /// The two logo keys are independent strings, and nothing here derives the sync logo from
        /// the plain one, so each needs its own image asset.
        /// </summary>
        public const String TaltedexLogo                               = "TaltedexLogo";
        public const String TaltedexSyncLogo                           = "TaltedexSyncLogo";

        /// <summary>
        /// Action keys for sync, support, profile, database and log commands. Each value repeats
        /// its constant's name exactly, so the image must be stored under that same spelling.
        /// </summary>
        public const String ActionSyncOnline                         = "ActionSyncOnline";
        public const String ActionSyncPictures                       = "ActionSyncPictures";
        public const String ActionQuickSupport                       = "ActionQuickSupport";
        public const String ActionAddProfile                         = "ActionAddProfile";
        public const String ActionEditProfile                        = "ActionEditProfile";
        public const String ActionDeleteProfile                      = "ActionDeleteProfile";
        public const String ActionDeleteDatabase                     = "ActionDeleteDatabase";
        public const String ActionSendDatabase                       = "ActionSendDatabase";
        public const String ActionSendErrorLog                       = "ActionSendErrorLog";
        public const String ActionExportErrorLog                     = "ActionExportErrorLog";
        /// <summary>
        /// The two barcode keys are the exception in this group: their values start with Products
        /// rather than Action. The images they select are therefore named ProductsBarcode and
        /// ProductsBarcodeSelected, and a search of the image assets by the constant name will not
        /// find them.
        /// </summary>
        public const String ActionBarcodeScan                        = "ProductsBarcode";
        public const String ActionBarcodeScanSelected                = "ProductsBarcodeSelected";
        /// <summary>
        /// The Bluetooth keys are two separate values: one for choosing a printer and one for the
        /// system settings.
        /// </summary>
        public const String ActionChooseBluetoothPrinter             = "ActionChooseBluetoothPrinter";
        public const String ActionBluetoothSystemSettings            = "ActionBluetoothSystemSettings";
    
        /// <summary>
        /// Keys for opening and closing the day and for customer actions. ActionSort sits with
        /// them, but its value has no customer or day part.
        /// </summary>
        public const String ActionOpenDay                            = "ActionOpenDay";
        public const String ActionCloseDay                           = "ActionCloseDay";
        public const String ActionNewCustomer                        = "ActionNewCustomer";
        public const String ActionChooseCustomers                    = "ActionChooseCustomers";
        public const String ActionUpdateLocation                     = "ActionUpdateLocation";
        public const String ActionUnvisitedCustomers                 = "ActionUnvisitedCustomers";
        public const String ActionSort                               = "ActionSort";
    
        /// <summary>
        /// Message action keys. ActionCreateMessage and ActionNewMessage are different values, so
        /// each needs its own image.
        /// </summary>
        public const String ActionCreateMessage                      = "ActionCreateMessage";
        public const String ActionNewMessage                         = "ActionNewMessage";
        public const String ActionReplyMessage                       = "ActionReplyMessage";
        public const String ActionSendMessage                        = "ActionSendMessage";
        public const String ActionSyncMessages                       = "ActionSyncMessages";
        public const String ActionOnlyUnreadMessages                 = "ActionOnlyUnreadMessages";

        /// <summary>
        /// File and detail action keys. ActionInfo is a different value from ButtonInfo further
        /// down, so the two can point at different images.
        /// </summary>
        public const String ActionDownload                           = "ActionDownload";
        public const String ActionClearFiles                         = "ActionClearFiles";
        public const String ActionUpdateFiles                        = "ActionUpdateFiles";
        public const String ActionInfo                               = "ActionInfo";
        public const String ActionComment                            = "ActionComment";
        public const String ActionTags                               = "ActionTags";

        /// <summary>
        /// Picture actions pair a base key with a key ending in Completed. The ordinary picture
        /// also has a mandatory pair, giving four keys, while the IR picture has only the plain
        /// pair. Showing the right image for a state therefore means choosing the right key, since
        /// no image is transformed here.
        /// </summary>
        public const String ActionTakeIRPicture                      = "ActionTakeIRPicture";
        public const String ActionTakeIRPictureCompleted             = "ActionTakeIRPictureCompleted";
        public const String ActionTakePicture                        = "ActionTakePicture";
        public const String ActionTakeMandatoryPicture               = "ActionTakeMandatoryPicture";
        public const String ActionTakePictureCompleted               = "ActionTakePictureCompleted";
        public const String ActionTakeMandatoryPictureCompleted      = "ActionTakeMandatoryPictureCompleted";
        /// <summary>
        /// ActionShowImageLink stands alone, and QuestionnaireInfoImageLink further down is a
        /// separate key.
        /// </summary>
        public const String ActionShowImageLink                      = "ActionShowImageLink";
        
        /// <summary>
        /// Contact and paging action keys. ActionNext and ActionPrevious have no contact part in
        /// their values.
        /// </summary>
        public const String ActionNewContact                         = "ActionNewContact";
        public const String ActionDeleteContact                      = "ActionDeleteContact";
        public const String ActionNext                               = "ActionNext";
        public const String ActionPrevious                           = "ActionPrevious";

        /// <summary>
        /// ContactCard has no Action prefix, so it falls outside the Action naming pattern above.
        /// </summary>
        public const String ContactCard                              = "ContactCard";
        
        public const String ActionCancel                             = "ActionCancel";
        public const String ActionPrint                              = "ActionPrint";

        public const String ButtonInfo                               = "ButtonInfo";

        public const String SyncServer                               = "SyncServer";
    
        /// <summary>
        /// Category filter keys for all, planned and unplanned items, three separate values.
        /// </summary>
        public const String CategoryAll                              = "CategoryAll";
        public const String CategoryPlanned                          = "CategoryPlanned";
        public const String CategoryUnplanned                        = "CategoryUnplanned";
    
        /// <summary>
        /// Document filter keys for all documents, history and today.
        /// </summary>
        public const String DocumentsAll                             = "DocumentsAll";
        public const String DocumentsHistory                         = "DocumentsHistory";
        public const String DocumentsToday                           = "DocumentsToday";
    
        /// <summary>
        /// Main keys line up with the default branch of GetNavigationItemImageName, which returns
        /// "Main" plus the item name. An item whose name matches a suffix here, such as Customers
        /// for MainCustomers, needs no switch case. An item with no matching constant still gets a
        /// key, just not one declared here.
        /// </summary>
        public const String MainCustomers                            = "MainCustomers";
        public const String MainDistributorCustomers                 = "MainDistributorCustomers";
        public const String MainOtherActivities                      = "MainOtherActivities";
        public const String MainProducts                             = "MainProducts";
        public const String MainMessages                             = "MainMessages";
        public const String MainSettings                             = "MainSettings";
        public const String MainSecurity                             = "MainSecurity";
        public const String MainPresentations                        = "MainPresentations";
        public const String MainOffers                               = "MainOffers";
        public const String MainPromotions                           = "MainPromotions";
        public const String MainQuestionnaires                       = "MainQuestionnaires";
        public const String MainProductInfo                          = "MainProductInfo";
        public const String MainFillProductInfo                      = "MainFillProductInfo";
        public const String MainPictures                             = "MainPictures";
        /// <summary>
        /// MainOrder is returned for both the Orders and TakeOrder items, and MainRetailOrder is
        /// returned for TakeRetailOrder.
        /// </summary>
        public const String MainOrder                                = "MainOrder";
        public const String MainRetailOrder                          = "MainRetailOrder";
        public const String MainSale                                 = "MainSale";
        public const String MainReturn                               = "MainReturn";
        /// <summary>
        /// MainReceipt is the explicit result for MakeReceipt. MainReceipts has no case in the
        /// switch, so GetNavigationItemImageName yields it only when the default branch gets an
        /// item name spelled Receipts.
        /// </summary>
        public const String MainReceipt                              = "MainReceipt";
        public const String MainReceipts                             = "MainReceipts";
        /// <summary>
        /// MainSupervise is returned by an explicit case for the Supervisors item rather than by
        /// the prefix rule.
        /// </summary>
        public const String MainSupervise                            = "MainSupervise";
        public const String MainStocks                               = "MainStocks";
        public const String MainTargets                              = "MainTargets";
        public const String MainUnpaidInvoices                       = "MainUnpaidInvoices";
        public const String MainSurveys                              = "MainSurveys";
        public const String MainCampaigns                            = "MainCampaigns";
        public const String MainKPIs                                 = "MainKPIs";
        public const String MainKPIsVisitSummary                     = "MainKPIsVisitSummary";
        public const String MainExchangeRates                        = "MainExchangeRates";
        /// <summary>
        /// MainAbout has no switch case, so it comes from the default branch when the item name is
        /// About.
        /// </summary>
        public const String MainAbout                                = "MainAbout";
    
        /// <summary>
        /// Asset navigation items are sent to these four keys by explicit switch cases.
        /// MainAssetsRequests is the only one of them without Fridge in its value.
        /// </summary>
        public const String MainFridgeManagement                     = "MainFridgeManagement";
        public const String MainAssetsRequests                       = "MainAssetsRequests";
        public const String MainFridgeSurvey                         = "MainFridgeSurvey";
        public const String MainFridgeInventory                      = "MainFridgeInventory";
    
        /// <summary>
        /// Customer list markers. CustomersVisitedLayer and CustomersVisitedPlaceholder are
        /// separate keys, so both images must exist if both keys are used.
        /// </summary>
        public const String CustomersPlaceholder                     = "CustomersPlaceholder";
        public const String CustomersVisitedPlaceholder              = "CustomersVisitedPlaceholder";
        public const String CustomersVisitedLayer                    = "CustomersVisitedLayer";
        public const String CustomersEdit                            = "CustomersEdit";
        public const String CustomersInfo                            = "CustomersInfo";
    
        public const String CustomersLocation                        = "CustomersLocation";
        
        /// <summary>
        /// CustomersMapLocation is a separate key from CustomersLocation above.
        /// </summary>
        public const String CustomersMapLocation                     = "CustomersMapLocation";
    
        /// <summary>
        /// Visit keys: the first two use the plural Customers prefix and the last three use the
        /// singular Customer. The values keep that difference, so the image names must match it
        /// exactly.
        /// </summary>
        public const String CustomersVisit                           = "CustomersVisit";
        public const String CustomersVisitDone                       = "CustomersVisitDone";
        public const String CustomerExplicitNextVisit                = "CustomerExplicitNextVisit";
        public const String CustomerContravisit                      = "CustomerContravisit";
        public const String CustomerEmployeeVisit                    = "CustomerEmployeeVisit";
    
        /// <summary>
        /// Info marker keys. InfoSynchronized and InfoSynced are two different values, so each
        /// needs its own image.
        /// </summary>
        public const String InfoAddress                              = "InfoAddress";
        public const String InfoLinked                               = "InfoLinked";
        public const String InfoOwner                                = "InfoOwner";
        public const String InfoSynchronized                         = "InfoSynchronized";
        public const String InfoLocation                             = "InfoLocation";
        public const String InfoSynced                               = "InfoSynced";
        public const String InfoFiscal                               = "InfoFiscal";
        public const String InfoOffer                                = "InfoOffer";
        public const String InfoCheckmark                            = "InfoCheckmark";
        public const String InfoMandatory                            = "InfoMandatory";
        
        public const String StopWatch                                = "StopWatch";
    
        /// <summary>
        /// Discount markers for mandatory, exclusive and a general placeholder.
        /// </summary>
        public const String DiscountMandatory                        = "DiscountMandatory";
        public const String DiscountExclusive                        = "DiscountExclusive";
        public const String DiscountPlaceholder                      = "DiscountPlaceholder";
    
        /// <summary>
        /// Promotion placeholders cover plain, package, exclusive and exclusive pack. The four keys
        /// after them form Valid and Invalid pairs, one pair for quantity and one for value.
        /// </summary>
        public const String PromotionsPlaceholder                    = "PromotionsPlaceholder";
        public const String PromotionsPackagePlaceholder             = "PromotionsPackagePlaceholder";
        public const String PromotionsExclusivePlaceholder           = "PromotionsExclusivePlaceholder";
        public const String PromotionsExclusivePackPlaceholder       = "PromotionsExclusivePackPlaceholder";
        public const String PromotionsQuantityValid                  = "PromotionsQuantityValid";
        public const String PromotionsQuantityInvalid                = "PromotionsQuantityInvalid";
        public const String PromotionsValueValid                     = "PromotionsValueValid";
        public const String PromotionsValueInvalid                   = "PromotionsValueInvalid";
    
        /// <summary>
        /// Operation keys, mostly in alphabetical order. The derogation keys come in Accepted,
        /// Pending and Rejected forms.
        /// </summary>
        public const String OperationBank                            = "OperationBank";
        public const String OperationCode                            = "OperationCode";
        public const String OperationComment                         = "OperationComment";
        public const String OperationCurrency                        = "OperationCurrency";
        public const String OperationCurrencyPrice                   = "OperationCurrencyPrice";
        public const String OperationCurrencyPriceVAT                = "OperationCurrencyPrice";
        public const String OperationCustomerStock                   = "OperationCustomerStock";
        public const String OperationDeliveryDate                    = "OperationDeliveryDate";
        public const String OperationDepot                           = "OperationDepot";
        public const String OperationDerogationAccepted              = "OperationDerogationAccepted";
        public const String OperationDerogationPending               = "OperationDerogationPending";
        public const String OperationDerogationRejected              = "OperationDerogationRejected";
        public const String OperationDiscountedCurrencyPrice         = "OperationDiscountedCurrencyPrice";
        public const String OperationDiscountedPrice                 = "OperationDiscountedPrice";
        public const String OperationDiscountedPriceTVA              = "OperationDiscountedPriceVAT";
        public const String OperationDiscountedPriceVAT              = "OperationDiscountedPriceVAT";
        public const String OperationDiscountPercent                 = "OperationDiscountPercent";
        public const String OperationDiscountValue                   = "OperationDiscountValue";
        public const String OperationDistributorDepot                = "OperationDistributorDepot";
        public const String OperationMeasureUnit                     = "OperationMeasureUnit";
        public const String OperationMinPrice                        = "OperationMinPrice";
        public const String OperationOperator                        = "OperationOperator";
        public const String OperationPaymentMode                     = "OperationPaymentMode";
        public const String OperationPaymentTerm                     = "OperationPaymentTerm";
        public const String OperationPaymentType                     = "OperationPaymentType";
        public const String OperationPreview                         = "OperationPreview";
        public const String OperationPrice                           = "OperationPrice";
        public const String OperationPriceVAT                        = "OperationPriceVAT";
        public const String OperationPriceTVA                        = "OperationPriceTVA";
        public const String OperationQuantity                        = "OperationQuantity";
        public const String OperationSeries                          = "OperationSeries";
        public const String OperationDamaged                         = "OperationDamaged";
        public const String OperationTVA                             = "OperationTVA";
        public const String OperationVAT                             = "OperationVAT";
        public const String OperationVanStock                        = "OperationVanStock";
        public const String OperationValue                           = "OperationValue";
        /// <summary>
        /// Total value and weight each have a Delivered counterpart, kept as a separate key.
        /// </summary>
        public const String OperationTotalValue                      = "OperationTotalValue";
        public const String OperationTotalValueDelivered             = "OperationTotalValueDelivered";
        public const String OperationWeight                          = "OperationWeight";
        public const String OperationWeightDelivered                 = "OperationWeightDelivered";

        /// <summary>
        /// Placeholder keys for order and retail order lists, followed by the sale and return
        /// placeholders.
        /// </summary>
        public const String OrderMainPlaceholder                     = "OrderMainPlaceholder";
        public const String OrderRetailPlaceholder                   = "OrderRetailPlaceholder";

        public const String SalePlaceholder                          = "SalePlaceholder";

        public const String ReturnPlaceholder                        = "ReturnPlaceholder";

        /// <summary>
        /// Message keys. MessageImportantOff and MessageImportantOn are two states of one flag, so
        /// showing the flag means choosing one of these two keys.
        /// </summary>
        public const String MessagesPlaceholder                      = "MessagesPlaceholder";
        public const String MessagesImportantPlaceholder             = "MessagesImportantPlaceholder";
        public const String MessageRecipient                         = "MessageRecipient";
        public const String MessageSubject                           = "MessageSubject";
        public const String MessageContent                           = "MessageContent";
        public const String MessageImportantOff                      = "MessageImportantOff";
        public const String MessageImportantOn                       = "MessageImportantOn";

        /// <summary>
        /// Other activity keys for general, visit and timer.
        /// </summary>
        public const String OtherActivity                            = "OtherActivity";
        public const String OtherActivityVisit                       = "OtherActivityVisit";
        public const String OtherActivityTimer                       = "OtherActivityTimer";
    
        /// <summary>
        /// Picture detail keys. PictureTag and PictureTags are two distinct values, as are
        /// PictureAvailable and PictureUnavailable.
        /// </summary>
        public const String PictureComment                           = "PictureComment";
        public const String PictureInfo                              = "PictureInfo";
        public const String PictureTag                               = "PictureTag";
        public const String PictureTags                              = "PictureTags";
        public const String PictureAvailable                         = "PictureAvailable";
        public const String PictureUnavailable                       = "PictureUnavailable";
        public const String PictureSynced                            = "PictureSynced";
        /// <summary>
        /// Neither method in this class returns NoImageLarge. They return a constant, a built name
        /// or null instead.
        /// </summary>
        public const String NoImageLarge                             = "NoImageLarge";

        /// <summary>
        /// ProductPlaceholder spells Placeholder with a lower-case h, while ProductInfoPlaceHolder
        /// below uses an upper-case H. Each value matches its own identifier.
        /// </summary>
        public const String ProductPlaceholder                       = "ProductPlaceholder";
    
        /// <summary>
        /// Product info flags. Mandatory has a counterpart ending in Completed, and the other flags
        /// have a single key each.
        /// </summary>
        public const String ProductInfoUsed                          = "ProductInfoUsed";
        public const String ProductInfoFocus                         = "ProductInfoFocus";
        public const String ProductInfoRecommended                   = "ProductInfoRecommended";
        public const String ProductInfoNoStock                       = "ProductInfoNoStock";
        public const String ProductInfoMandatory                     = "ProductInfoMandatory";
        public const String ProductInfoMandatoryCompleted            = "ProductInfoMandatoryCompleted";
        public const String ProductInfoPromotion                     = "ProductInfoPromotion";

        /// <summary>
        /// Product markers come in plain and Selected pairs, the same pattern as the barcode keys,
        /// whose values also begin with Products.
        /// </summary>
        public const String ProductsUsed                             = "ProductsUsed";
        public const String ProductsUsedSelected                     = "ProductsUsedSelected";
        public const String ProductsFocus                            = "ProductsFocus";
        public const String ProductsFocusSelected                    = "ProductsFocusSelected";
        public const String ProductsRecommended                      = "ProductsRecommended";
        public const String ProductsRecommendedSelected              = "ProductsRecommendedSelected";
        public const String ImageRecognitionLayer                    = "ImageRecognitionLayer";

        public const String ProductInfoPlaceHolder                   = "ProductInfoPlaceHolder";

        /// <summary>
        /// The questionnaire state keys form a grid of an optional Multiple part, an optional
        /// Mandatory part and an optional Complete suffix, as in
        /// QuestionnaireMultipleMandatoryComplete. QuestionnaireQuestion and QuestionnaireGroup sit
        /// outside that grid.
        /// </summary>
        public const String QuestionnaireQuestion                    = "QuestionnaireQuestion";
        public const String QuestionnaireGroup                       = "QuestionnaireGroup";
        public const String QuestionnaireSimple                      = "QuestionnaireSimple";
        public const String QuestionnaireComplete                    = "QuestionnaireComplete";
        public const String QuestionnaireMandatory                   = "QuestionnaireMandatory";
        public const String QuestionnaireMandatoryComplete           = "QuestionnaireMandatoryComplete";
        public const String QuestionnaireMultiple                    = "QuestionnaireMultiple";
        public const String QuestionnaireMultipleComplete            = "QuestionnaireMultipleComplete";
        public const String QuestionnaireMultipleMandatory           = "QuestionnaireMultipleMandatory";
        public const String QuestionnaireMultipleMandatoryComplete   = "QuestionnaireMultipleMandatoryComplete";
        
        /// <summary>
        /// Questionnaire entry action keys. QuestionnaireHistory and QuestionnaireHistoryControl
        /// are separate values.
        /// </summary>
        public const String QuestionnaireEdit                        = "QuestionnaireEdit";
        public const String QuestionnaireDelete                      = "QuestionnaireDelete";
        public const String QuestionnaireHistory                     = "QuestionnaireHistory";
        public const String QuestionnaireHistoryControl              = "QuestionnaireHistoryControl";
        public const String QuestionnaireInfoImageLink               = "QuestionnaireInfoImageLink";
        
        /// <summary>
        /// Photo keys use a Taken suffix on the base and mandatory forms, where the picture action
        /// keys above use Completed. Each suffix must be spelled as given.
        /// </summary>
        public const String QuestionnaireInfoPhoto                   = "QuestionnaireInfoPhoto";
        public const String QuestionnaireInfoPhotoTaken              = "QuestionnaireInfoPhotoTaken";
        public const String QuestionnaireInfoPhotoMandatory          = "QuestionnaireInfoPhotoMandatory";
        public const String QuestionnaireInfoPhotoMandatoryTaken     = "QuestionnaireInfoPhotoMandatoryTaken";

        /// <summary>
        /// Survey placeholder keys, all spelled PlaceHolder with an upper-case H.
        /// </summary>
        public const String SurveyPlaceHolder                        = "SurveyPlaceHolder";
        public const String SurveyMandatoryPlaceHolder               = "SurveyMandatoryPlaceHolder";
        public const String SurveyPriorityPlaceHolder                = "SurveyPriorityPlaceHolder";
        public const String SurveyStockPlaceHolder                   = "SurveyStockPlaceHolder";
        public const String SurveyPricePlaceHolder                   = "SurveyPricePlaceHolder";
        public const String SurveyPackagingPlaceHolder               = "SurveyPackagingPlaceHolder";

        /// <summary>
        /// Receipt field keys. AdvanceReceipt lacks the Receipts prefix that the others share.
        /// </summary>
        public const String AdvanceReceipt                           = "AdvanceReceipt";
        public const String ReceiptsPaymentMode                      = "ReceiptsPaymentMode";
        public const String ReceiptsDate                             = "ReceiptsDate";
        public const String ReceiptsDueDate                          = "ReceiptsDueDate";
        public const String ReceiptsSerial                           = "ReceiptsSerial";
        public const String ReceiptsType                             = "ReceiptsType";
        public const String ReceiptsValue                            = "ReceiptsValue";
        public const String ReceiptsAddress                          = "ReceiptsAddress";
        public const String ReceiptsFiscalCode                       = "ReceiptsFiscalCode";
        public const String ReceiptsRegNo                            = "ReceiptsRegNo";
        /// <summary>
        /// Invoice keys for packaging, sale and unpaid invoices.
        /// </summary>
        public const String PackagingInvoice                         = "PackagingInvoice";
        public const String SaleInvoice                              = "SaleInvoice";
        public const String UnpaidInvoice                            = "UnpaidInvoice";

        public const String StockProposal                            = "StockProposal";
    
        public const String AvailableEmployee                        = "AvailableEmployee";

        /// <summary>
        /// Five control status keys, one for each status from Preparing to Finished, so each status
        /// needs its own asset.
        /// </summary>
        public const String ControlStatusPreparing                   = "ControlStatusPreparing";
        public const String ControlStatusReady                       = "ControlStatusReady";
        public const String ControlStatusStarted                     = "ControlStatusStarted";
        public const String ControlStatusSuspended                   = "ControlStatusSuspended";
        public const String ControlStatusFinished                    = "ControlStatusFinished";
        
        /// <summary>
        /// Fridge is the general asset key, apart from the request keys that follow.
        /// </summary>
        public const String Fridge                                   = "Fridge";
    
        /// <summary>
        /// Request keys for fridge install, service and uninstall, plus decor install.
        /// </summary>
        public const String FridgeInstallRequest                     = "FridgeInstallRequest";
        public const String FridgeServiceRequest                     = "FridgeServiceRequest";
        public const String FridgeUninstallRequest                   = "FridgeUninstallRequest";
    
        public const String DecorInstallRequest                      = "DecorInstallRequest";

        /// <summary>
        /// Maps a navigation item name to an image key. Stacked cases let several items share one
        /// key, and some items go to a key whose name differs from theirs. Any other name falls to
        /// the default branch, which adds the Main prefix. The result is never null, even for an
        /// unknown name, so it can name an image that has no constant here.
        /// </summary>
        public static String GetNavigationItemImageName(String itemName)
        {
            // Case labels must be compile-time constants and no two may be equal. Every
            // NavigationItemNames member used here is therefore a const, with a value distinct
            // from the others in this switch.
            switch(itemName)
            {
                case NavigationItemNames.Orders:
                case NavigationItemNames.TakeOrder:
                    return MainOrder;

                case NavigationItemNames.TakeRetailOrder:
                    return MainRetailOrder;

                case NavigationItemNames.MakeReceipt:
                    return MainReceipt;

                case NavigationItemNames.Sales:
                case NavigationItemNames.MakeSale:
                    return MainSale;

                case NavigationItemNames.Returns:
                case NavigationItemNames.MakeReturn:
                    return MainReturn;

                case NavigationItemNames.Surveys:
                case NavigationItemNames.FillSurveys:
                    return MainSurveys;

                case NavigationItemNames.FillQuestionnaires:
                    return MainQuestionnaires;

                case NavigationItemNames.TakePictures:
                    return MainPictures;
                
                case NavigationItemNames.Supervisors:
                    return MainSupervise;

                // Asset items get Fridge-named keys instead of a Main-plus-name result.
                // AssetInventory and AssetInventories share one key, as do AssetSurvey and
                // AssetSurveys.
                case NavigationItemNames.Assets:
                case NavigationItemNames.AllAssets:
                    return MainFridgeManagement;
                
                case NavigationItemNames.AssetRequests:
                    return MainAssetsRequests;
                
                case NavigationItemNames.AssetInventory:
                case NavigationItemNames.AssetInventories:
                    return MainFridgeInventory;
                
                case NavigationItemNames.AssetSurvey:
                case NavigationItemNames.AssetSurveys:
                    return MainFridgeSurvey;
                
                // Builds the key from the name: an item named Customers gives "MainCustomers",
                // which matches the constant above. A null name that matches no case yields
                // "Main", because string concatenation treats null as empty. No check is made that
                // the result names an existing image.
                default:
                    return "Main" + itemName;
            }
        }

        /// <summary>
        /// Returns a dashboard image key, or null when the item has none. Presentations and Offers
        /// are turned away first, and then only names that NavigationItemNames.IsOperation accepts
        /// get a key, so callers must be ready for null.
        /// </summary>
        public static String GetDashboardItemImageName(String itemName)
        {
            switch(itemName)
            {
                // These cases run before IsOperation, so these two items never get a dashboard
                // key, whatever IsOperation would return for them.
                case NavigationItemNames.Presentations:
                case NavigationItemNames.Offers:
                    return null;
            }

            if(NavigationItemNames.IsOperation(itemName))
            {
                // Adds the Dash prefix, so an accepted item named MakeSale would give
                // "DashMakeSale". No Dash constant is declared in this class, so these keys are
                // built here but never declared.
                return "Dash" + itemName;
            }

            return null;
        }
    }
}
