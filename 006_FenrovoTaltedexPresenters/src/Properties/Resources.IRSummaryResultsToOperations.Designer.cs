namespace Fenrovo.Taltedex.Presenters.Properties {
    internal partial class Resources {
        public static string IRSummaryResults_Scene {
            get {
                return ResourceManager.GetString("IRSummaryResults_Scene", _resourceCulture);
            }
        }
        public static string KPIs_TabKPIs {
            get {
                return ResourceManager.GetString("KPIs_TabKPIs", _resourceCulture);
            }
        }
        public static string KPIs_Title {
            get {
                return ResourceManager.GetString("KPIs_Title", _resourceCulture);
            }
        }
        public static string KPIs_VisitSummaryTitle {
            get {
                return ResourceManager.GetString("KPIs_VisitSummaryTitle", _resourceCulture);
            }
        }
        public static string LoginView_InvalidPassword {
            get {
                return ResourceManager.GetString("LoginView_InvalidPassword", _resourceCulture);
            }
        }
        public static string LoginView_Title {
            get {
                return ResourceManager.GetString("LoginView_Title", _resourceCulture);
            }
        }
        public static string MarkOutDiscounts_CannotGroupByDiscountProduct {
            get {
                return ResourceManager.GetString("MarkOutDiscounts_CannotGroupByDiscountProduct", _resourceCulture);
            }
        }
        public static string MarkOutDiscounts_MainOrderItemsExceeded {
            get {
                return ResourceManager.GetString("MarkOutDiscounts_MainOrderItemsExceeded", _resourceCulture);
            }
        }
        public static string MarkOutDiscounts_MandatoryVAT {
            get {
                return ResourceManager.GetString("MarkOutDiscounts_MandatoryVAT", _resourceCulture);
            }
        }
        public static string MarkOutDiscounts_RetailOrderItemsExceeded {
            get {
                return ResourceManager.GetString("MarkOutDiscounts_RetailOrderItemsExceeded", _resourceCulture);
            }
        }
        public static string MarkOutDiscounts_SaleItemsExceeded {
            get {
                return ResourceManager.GetString("MarkOutDiscounts_SaleItemsExceeded", _resourceCulture);
            }
        }
        public static string MarkOutDiscounts_Title {
            get {
                return ResourceManager.GetString("MarkOutDiscounts_Title", _resourceCulture);
            }
        }
        public static string Message_TapToViewAsset {
            get {
                return ResourceManager.GetString("Message_TapToViewAsset", _resourceCulture);
            }
        }
        public static string Message_TapToViewDerogation {
            get {
                return ResourceManager.GetString("Message_TapToViewDerogation", _resourceCulture);
            }
        }
        public static string Message_TapToViewPicture {
            get {
                return ResourceManager.GetString("Message_TapToViewPicture", _resourceCulture);
            }
        }
        public static string Message_TapToViewRequest {
            get {
                return ResourceManager.GetString("Message_TapToViewRequest", _resourceCulture);
            }
        }
        public static string Messages_CannotAccessDerogation {
            get {
                return ResourceManager.GetString("Messages_CannotAccessDerogation", _resourceCulture);
            }
        }
        public static string Messages_CannotAccessPicture {
            get {
                return ResourceManager.GetString("Messages_CannotAccessPicture", _resourceCulture);
            }
        }
        public static string Messages_CategoryInbox {
            get {
                return ResourceManager.GetString("Messages_CategoryInbox", _resourceCulture);
            }
        }
        public static string Messages_CategoryInboxUnread {
            get {
                return ResourceManager.GetString("Messages_CategoryInboxUnread", _resourceCulture);
            }
        }
        public static string Messages_CategorySent {
            get {
                return ResourceManager.GetString("Messages_CategorySent", _resourceCulture);
            }
        }
        public static string Messages_ConfirmDelete {
            get {
                return ResourceManager.GetString("Messages_ConfirmDelete", _resourceCulture);
            }
        }
        public static string Messages_ConfirmSync {
            get {
                return ResourceManager.GetString("Messages_ConfirmSync", _resourceCulture);
            }
        }
        public static string Messages_Content {
            get {
                return ResourceManager.GetString("Messages_Content", _resourceCulture);
            }
        }
        public static string Messages_From {
            get {
                return ResourceManager.GetString("Messages_From", _resourceCulture);
            }
        }
        public static string Messages_Important {
            get {
                return ResourceManager.GetString("Messages_Important", _resourceCulture);
            }
        }
        public static string Messages_NewMessage {
            get {
                return ResourceManager.GetString("Messages_NewMessage", _resourceCulture);
            }
        }
        public static string Messages_NewMessagePlural {
            get {
                return ResourceManager.GetString("Messages_NewMessagePlural", _resourceCulture);
            }
        }
        public static string Messages_NewMessagesWarning {
            get {
                return ResourceManager.GetString("Messages_NewMessagesWarning", _resourceCulture);
            }
        }
        public static string Messages_ReceivedMessage {
            get {
                return ResourceManager.GetString("Messages_ReceivedMessage", _resourceCulture);
            }
        }
        public static string Messages_Receiver {
            get {
                return ResourceManager.GetString("Messages_Receiver", _resourceCulture);
            }
        }
        public static string Messages_Reply {
            get {
                return ResourceManager.GetString("Messages_Reply", _resourceCulture);
            }
        }
        public static string Messages_ReplyMessage {
            get {
                return ResourceManager.GetString("Messages_ReplyMessage", _resourceCulture);
            }
        }
        public static string Messages_ReplySubjectFormat {
            get {
                return ResourceManager.GetString("Messages_ReplySubjectFormat", _resourceCulture);
            }
        }
        public static string Messages_SavingConfirmation {
            get {
                return ResourceManager.GetString("Messages_SavingConfirmation", _resourceCulture);
            }
        }
        public static string Messages_SavingText {
            get {
                return ResourceManager.GetString("Messages_SavingText", _resourceCulture);
            }
        }
        public static string Messages_SentMessage {
            get {
                return ResourceManager.GetString("Messages_SentMessage", _resourceCulture);
            }
        }
        public static string Messages_Subject {
            get {
                return ResourceManager.GetString("Messages_Subject", _resourceCulture);
            }
        }
        public static string Messages_SyncMessages {
            get {
                return ResourceManager.GetString("Messages_SyncMessages", _resourceCulture);
            }
        }
        public static string Messages_To {
            get {
                return ResourceManager.GetString("Messages_To", _resourceCulture);
            }
        }
        public static string Messages_UnreadMessagesValidation {
            get {
                return ResourceManager.GetString("Messages_UnreadMessagesValidation", _resourceCulture);
            }
        }
        public static string Messages_VerifyUnreadMessages {
            get {
                return ResourceManager.GetString("Messages_VerifyUnreadMessages", _resourceCulture);
            }
        }
        public static string Messages_ViewInbox {
            get {
                return ResourceManager.GetString("Messages_ViewInbox", _resourceCulture);
            }
        }
        public static string Messages_ViewOnlyUnread {
            get {
                return ResourceManager.GetString("Messages_ViewOnlyUnread", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_ClearFileConfirmation {
            get {
                return ResourceManager.GetString("MultimediaDocuments_ClearFileConfirmation", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_ClearFiles {
            get {
                return ResourceManager.GetString("MultimediaDocuments_ClearFiles", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_ClearFilesConfirmation {
            get {
                return ResourceManager.GetString("MultimediaDocuments_ClearFilesConfirmation", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_ClearFilesDescription {
            get {
                return ResourceManager.GetString("MultimediaDocuments_ClearFilesDescription", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_Download {
            get {
                return ResourceManager.GetString("MultimediaDocuments_Download", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_Downloading {
            get {
                return ResourceManager.GetString("MultimediaDocuments_Downloading", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_FiltersTitle {
            get {
                return ResourceManager.GetString("MultimediaDocuments_FiltersTitle", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_MandatoryWarning {
            get {
                return ResourceManager.GetString("MultimediaDocuments_MandatoryWarning", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_NotDownloaded {
            get {
                return ResourceManager.GetString("MultimediaDocuments_NotDownloaded", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_NothingToClear {
            get {
                return ResourceManager.GetString("MultimediaDocuments_NothingToClear", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_NothingToDownload {
            get {
                return ResourceManager.GetString("MultimediaDocuments_NothingToDownload", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_NothingToUpdate {
            get {
                return ResourceManager.GetString("MultimediaDocuments_NothingToUpdate", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_ResetPresentation {
            get {
                return ResourceManager.GetString("MultimediaDocuments_ResetPresentation", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_RestartPresentation {
            get {
                return ResourceManager.GetString("MultimediaDocuments_RestartPresentation", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_StartPresentation {
            get {
                return ResourceManager.GetString("MultimediaDocuments_StartPresentation", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_Title {
            get {
                return ResourceManager.GetString("MultimediaDocuments_Title", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_UnknownType {
            get {
                return ResourceManager.GetString("MultimediaDocuments_UnknownType", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_UpdateFiles {
            get {
                return ResourceManager.GetString("MultimediaDocuments_UpdateFiles", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_UpdateFilesDescription {
            get {
                return ResourceManager.GetString("MultimediaDocuments_UpdateFilesDescription", _resourceCulture);
            }
        }
        public static string MultimediaDocuments_Updating {
            get {
                return ResourceManager.GetString("MultimediaDocuments_Updating", _resourceCulture);
            }
        }
        public static string NavigationAction_CashRegister {
            get {
                return ResourceManager.GetString("NavigationAction_CashRegister", _resourceCulture);
            }
        }
        public static string NavigationAction_CloseDay {
            get {
                return ResourceManager.GetString("NavigationAction_CloseDay", _resourceCulture);
            }
        }
        public static string NavigationAction_DeleteDatabase {
            get {
                return ResourceManager.GetString("NavigationAction_DeleteDatabase", _resourceCulture);
            }
        }
        public static string NavigationAction_EditSyncProfile {
            get {
                return ResourceManager.GetString("NavigationAction_EditSyncProfile", _resourceCulture);
            }
        }
        public static string NavigationAction_EditSyncProfileDescription {
            get {
                return ResourceManager.GetString("NavigationAction_EditSyncProfileDescription", _resourceCulture);
            }
        }
        public static string NavigationAction_ExportErrorLog {
            get {
                return ResourceManager.GetString("NavigationAction_ExportErrorLog", _resourceCulture);
            }
        }
        public static string NavigationAction_NewMessageDescription {
            get {
                return ResourceManager.GetString("NavigationAction_NewMessageDescription", _resourceCulture);
            }
        }
        public static string NavigationAction_NextVisit {
            get {
                return ResourceManager.GetString("NavigationAction_NextVisit", _resourceCulture);
            }
        }
        public static string NavigationAction_NextVisitDescription {
            get {
                return ResourceManager.GetString("NavigationAction_NextVisitDescription", _resourceCulture);
            }
        }
        public static string NavigationAction_QuickSupport {
            get {
                return ResourceManager.GetString("NavigationAction_QuickSupport", _resourceCulture);
            }
        }
        public static string NavigationAction_QuickSupportDescription {
            get {
                return ResourceManager.GetString("NavigationAction_QuickSupportDescription", _resourceCulture);
            }
        }
        public static string NavigationAction_SendDatabase {
            get {
                return ResourceManager.GetString("NavigationAction_SendDatabase", _resourceCulture);
            }
        }
        public static string NavigationAction_SendEmail {
            get {
                return ResourceManager.GetString("NavigationAction_SendEmail", _resourceCulture);
            }
        }
        public static string NavigationAction_SendErrorLog {
            get {
                return ResourceManager.GetString("NavigationAction_SendErrorLog", _resourceCulture);
            }
        }
        public static string NavigationAction_Synchronize {
            get {
                return ResourceManager.GetString("NavigationAction_Synchronize", _resourceCulture);
            }
        }
        public static string NavigationAction_SynchronizeDescription {
            get {
                return ResourceManager.GetString("NavigationAction_SynchronizeDescription", _resourceCulture);
            }
        }
        public static string NavigationAction_SyncOnline {
            get {
                return ResourceManager.GetString("NavigationAction_SyncOnline", _resourceCulture);
            }
        }
        public static string NavigationAction_SyncPictures {
            get {
                return ResourceManager.GetString("NavigationAction_SyncPictures", _resourceCulture);
            }
        }
        public static string NavigationAction_SyncPicturesDescription {
            get {
                return ResourceManager.GetString("NavigationAction_SyncPicturesDescription", _resourceCulture);
            }
        }
        public static string NavigationAction_VisitAgenda {
            get {
                return ResourceManager.GetString("NavigationAction_VisitAgenda", _resourceCulture);
            }
        }
        public static string NavigationAction_VisitAgendaDescription {
            get {
                return ResourceManager.GetString("NavigationAction_VisitAgendaDescription", _resourceCulture);
            }
        }
        public static string NavigationGroup_Documents {
            get {
                return ResourceManager.GetString("NavigationGroup_Documents", _resourceCulture);
            }
        }
        public static string NavigationGroup_General {
            get {
                return ResourceManager.GetString("NavigationGroup_General", _resourceCulture);
            }
        }
        public static string NavigationGroup_Information {
            get {
                return ResourceManager.GetString("NavigationGroup_Information", _resourceCulture);
            }
        }
        public static string NavigationGroup_Operations {
            get {
                return ResourceManager.GetString("NavigationGroup_Operations", _resourceCulture);
            }
        }
        public static string NavigationItem_About {
            get {
                return ResourceManager.GetString("NavigationItem_About", _resourceCulture);
            }
        }
        public static string NavigationItem_AboutDescription {
            get {
                return ResourceManager.GetString("NavigationItem_AboutDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_Campaigns {
            get {
                return ResourceManager.GetString("NavigationItem_Campaigns", _resourceCulture);
            }
        }
        public static string NavigationItem_CreditInfo {
            get {
                return ResourceManager.GetString("NavigationItem_CreditInfo", _resourceCulture);
            }
        }
        public static string NavigationItem_CreditInfoDescription {
            get {
                return ResourceManager.GetString("NavigationItem_CreditInfoDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_CustomerCampaignsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_CustomerCampaignsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_CustomerCreditInfoDescription {
            get {
                return ResourceManager.GetString("NavigationItem_CustomerCreditInfoDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_CustomerRanks {
            get {
                return ResourceManager.GetString("NavigationItem_CustomerRanks", _resourceCulture);
            }
        }
        public static string NavigationItem_CustomerRanksDescription {
            get {
                return ResourceManager.GetString("NavigationItem_CustomerRanksDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_CustomersDescription {
            get {
                return ResourceManager.GetString("NavigationItem_CustomersDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_DistributorCustomers {
            get {
                return ResourceManager.GetString("NavigationItem_DistributorCustomers", _resourceCulture);
            }
        }
        public static string NavigationItem_DistributorCustomersDescription {
            get {
                return ResourceManager.GetString("NavigationItem_DistributorCustomersDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_DocumentSeries {
            get {
                return ResourceManager.GetString("NavigationItem_DocumentSeries", _resourceCulture);
            }
        }
        public static string NavigationItem_DocumentSeriesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_DocumentSeriesDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_FillQuestionnaires {
            get {
                return ResourceManager.GetString("NavigationItem_FillQuestionnaires", _resourceCulture);
            }
        }
        public static string NavigationItem_FillQuestionnairesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_FillQuestionnairesDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_FillSurveysDescription {
            get {
                return ResourceManager.GetString("NavigationItem_FillSurveysDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_MakeReceipt {
            get {
                return ResourceManager.GetString("NavigationItem_MakeReceipt", _resourceCulture);
            }
        }
        public static string NavigationItem_MakeReceiptDescription {
            get {
                return ResourceManager.GetString("NavigationItem_MakeReceiptDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_MakeReturn {
            get {
                return ResourceManager.GetString("NavigationItem_MakeReturn", _resourceCulture);
            }
        }
        public static string NavigationItem_MakeReturnDescription {
            get {
                return ResourceManager.GetString("NavigationItem_MakeReturnDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_MakeSale {
            get {
                return ResourceManager.GetString("NavigationItem_MakeSale", _resourceCulture);
            }
        }
        public static string NavigationItem_MakeSaleDescription {
            get {
                return ResourceManager.GetString("NavigationItem_MakeSaleDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_Messages {
            get {
                return ResourceManager.GetString("NavigationItem_Messages", _resourceCulture);
            }
        }
        public static string NavigationItem_MessagesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_MessagesDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_OtherActivities {
            get {
                return ResourceManager.GetString("NavigationItem_OtherActivities", _resourceCulture);
            }
        }
        public static string NavigationItem_OtherActivitiesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_OtherActivitiesDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_Presentations {
            get {
                return ResourceManager.GetString("NavigationItem_Presentations", _resourceCulture);
            }
        }
        public static string NavigationItem_PresentationsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_PresentationsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ProductsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ProductsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_QuestionnairesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_QuestionnairesDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_Security {
            get {
                return ResourceManager.GetString("NavigationItem_Security", _resourceCulture);
            }
        }
        public static string NavigationItem_SecurityDescription {
            get {
                return ResourceManager.GetString("NavigationItem_SecurityDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_Settings {
            get {
                return ResourceManager.GetString("NavigationItem_Settings", _resourceCulture);
            }
        }
        public static string NavigationItem_SettingsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_SettingsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_StockDocuments {
            get {
                return ResourceManager.GetString("NavigationItem_StockDocuments", _resourceCulture);
            }
        }
        public static string NavigationItem_StockDocumentsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_StockDocumentsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_StocksDescription {
            get {
                return ResourceManager.GetString("NavigationItem_StocksDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_TakeOrder {
            get {
                return ResourceManager.GetString("NavigationItem_TakeOrder", _resourceCulture);
            }
        }
        public static string NavigationItem_TakeOrderDescription {
            get {
                return ResourceManager.GetString("NavigationItem_TakeOrderDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_TakePictures {
            get {
                return ResourceManager.GetString("NavigationItem_TakePictures", _resourceCulture);
            }
        }
        public static string NavigationItem_TakePicturesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_TakePicturesDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_TakeRetailOrder {
            get {
                return ResourceManager.GetString("NavigationItem_TakeRetailOrder", _resourceCulture);
            }
        }
        public static string NavigationItem_TakeRetailOrderDescription {
            get {
                return ResourceManager.GetString("NavigationItem_TakeRetailOrderDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_TargetsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_TargetsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_Totals {
            get {
                return ResourceManager.GetString("NavigationItem_Totals", _resourceCulture);
            }
        }
        public static string NavigationItem_TotalsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_TotalsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewCustomerOrdersDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewCustomerOrdersDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewCustomerPromotionsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewCustomerPromotionsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewCustomerReceiptsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewCustomerReceiptsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewCustomerReturnsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewCustomerReturnsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewCustomerSalesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewCustomerSalesDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewCustomerSurveysDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewCustomerSurveysDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewCustomerUnpaidInvoicesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewCustomerUnpaidInvoicesDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewOrdersDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewOrdersDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewPackaging {
            get {
                return ResourceManager.GetString("NavigationItem_ViewPackaging", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewPackagingDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewPackagingDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewPresentationsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewPresentationsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewPromotionsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewPromotionsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewQuestionnairesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewQuestionnairesDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewRealSales {
            get {
                return ResourceManager.GetString("NavigationItem_ViewRealSales", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewRealSalesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewRealSalesDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewReceiptsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewReceiptsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewReturnsDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewReturnsDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewSalesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewSalesDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewSalesPotential {
            get {
                return ResourceManager.GetString("NavigationItem_ViewSalesPotential", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewSalesPotentialDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewSalesPotentialDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewSurveysDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewSurveysDescription", _resourceCulture);
            }
        }
        public static string NavigationItem_ViewUnpaidInvoicesDescription {
            get {
                return ResourceManager.GetString("NavigationItem_ViewUnpaidInvoicesDescription", _resourceCulture);
            }
        }
        public static string Network_NotReachable {
            get {
                return ResourceManager.GetString("Network_NotReachable", _resourceCulture);
            }
        }
        public static string Offers_Accepted {
            get {
                return ResourceManager.GetString("Offers_Accepted", _resourceCulture);
            }
        }
        public static string Offers_CreatedBy {
            get {
                return ResourceManager.GetString("Offers_CreatedBy", _resourceCulture);
            }
        }
        public static string Offers_Delivery {
            get {
                return ResourceManager.GetString("Offers_Delivery", _resourceCulture);
            }
        }
        public static string Offers_DeliveryFeedback {
            get {
                return ResourceManager.GetString("Offers_DeliveryFeedback", _resourceCulture);
            }
        }
        public static string Offers_ExpirationDate {
            get {
                return ResourceManager.GetString("Offers_ExpirationDate", _resourceCulture);
            }
        }
        public static string Offers_Feedback {
            get {
                return ResourceManager.GetString("Offers_Feedback", _resourceCulture);
            }
        }
        public static string Offers_OfferDate {
            get {
                return ResourceManager.GetString("Offers_OfferDate", _resourceCulture);
            }
        }
        public static string Offers_OtherDeliveryFeedback {
            get {
                return ResourceManager.GetString("Offers_OtherDeliveryFeedback", _resourceCulture);
            }
        }
        public static string Offers_OtherPriceFeedback {
            get {
                return ResourceManager.GetString("Offers_OtherPriceFeedback", _resourceCulture);
            }
        }
        public static string Offers_PriceFeedback {
            get {
                return ResourceManager.GetString("Offers_PriceFeedback", _resourceCulture);
            }
        }
        public static string Offers_RequestDate {
            get {
                return ResourceManager.GetString("Offers_RequestDate", _resourceCulture);
            }
        }
        public static string Offers_RequestedOn {
            get {
                return ResourceManager.GetString("Offers_RequestedOn", _resourceCulture);
            }
        }
        public static string OpenCloseDays_ChooseDayType {
            get {
                return ResourceManager.GetString("OpenCloseDays_ChooseDayType", _resourceCulture);
            }
        }
        public static string OpenCloseDays_CloseAction {
            get {
                return ResourceManager.GetString("OpenCloseDays_CloseAction", _resourceCulture);
            }
        }
        public static string OpenCloseDays_CloseActionDescription {
            get {
                return ResourceManager.GetString("OpenCloseDays_CloseActionDescription", _resourceCulture);
            }
        }
        public static string OpenCloseDays_CloseAllAction {
            get {
                return ResourceManager.GetString("OpenCloseDays_CloseAllAction", _resourceCulture);
            }
        }
        public static string OpenCloseDays_CloseAllCaption {
            get {
                return ResourceManager.GetString("OpenCloseDays_CloseAllCaption", _resourceCulture);
            }
        }
        public static string OpenCloseDays_CloseCaption {
            get {
                return ResourceManager.GetString("OpenCloseDays_CloseCaption", _resourceCulture);
            }
        }
        public static string OpenCloseDays_DayType {
            get {
                return ResourceManager.GetString("OpenCloseDays_DayType", _resourceCulture);
            }
        }
        public static string OpenCloseDays_InvalidEmployeeDay {
            get {
                return ResourceManager.GetString("OpenCloseDays_InvalidEmployeeDay", _resourceCulture);
            }
        }
        public static string OpenCloseDays_InvalidEmployeeDayDate {
            get {
                return ResourceManager.GetString("OpenCloseDays_InvalidEmployeeDayDate", _resourceCulture);
            }
        }
        public static string OpenCloseDays_InvalidEmployeeDays {
            get {
                return ResourceManager.GetString("OpenCloseDays_InvalidEmployeeDays", _resourceCulture);
            }
        }
        public static string OpenCloseDays_KmAfter {
            get {
                return ResourceManager.GetString("OpenCloseDays_KmAfter", _resourceCulture);
            }
        }
        public static string OpenCloseDays_KmBefore {
            get {
                return ResourceManager.GetString("OpenCloseDays_KmBefore", _resourceCulture);
            }
        }
        public static string OpenCloseDays_OpenAction {
            get {
                return ResourceManager.GetString("OpenCloseDays_OpenAction", _resourceCulture);
            }
        }
        public static string OpenCloseDays_OpenActionDescription {
            get {
                return ResourceManager.GetString("OpenCloseDays_OpenActionDescription", _resourceCulture);
            }
        }
        public static string OpenCloseDays_OpenCaption {
            get {
                return ResourceManager.GetString("OpenCloseDays_OpenCaption", _resourceCulture);
            }
        }
        public static string OpenCloseDays_ReopenAction {
            get {
                return ResourceManager.GetString("OpenCloseDays_ReopenAction", _resourceCulture);
            }
        }
        public static string OpenCloseDays_ReopenCaption {
            get {
                return ResourceManager.GetString("OpenCloseDays_ReopenCaption", _resourceCulture);
            }
        }
        public static string OpenCloseDays_UnclosedDayMessage {
            get {
                return ResourceManager.GetString("OpenCloseDays_UnclosedDayMessage", _resourceCulture);
            }
        }
        public static string OpenCloseDays_UnclosedDaysMessage {
            get {
                return ResourceManager.GetString("OpenCloseDays_UnclosedDaysMessage", _resourceCulture);
            }
        }
        public static string Operations_AdjustedQuantitiesOnMinQuantity {
            get {
                return ResourceManager.GetString("Operations_AdjustedQuantitiesOnMinQuantity", _resourceCulture);
            }
        }
        public static string Operations_AdjustedQuantitiesOnStock {
            get {
                return ResourceManager.GetString("Operations_AdjustedQuantitiesOnStock", _resourceCulture);
            }
        }
        public static string Operations_ApplyingPromotions {
            get {
                return ResourceManager.GetString("Operations_ApplyingPromotions", _resourceCulture);
            }
        }
        public static string Operations_ApplyPromotions {
            get {
                return ResourceManager.GetString("Operations_ApplyPromotions", _resourceCulture);
            }
        }
        public static string Operations_Attributes {
            get {
                return ResourceManager.GetString("Operations_Attributes", _resourceCulture);
            }
        }
    }
}
