#pragma warning disable 1591

namespace Fenrovo.Taltedex.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static volatile global::Fenrovo.CompactFramework.Localization.AndroidResourceManager _resourceManager;

        private static System.Globalization.CultureInfo _resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, _resourceManager)) {
                    lock (_syncObject)
                    {
                        if (object.Equals(null, _resourceManager)) {
                            _resourceManager = new Fenrovo.CompactFramework.Localization.AndroidResourceManager("Fenrovo.Taltedex.Properties.Resources", typeof(Resources).Assembly);
                        }
                    }
                }
                return _resourceManager;
            }
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Serial number: {0} PDA ID: {1}.
        /// </summary>
        public static string AboutView_SerialNumber {
            get {
                return ResourceManager.GetString("AboutView_SerialNumber", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Available decorations.
        /// </summary>
        public static string Assets_AvailableDecorations {
            get {
                return ResourceManager.GetString("Assets_AvailableDecorations", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Brand.
        /// </summary>
        public static string Assets_Brand {
            get {
                return ResourceManager.GetString("Assets_Brand", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Capacity.
        /// </summary>
        public static string Assets_Capacity {
            get {
                return ResourceManager.GetString("Assets_Capacity", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Category.
        /// </summary>
        public static string Assets_Category {
            get {
                return ResourceManager.GetString("Assets_Category", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Energy consumption.
        /// </summary>
        public static string Assets_EnergyConsumption {
            get {
                return ResourceManager.GetString("Assets_EnergyConsumption", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Installation.
        /// </summary>
        public static string Assets_InstallationDate {
            get {
                return ResourceManager.GetString("Assets_InstallationDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Last inventory.
        /// </summary>
        public static string Assets_InventoryAt {
            get {
                return ResourceManager.GetString("Assets_InventoryAt", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Inventory date.
        /// </summary>
        public static string Assets_InventoryDate {
            get {
                return ResourceManager.GetString("Assets_InventoryDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Inventory number.
        /// </summary>
        public static string Assets_InventoryNo {
            get {
                return ResourceManager.GetString("Assets_InventoryNo", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Last inventory date.
        /// </summary>
        public static string Assets_LastInventoryDate {
            get {
                return ResourceManager.GetString("Assets_LastInventoryDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Manufacturer.
        /// </summary>
        public static string Assets_Manufacturer {
            get {
                return ResourceManager.GetString("Assets_Manufacturer", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Monthly target.
        /// </summary>
        public static string Assets_MonthlyTarget {
            get {
                return ResourceManager.GetString("Assets_MonthlyTarget", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Production country.
        /// </summary>
        public static string Assets_ProductionCountry {
            get {
                return ResourceManager.GetString("Assets_ProductionCountry", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Purchase.
        /// </summary>
        public static string Assets_PurchaseDate {
            get {
                return ResourceManager.GetString("Assets_PurchaseDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Refrigerant.
        /// </summary>
        public static string Assets_RefrigerantType {
            get {
                return ResourceManager.GetString("Assets_RefrigerantType", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Request.
        /// </summary>
        public static string Assets_RequestDate {
            get {
                return ResourceManager.GetString("Assets_RequestDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Decorations.
        /// </summary>
        public static string Assets_SelectedDecorations {
            get {
                return ResourceManager.GetString("Assets_SelectedDecorations", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Subcategory.
        /// </summary>
        public static string Assets_Subcategory {
            get {
                return ResourceManager.GetString("Assets_Subcategory", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Conformity.
        /// </summary>
        public static string Assets_SurveyDate {
            get {
                return ResourceManager.GetString("Assets_SurveyDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Warehouse.
        /// </summary>
        public static string Assets_Warehouse {
            get {
                return ResourceManager.GetString("Assets_Warehouse", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Address.
        /// </summary>
        public static string CommonTexts_Address {
            get {
                return ResourceManager.GetString("CommonTexts_Address", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a ALL.
        /// </summary>
        public static string CommonTexts_AllF {
            get {
                return ResourceManager.GetString("CommonTexts_AllF", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a ALL.
        /// </summary>
        public static string CommonTexts_AllM {
            get {
                return ResourceManager.GetString("CommonTexts_AllM", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Available.
        /// </summary>
        public static string CommonTexts_Available {
            get {
                return ResourceManager.GetString("CommonTexts_Available", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Bank.
        /// </summary>
        public static string CommonTexts_Bank {
            get {
                return ResourceManager.GetString("CommonTexts_Bank", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Point of sale.
        /// </summary>
        public static string CommonTexts_Bonus {
            get {
                return ResourceManager.GetString("CommonTexts_Bonus", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Cancel.
        /// </summary>
        public static string CommonTexts_Cancel {
            get {
                return ResourceManager.GetString("CommonTexts_Cancel", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Choose....
        /// </summary>
        public static string CommonTexts_Choose {
            get {
                return ResourceManager.GetString("CommonTexts_Choose", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Code.
        /// </summary>
        public static string CommonTexts_Code {
            get {
                return ResourceManager.GetString("CommonTexts_Code", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Comments (###).
        /// </summary>
        public static string CommonTexts_Comment {
            get {
                return ResourceManager.GetString("CommonTexts_Comment", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Condition.
        /// </summary>
        public static string CommonTexts_Condition {
            get {
                return ResourceManager.GetString("CommonTexts_Condition", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Conditions.
        /// </summary>
        public static string CommonTexts_ConditionPlural {
            get {
                return ResourceManager.GetString("CommonTexts_ConditionPlural", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Customer.
        /// </summary>
        public static string CommonTexts_Customer {
            get {
                return ResourceManager.GetString("CommonTexts_Customer", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Damaged.
        /// </summary>
        public static string CommonTexts_Damaged {
            get {
                return ResourceManager.GetString("CommonTexts_Damaged", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Date.
        /// </summary>
        public static string CommonTexts_Date {
            get {
                return ResourceManager.GetString("CommonTexts_Date", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Delete.
        /// </summary>
        public static string CommonTexts_Delete {
            get {
                return ResourceManager.GetString("CommonTexts_Delete", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Delivered.
        /// </summary>
        public static string CommonTexts_Delivered {
            get {
                return ResourceManager.GetString("CommonTexts_Delivered", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Depot.
        /// </summary>
        public static string CommonTexts_Depot {
            get {
                return ResourceManager.GetString("CommonTexts_Depot", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Discount.
        /// </summary>
        public static string CommonTexts_Discount {
            get {
                return ResourceManager.GetString("CommonTexts_Discount", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Discount.
        /// </summary>
        public static string CommonTexts_DiscountValue {
            get {
                return ResourceManager.GetString("CommonTexts_DiscountValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Distributor.
        /// </summary>
        public static string CommonTexts_Distributor {
            get {
                return ResourceManager.GetString("CommonTexts_Distributor", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Status.
        /// </summary>
        public static string CommonTexts_DocumentStatus {
            get {
                return ResourceManager.GetString("CommonTexts_DocumentStatus", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Done.
        /// </summary>
        public static string CommonTexts_Done {
            get {
                return ResourceManager.GetString("CommonTexts_Done", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Focus.
        /// </summary>
        public static string CommonTexts_Focus {
            get {
                return ResourceManager.GetString("CommonTexts_Focus", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Information.
        /// </summary>
        public static string CommonTexts_Information {
            get {
                return ResourceManager.GetString("CommonTexts_Information", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Management.
        /// </summary>
        public static string CommonTexts_ManagementUnit {
            get {
                return ResourceManager.GetString("CommonTexts_ManagementUnit", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Maximum allowed.
        /// </summary>
        public static string CommonTexts_MaximumAllowed {
            get {
                return ResourceManager.GetString("CommonTexts_MaximumAllowed", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Minimum allowed.
        /// </summary>
        public static string CommonTexts_MinimumAllowed {
            get {
                return ResourceManager.GetString("CommonTexts_MinimumAllowed", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a More.
        /// </summary>
        public static string CommonTexts_More {
            get {
                return ResourceManager.GetString("CommonTexts_More", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a No stock.
        /// </summary>
        public static string CommonTexts_NoStock {
            get {
                return ResourceManager.GetString("CommonTexts_NoStock", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a OK.
        /// </summary>
        public static string CommonTexts_OK {
            get {
                return ResourceManager.GetString("CommonTexts_OK", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Owner.
        /// </summary>
        public static string CommonTexts_Owner {
            get {
                return ResourceManager.GetString("CommonTexts_Owner", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Credit type.
        /// </summary>
        public static string CommonTexts_PaymentMode {
            get {
                return ResourceManager.GetString("CommonTexts_PaymentMode", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Collection mode.
        /// </summary>
        public static string CommonTexts_PaymentType {
            get {
                return ResourceManager.GetString("CommonTexts_PaymentType", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Period.
        /// </summary>
        public static string CommonTexts_Period {
            get {
                return ResourceManager.GetString("CommonTexts_Period", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Price.
        /// </summary>
        public static string CommonTexts_Price {
            get {
                return ResourceManager.GetString("CommonTexts_Price", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Prices.
        /// </summary>
        public static string CommonTexts_PricePlural {
            get {
                return ResourceManager.GetString("CommonTexts_PricePlural", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Price with VAT.
        /// </summary>
        public static string CommonTexts_PriceWithVAT {
            get {
                return ResourceManager.GetString("CommonTexts_PriceWithVAT", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Print.
        /// </summary>
        public static string CommonTexts_Print {
            get {
                return ResourceManager.GetString("CommonTexts_Print", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Promotion.
        /// </summary>
        public static string CommonTexts_Promotion {
            get {
                return ResourceManager.GetString("CommonTexts_Promotion", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Properties.
        /// </summary>
        public static string CommonTexts_Properties {
            get {
                return ResourceManager.GetString("CommonTexts_Properties", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a QRCode.
        /// </summary>
        public static string CommonTexts_QRCode {
            get {
                return ResourceManager.GetString("CommonTexts_QRCode", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Quantity.
        /// </summary>
        public static string CommonTexts_Quantity {
            get {
                return ResourceManager.GetString("CommonTexts_Quantity", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Rebate.
        /// </summary>
        public static string CommonTexts_Rebate {
            get {
                return ResourceManager.GetString("CommonTexts_Rebate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Recommended.
        /// </summary>
        public static string CommonTexts_Recommended {
            get {
                return ResourceManager.GetString("CommonTexts_Recommended", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Reprint.
        /// </summary>
        public static string CommonTexts_Reprint {
            get {
                return ResourceManager.GetString("CommonTexts_Reprint", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Reset.
        /// </summary>
        public static string CommonTexts_Reset {
            get {
                return ResourceManager.GetString("CommonTexts_Reset", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Response.
        /// </summary>
        public static string CommonTexts_Response {
            get {
                return ResourceManager.GetString("CommonTexts_Response", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Save.
        /// </summary>
        public static string CommonTexts_Save {
            get {
                return ResourceManager.GetString("CommonTexts_Save", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Select all.
        /// </summary>
        public static string CommonTexts_SelectAll {
            get {
                return ResourceManager.GetString("CommonTexts_SelectAll", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Send.
        /// </summary>
        public static string CommonTexts_Send {
            get {
                return ResourceManager.GetString("CommonTexts_Send", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Series.
        /// </summary>
        public static string CommonTexts_Series {
            get {
                return ResourceManager.GetString("CommonTexts_Series", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Stock.
        /// </summary>
        public static string CommonTexts_Stock {
            get {
                return ResourceManager.GetString("CommonTexts_Stock", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Today.
        /// </summary>
        public static string CommonTexts_Today {
            get {
                return ResourceManager.GetString("CommonTexts_Today", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Total value.
        /// </summary>
        public static string CommonTexts_TotalValue {
            get {
                return ResourceManager.GetString("CommonTexts_TotalValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Type.
        /// </summary>
        public static string CommonTexts_Type {
            get {
                return ResourceManager.GetString("CommonTexts_Type", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Unselect all.
        /// </summary>
        public static string CommonTexts_UnselectAll {
            get {
                return ResourceManager.GetString("CommonTexts_UnselectAll", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Value.
        /// </summary>
        public static string CommonTexts_Value {
            get {
                return ResourceManager.GetString("CommonTexts_Value", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a VAT.
        /// </summary>
        public static string CommonTexts_VAT {
            get {
                return ResourceManager.GetString("CommonTexts_VAT", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a VAT.
        /// </summary>
        public static string CommonTexts_VATValue {
            get {
                return ResourceManager.GetString("CommonTexts_VATValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Weight.
        /// </summary>
        public static string CommonTexts_Weight {
            get {
                return ResourceManager.GetString("CommonTexts_Weight", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a State.
        /// </summary>
        public static string Controls_ControlStatus {
            get {
                return ResourceManager.GetString("Controls_ControlStatus", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Last survey.
        /// </summary>
        public static string Controls_LastControl {
            get {
                return ResourceManager.GetString("Controls_LastControl", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Date of survey.
        /// </summary>
        public static string Controls_PreparedDate {
            get {
                return ResourceManager.GetString("Controls_PreparedDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Responsible for survey.
        /// </summary>
        public static string Controls_Supervisor {
            get {
                return ResourceManager.GetString("Controls_Supervisor", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Fiscal code.
        /// </summary>
        public static string Customer_FiscalCode {
            get {
                return ResourceManager.GetString("Customer_FiscalCode", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Reg. no.
        /// </summary>
        public static string Customer_RegistrationNo {
            get {
                return ResourceManager.GetString("Customer_RegistrationNo", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Contacts.
        /// </summary>
        public static string CustomersView_Contacts {
            get {
                return ResourceManager.GetString("CustomersView_Contacts", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Customer details.
        /// </summary>
        public static string CustomersView_CustomerDetails {
            get {
                return ResourceManager.GetString("CustomersView_CustomerDetails", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Customer&apos;s details and addresses.
        /// </summary>
        public static string CustomersView_CustomerDetailsDescription {
            get {
                return ResourceManager.GetString("CustomersView_CustomerDetailsDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Enter visit.
        /// </summary>
        public static string CustomersView_EnterVisit {
            get {
                return ResourceManager.GetString("CustomersView_EnterVisit", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Enter customer&apos;s visit.
        /// </summary>
        public static string CustomersView_EnterVisitDescription {
            get {
                return ResourceManager.GetString("CustomersView_EnterVisitDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a GPS coordinates.
        /// </summary>
        public static string CustomersView_GpsCoordinates {
            get {
                return ResourceManager.GetString("CustomersView_GpsCoordinates", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Find the customer&apos;s location on the map.
        /// </summary>
        public static string CustomersView_GpsCoordinatesDescription {
            get {
                return ResourceManager.GetString("CustomersView_GpsCoordinatesDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Last visit.
        /// </summary>
        public static string CustomersView_LastVisit {
            get {
                return ResourceManager.GetString("CustomersView_LastVisit", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Next contact.
        /// </summary>
        public static string CustomersView_NextContact {
            get {
                return ResourceManager.GetString("CustomersView_NextContact", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Other info.
        /// </summary>
        public static string CustomersView_OtherInfo {
            get {
                return ResourceManager.GetString("CustomersView_OtherInfo", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Other informations.
        /// </summary>
        public static string CustomersView_OtherInfoDescription {
            get {
                return ResourceManager.GetString("CustomersView_OtherInfoDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Previous contact.
        /// </summary>
        public static string CustomersView_PreviousContact {
            get {
                return ResourceManager.GetString("CustomersView_PreviousContact", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Start visit.
        /// </summary>
        public static string CustomersView_StartVisit {
            get {
                return ResourceManager.GetString("CustomersView_StartVisit", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Start customer&apos;s visit.
        /// </summary>
        public static string CustomersView_StartVisitDescription {
            get {
                return ResourceManager.GetString("CustomersView_StartVisitDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a *** DEFAULT ADDRESS ***.
        /// </summary>
        public static string DeliveryAddress_DefaultAddress {
            get {
                return ResourceManager.GetString("DeliveryAddress_DefaultAddress", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Document numbering is mandatory.
        /// </summary>
        public static string DocumentSeries_MandatoryNumber {
            get {
                return ResourceManager.GetString("DocumentSeries_MandatoryNumber", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Document prefix is mandatory.
        /// </summary>
        public static string DocumentSeries_MandatoryPrefix {
            get {
                return ResourceManager.GetString("DocumentSeries_MandatoryPrefix", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Document suffix is mandatory.
        /// </summary>
        public static string DocumentSeries_MandatorySuffix {
            get {
                return ResourceManager.GetString("DocumentSeries_MandatorySuffix", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a ERP Packs.
        /// </summary>
        public static string FillSurveysView_ERPPacks {
            get {
                return ResourceManager.GetString("FillSurveysView_ERPPacks", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Packs.
        /// </summary>
        public static string FillSurveysView_Packs {
            get {
                return ResourceManager.GetString("FillSurveysView_Packs", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Waiting to receive a response from server. Please wait.
        /// </summary>
        public static string IRPictures_WaitingResponse {
            get {
                return ResourceManager.GetString("IRPictures_WaitingResponse", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Achieved.
        /// </summary>
        public static string KPIs_Achieved {
            get {
                return ResourceManager.GetString("KPIs_Achieved", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Bonus.
        /// </summary>
        public static string KPIs_Bonus {
            get {
                return ResourceManager.GetString("KPIs_Bonus", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Out of stock.
        /// </summary>
        public static string KPIs_OutOfStockProducts {
            get {
                return ResourceManager.GetString("KPIs_OutOfStockProducts", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Points.
        /// </summary>
        public static string KPIs_Points {
            get {
                return ResourceManager.GetString("KPIs_Points", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Target.
        /// </summary>
        public static string KPIs_Target {
            get {
                return ResourceManager.GetString("KPIs_Target", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Login.
        /// </summary>
        public static string LoginView_Login {
            get {
                return ResourceManager.GetString("LoginView_Login", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Password.
        /// </summary>
        public static string LoginView_Password {
            get {
                return ResourceManager.GetString("LoginView_Password", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a User.
        /// </summary>
        public static string LoginView_User {
            get {
                return ResourceManager.GetString("LoginView_User", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Discounted products.
        /// </summary>
        public static string MarkOutDiscountsView_GroupByDiscountProducts {
            get {
                return ResourceManager.GetString("MarkOutDiscountsView_GroupByDiscountProducts", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Reveal discounts.
        /// </summary>
        public static string MarkOutDiscountsView_RevealDiscounts {
            get {
                return ResourceManager.GetString("MarkOutDiscountsView_RevealDiscounts", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Cannot open the document.
        /// </summary>
        public static string MultimediaDocumentsView_CannotOpenDocument {
            get {
                return ResourceManager.GetString("MultimediaDocumentsView_CannotOpenDocument", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Shown.
        /// </summary>
        public static string MultimediaDocumentsView_Presented {
            get {
                return ResourceManager.GetString("MultimediaDocumentsView_Presented", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Plan next visit.
        /// </summary>
        public static string NextVisitView_PlanNextVisit {
            get {
                return ResourceManager.GetString("NextVisitView_PlanNextVisit", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a  Date on which you plan to resume the relationship with this customer..
        /// </summary>
        public static string NextVisitView_PlanNextVisitOffDescription {
            get {
                return ResourceManager.GetString("NextVisitView_PlanNextVisitOffDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a The next visit with this customer is not planned..
        /// </summary>
        public static string NextVisitView_PlanNextVisitOnDescription {
            get {
                return ResourceManager.GetString("NextVisitView_PlanNextVisitOnDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Accepted.
        /// </summary>
        public static string Offers_Accepted {
            get {
                return ResourceManager.GetString("Offers_Accepted", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Agent.
        /// </summary>
        public static string Offers_CreatedBy {
            get {
                return ResourceManager.GetString("Offers_CreatedBy", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Delivery.
        /// </summary>
        public static string Offers_Delivery {
            get {
                return ResourceManager.GetString("Offers_Delivery", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Delivery note.
        /// </summary>
        public static string Offers_DeliveryFeedback {
            get {
                return ResourceManager.GetString("Offers_DeliveryFeedback", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Feedback.
        /// </summary>
        public static string Offers_Feedback {
            get {
                return ResourceManager.GetString("Offers_Feedback", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Note.
        /// </summary>
        public static string Offers_OtherDeliveryFeedback {
            get {
                return ResourceManager.GetString("Offers_OtherDeliveryFeedback", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Reason.
        /// </summary>
        public static string Offers_OtherPriceFeedback {
            get {
                return ResourceManager.GetString("Offers_OtherPriceFeedback", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Price note.
        /// </summary>
        public static string Offers_PriceFeedback {
            get {
                return ResourceManager.GetString("Offers_PriceFeedback", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Request.
        /// </summary>
        public static string Offers_RequestDate {
            get {
                return ResourceManager.GetString("Offers_RequestDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Modifiable value.
        /// </summary>
        public static string OperationsView_DiscountBonusModifiable {
            get {
                return ResourceManager.GetString("OperationsView_DiscountBonusModifiable", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Modifiable by exception.
        /// </summary>
        public static string OperationsView_DiscountBonusModifiableDerogation {
            get {
                return ResourceManager.GetString("OperationsView_DiscountBonusModifiableDerogation", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a .
        /// </summary>
        public static string OperationsView_DiscountBonusPercent {
            get {
                return ResourceManager.GetString("OperationsView_DiscountBonusPercent", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Bonus free of charge %.
        /// </summary>
        public static string OperationsView_DiscountBonusPrefix {
            get {
                return ResourceManager.GetString("OperationsView_DiscountBonusPrefix", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Bonus free of charge in qty.
        /// </summary>
        public static string OperationsView_DiscountBonusQuantity {
            get {
                return ResourceManager.GetString("OperationsView_DiscountBonusQuantity", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Bonus free of charge in value.
        /// </summary>
        public static string OperationsView_DiscountBonusValue {
            get {
                return ResourceManager.GetString("OperationsView_DiscountBonusValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Condition price %.
        /// </summary>
        public static string OperationsView_DiscountConditionPrefix {
            get {
                return ResourceManager.GetString("OperationsView_DiscountConditionPrefix", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Condition in qty.
        /// </summary>
        public static string OperationsView_DiscountConditionQuantity {
            get {
                return ResourceManager.GetString("OperationsView_DiscountConditionQuantity", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Condition in value.
        /// </summary>
        public static string OperationsView_DiscountConditionValue {
            get {
                return ResourceManager.GetString("OperationsView_DiscountConditionValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Additional condition %.
        /// </summary>
        public static string OperationsView_DiscountExtraConditionPrefix {
            get {
                return ResourceManager.GetString("OperationsView_DiscountExtraConditionPrefix", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Level.
        /// </summary>
        public static string OperationsView_DiscountLevels {
            get {
                return ResourceManager.GetString("OperationsView_DiscountLevels", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a .
        /// </summary>
        public static string OperationsView_MainOrderDate {
            get {
                return ResourceManager.GetString("OperationsView_MainOrderDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Available from.
        /// </summary>
        public static string OperationsView_OrderDate {
            get {
                return ResourceManager.GetString("OperationsView_OrderDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a .
        /// </summary>
        public static string OperationsView_RetailOrderDate {
            get {
                return ResourceManager.GetString("OperationsView_RetailOrderDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Bonus.
        /// </summary>
        public static string OperationView_Bonus {
            get {
                return ResourceManager.GetString("OperationView_Bonus", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Condition.
        /// </summary>
        public static string OperationView_Condition {
            get {
                return ResourceManager.GetString("OperationView_Condition", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Current counter.
        /// </summary>
        public static string OperationView_CurrentCounter {
            get {
                return ResourceManager.GetString("OperationView_CurrentCounter", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Credit balance.
        /// </summary>
        public static string OperationView_CurrentCredit {
            get {
                return ResourceManager.GetString("OperationView_CurrentCredit", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Customers&apos; stock.
        /// </summary>
        public static string OperationView_CustomerStock {
            get {
                return ResourceManager.GetString("OperationView_CustomerStock", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Current stock.
        /// </summary>
        public static string OperationView_DepotStock {
            get {
                return ResourceManager.GetString("OperationView_DepotStock", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Global discount.
        /// </summary>
        public static string OperationView_GlobalDiscounts {
            get {
                return ResourceManager.GetString("OperationView_GlobalDiscounts", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Credit balance.
        /// </summary>
        public static string OperationView_InitialCredit {
            get {
                return ResourceManager.GetString("OperationView_InitialCredit", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Initial value.
        /// </summary>
        public static string OperationView_InitialValue {
            get {
                return ResourceManager.GetString("OperationView_InitialValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Promotions and products.
        /// </summary>
        public static string OperationView_LineDiscounts {
            get {
                return ResourceManager.GetString("OperationView_LineDiscounts", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Selected product.
        /// </summary>
        public static string OperationView_LineDiscountsNotAvailable {
            get {
                return ResourceManager.GetString("OperationView_LineDiscountsNotAvailable", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Main.
        /// </summary>
        public static string OperationView_Main {
            get {
                return ResourceManager.GetString("OperationView_Main", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Main qty.
        /// </summary>
        public static string OperationView_MainQuantity {
            get {
                return ResourceManager.GetString("OperationView_MainQuantity", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Document.
        /// </summary>
        public static string OperationView_Overall {
            get {
                return ResourceManager.GetString("OperationView_Overall", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Previous counter.
        /// </summary>
        public static string OperationView_PreviousCounter {
            get {
                return ResourceManager.GetString("OperationView_PreviousCounter", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Main qty.
        /// </summary>
        public static string OperationView_Quantity {
            get {
                return ResourceManager.GetString("OperationView_Quantity", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a POS.
        /// </summary>
        public static string OperationView_Retail {
            get {
                return ResourceManager.GetString("OperationView_Retail", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a POS qty.
        /// </summary>
        public static string OperationView_RetailQuantity {
            get {
                return ResourceManager.GetString("OperationView_RetailQuantity", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Internal stock.
        /// </summary>
        public static string OperationView_VanStock {
            get {
                return ResourceManager.GetString("OperationView_VanStock", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Selected documents.
        /// </summary>
        public static string OrdersView_SelectedOrders {
            get {
                return ResourceManager.GetString("OrdersView_SelectedOrders", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Change password.
        /// </summary>
        public static string PasswordView_ChangePassword {
            get {
                return ResourceManager.GetString("PasswordView_ChangePassword", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Clear.
        /// </summary>
        public static string PasswordView_ClearPassword {
            get {
                return ResourceManager.GetString("PasswordView_ClearPassword", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Confirm password.
        /// </summary>
        public static string PasswordView_ConfirmPassword {
            get {
                return ResourceManager.GetString("PasswordView_ConfirmPassword", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a New password.
        /// </summary>
        public static string PasswordView_NewPassword {
            get {
                return ResourceManager.GetString("PasswordView_NewPassword", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Current password.
        /// </summary>
        public static string PasswordView_OldPassword {
            get {
                return ResourceManager.GetString("PasswordView_OldPassword", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a  Password protection.
        /// </summary>
        public static string PasswordView_UsePassword {
            get {
                return ResourceManager.GetString("PasswordView_UsePassword", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a The application is not protected by a password..
        /// </summary>
        public static string PasswordView_UsePasswordOffDesc {
            get {
                return ResourceManager.GetString("PasswordView_UsePasswordOffDesc", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a The application is protected by a password..
        /// </summary>
        public static string PasswordView_UsePasswordOnDesc {
            get {
                return ResourceManager.GetString("PasswordView_UsePasswordOnDesc", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Print layout.
        /// </summary>
        public static string Printing_PrintLayout {
            get {
                return ResourceManager.GetString("Printing_PrintLayout", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a S/N.
        /// </summary>
        public static string Product_Series {
            get {
                return ResourceManager.GetString("Product_Series", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Customers stock.
        /// </summary>
        public static string ProductHistoryView_CustomerStock {
            get {
                return ResourceManager.GetString("ProductHistoryView_CustomerStock", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a ePrice after promos and discounts.
        /// </summary>
        public static string ProductHistoryView_DiscountedPrice {
            get {
                return ResourceManager.GetString("ProductHistoryView_DiscountedPrice", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Ordered.
        /// </summary>
        public static string ProductHistoryView_Ordered {
            get {
                return ResourceManager.GetString("ProductHistoryView_Ordered", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Last order price.
        /// </summary>
        public static string ProductHistoryView_OrderPrice {
            get {
                return ResourceManager.GetString("ProductHistoryView_OrderPrice", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Last sold price.
        /// </summary>
        public static string ProductHistoryView_SalePrice {
            get {
                return ResourceManager.GetString("ProductHistoryView_SalePrice", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Sold.
        /// </summary>
        public static string ProductHistoryView_Sold {
            get {
                return ResourceManager.GetString("ProductHistoryView_Sold", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Answers by.
        /// </summary>
        public static string ProductInfo_CompletedBy {
            get {
                return ResourceManager.GetString("ProductInfo_CompletedBy", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a By.
        /// </summary>
        public static string ProductInfo_CompletedByShort {
            get {
                return ResourceManager.GetString("ProductInfo_CompletedByShort", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Info.
        /// </summary>
        public static string ProductInfo_QProductInfo {
            get {
                return ResourceManager.GetString("ProductInfo_QProductInfo", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Infos.
        /// </summary>
        public static string ProductInfo_QProductInfoPlural {
            get {
                return ResourceManager.GetString("ProductInfo_QProductInfoPlural", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Only products in stock.
        /// </summary>
        public static string ProductsFilter_OnlyInStock {
            get {
                return ResourceManager.GetString("ProductsFilter_OnlyInStock", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Only products already present on the document.
        /// </summary>
        public static string ProductsFilter_OnlyOnDocument {
            get {
                return ResourceManager.GetString("ProductsFilter_OnlyOnDocument", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Confirm deleting the document and all connected data?.
        /// </summary>
        public static string PromotionsView_ConfirmSaving {
            get {
                return ResourceManager.GetString("PromotionsView_ConfirmSaving", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Additional qty.
        /// </summary>
        public static string PromotionsView_ExtraCondition {
            get {
                return ResourceManager.GetString("PromotionsView_ExtraCondition", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Additional quantity of each.
        /// </summary>
        public static string PromotionsView_ExtraConditionEachProduct {
            get {
                return ResourceManager.GetString("PromotionsView_ExtraConditionEachProduct", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a +.
        /// </summary>
        public static string PromotionsView_ExtraConditionsPrefix {
            get {
                return ResourceManager.GetString("PromotionsView_ExtraConditionsPrefix", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Granted.
        /// </summary>
        public static string PromotionsView_Granted {
            get {
                return ResourceManager.GetString("PromotionsView_Granted", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Requested.
        /// </summary>
        public static string PromotionsView_Ordered {
            get {
                return ResourceManager.GetString("PromotionsView_Ordered", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Under assessment.
        /// </summary>
        public static string PromotionsView_Pending {
            get {
                return ResourceManager.GetString("PromotionsView_Pending", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Select the surveys to compile for this infoprovider.
        /// </summary>
        public static string Questionnaires_ChooseQuestionnairesForIR {
            get {
                return ResourceManager.GetString("Questionnaires_ChooseQuestionnairesForIR", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Answers by.
        /// </summary>
        public static string Questionnaires_CompletedBy {
            get {
                return ResourceManager.GetString("Questionnaires_CompletedBy", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a By.
        /// </summary>
        public static string Questionnaires_CompletedByShort {
            get {
                return ResourceManager.GetString("Questionnaires_CompletedByShort", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Survey date.
        /// </summary>
        public static string Questionnaires_ControlledDateLabel {
            get {
                return ResourceManager.GetString("Questionnaires_ControlledDateLabel", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Delete survey.
        /// </summary>
        public static string Questionnaires_DeleteQuestionnaire {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteQuestionnaire", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Do you confirm you want to delete the survey?.
        /// </summary>
        public static string Questionnaires_DeleteQuestionnaireDescription {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteQuestionnaireDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Do you confirm you want to delete these surveys?.
        /// </summary>
        public static string Questionnaires_DeleteQuestionnairesDescription {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteQuestionnairesDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Not all mandatory surveys have been completed.
        /// </summary>
        public static string Questionnaires_DeleteReasonAllNotCompleted {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteReasonAllNotCompleted", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Cannot delete the survey &apos;&quot; {0} &quot;&apos; because a picture of the POS has been taken. 
        ///You must first delete the picture of the POS..
        /// </summary>
        public static string Questionnaires_DeleteReasonHasGroupPhotoTaken {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteReasonHasGroupPhotoTaken", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Cannot delete the survey because a picture of the POS has been taken. 
        ///You must first delete the picture of the POS..
        /// </summary>
        public static string Questionnaires_DeleteReasonHasOneGroupPhotoTaken {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteReasonHasOneGroupPhotoTaken", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Cannot delete the survey because an image of the POS has been taken. 
        ///You must first delete the image of the POS..
        /// </summary>
        public static string Questionnaires_DeleteReasonIRPhotoTaken {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteReasonIRPhotoTaken", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Cannot delete the survey &apos;&quot; {0} &quot;&apos; because it is mandatory.
        /// </summary>
        public static string Questionnaires_DeleteReasonIsMandatory {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteReasonIsMandatory", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Cannot delete the survey because it is mandatory.
        /// </summary>
        public static string Questionnaires_DeleteReasonIsOneMandatory {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteReasonIsOneMandatory", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Cannot erase the survey because it has already been synchronized.
        /// </summary>
        public static string Questionnaires_DeleteReasonIsOneSyncronized {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteReasonIsOneSyncronized", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Cannot erase the survey &apos;&quot; {0} &quot;&apos; because it has already been synchronized.
        /// </summary>
        public static string Questionnaires_DeleteReasonIsSyncronized {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteReasonIsSyncronized", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a The survey &apos;&quot; {0} &quot;&apos; has not been completed.
        /// </summary>
        public static string Questionnaires_DeleteReasonNotCompleted {
            get {
                return ResourceManager.GetString("Questionnaires_DeleteReasonNotCompleted", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Edit survey.
        /// </summary>
        public static string Questionnaires_EditQuestionnaire {
            get {
                return ResourceManager.GetString("Questionnaires_EditQuestionnaire", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Do you confirm you want to edit the survey?.
        /// </summary>
        public static string Questionnaires_EditQuestionnaireDescription {
            get {
                return ResourceManager.GetString("Questionnaires_EditQuestionnaireDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Do you confirm you want to edit these surveys?.
        /// </summary>
        public static string Questionnaires_EditQuestionnairesDescription {
            get {
                return ResourceManager.GetString("Questionnaires_EditQuestionnairesDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Archive date.
        /// </summary>
        public static string Questionnaires_HistoryDateLabel {
            get {
                return ResourceManager.GetString("Questionnaires_HistoryDateLabel", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a There is no archived survey.
        /// </summary>
        public static string Questionnaires_NoHistoryControl {
            get {
                return ResourceManager.GetString("Questionnaires_NoHistoryControl", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a There are no archived surveys.
        /// </summary>
        public static string Questionnaires_NoHistoryControlPlural {
            get {
                return ResourceManager.GetString("Questionnaires_NoHistoryControlPlural", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Information was not provided.
        /// </summary>
        public static string Questionnaires_NoHistoryQuestionnaire {
            get {
                return ResourceManager.GetString("Questionnaires_NoHistoryQuestionnaire", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Information has not been provided.
        /// </summary>
        public static string Questionnaires_NoHistoryQuestionnaires {
            get {
                return ResourceManager.GetString("Questionnaires_NoHistoryQuestionnaires", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Survey.
        /// </summary>
        public static string Questionnaires_Questionnaire {
            get {
                return ResourceManager.GetString("Questionnaires_Questionnaire", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a See picture.
        /// </summary>
        public static string Questionnaires_ShowImageLink {
            get {
                return ResourceManager.GetString("Questionnaires_ShowImageLink", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Take a picture of the POS.
        /// </summary>
        public static string Questionnaires_TakeIRPhoto {
            get {
                return ResourceManager.GetString("Questionnaires_TakeIRPhoto", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Take the picture of the POS.
        /// </summary>
        public static string Questionnaires_TakePhoto {
            get {
                return ResourceManager.GetString("Questionnaires_TakePhoto", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Archive of surveys.
        /// </summary>
        public static string Questionnaires_ViewHistoryControl {
            get {
                return ResourceManager.GetString("Questionnaires_ViewHistoryControl", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a What surveys were made during the last survey?.
        /// </summary>
        public static string Questionnaires_ViewHistoryControlDescription {
            get {
                return ResourceManager.GetString("Questionnaires_ViewHistoryControlDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Do you want to see which surveys were performed during the last survey?.
        /// </summary>
        public static string Questionnaires_ViewHistoryControlDescriptionPlural {
            get {
                return ResourceManager.GetString("Questionnaires_ViewHistoryControlDescriptionPlural", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Surveys archive.
        /// </summary>
        public static string Questionnaires_ViewHistoryQuestionnaire {
            get {
                return ResourceManager.GetString("Questionnaires_ViewHistoryQuestionnaire", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a What information was provided during the last survey?.
        /// </summary>
        public static string Questionnaires_ViewHistoryQuestionnaireDescription {
            get {
                return ResourceManager.GetString("Questionnaires_ViewHistoryQuestionnaireDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a What information was provided during the last survey?.
        /// </summary>
        public static string Questionnaires_ViewHistoryQuestionnairesDescription {
            get {
                return ResourceManager.GetString("Questionnaires_ViewHistoryQuestionnairesDescription", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Taken picture button in: &quot;{0}&quot;. Insert reason..
        /// </summary>
        public static string ReasonPhotoNotTakenView_Info {
            get {
                return ResourceManager.GetString("ReasonPhotoNotTakenView_Info", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Reason.
        /// </summary>
        public static string ReasonPhotoNotTakenView_ReasonNotTaken {
            get {
                return ResourceManager.GetString("ReasonPhotoNotTakenView_ReasonNotTaken", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Picture has been taken?.
        /// </summary>
        public static string ReasonPhotoNotTakenView_TakenQuestion {
            get {
                return ResourceManager.GetString("ReasonPhotoNotTakenView_TakenQuestion", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Validity.
        /// </summary>
        public static string Receipts_DueAfter {
            get {
                return ResourceManager.GetString("Receipts_DueAfter", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Cash.
        /// </summary>
        public static string ReceiptsView_Cash {
            get {
                return ResourceManager.GetString("ReceiptsView_Cash", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Date.
        /// </summary>
        public static string ReceiptsView_Date {
            get {
                return ResourceManager.GetString("ReceiptsView_Date", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Short.
        /// </summary>
        public static string ReceiptsView_Difference {
            get {
                return ResourceManager.GetString("ReceiptsView_Difference", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Due date.
        /// </summary>
        public static string ReceiptsView_DueDate {
            get {
                return ResourceManager.GetString("ReceiptsView_DueDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Issue.
        /// </summary>
        public static string ReceiptsView_Issue {
            get {
                return ResourceManager.GetString("ReceiptsView_Issue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Overdue.
        /// </summary>
        public static string ReceiptsView_Overdue {
            get {
                return ResourceManager.GetString("ReceiptsView_Overdue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Average.
        /// </summary>
        public static string ReceiptsView_OverdueAverage {
            get {
                return ResourceManager.GetString("ReceiptsView_OverdueAverage", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Paid.
        /// </summary>
        public static string ReceiptsView_Paid {
            get {
                return ResourceManager.GetString("ReceiptsView_Paid", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Total.
        /// </summary>
        public static string ReceiptsView_Total {
            get {
                return ResourceManager.GetString("ReceiptsView_Total", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Collected.
        /// </summary>
        public static string ReceiptsView_Unconfirmed {
            get {
                return ResourceManager.GetString("ReceiptsView_Unconfirmed", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Collected.
        /// </summary>
        public static string ReceiptsView_Unpaid {
            get {
                return ResourceManager.GetString("ReceiptsView_Unpaid", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Potential.
        /// </summary>
        public static string SalesPotential_Potential {
            get {
                return ResourceManager.GetString("SalesPotential_Potential", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Yet realised.
        /// </summary>
        public static string SalesPotential_Realised {
            get {
                return ResourceManager.GetString("SalesPotential_Realised", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Sign here.
        /// </summary>
        public static string Signature_SignHere {
            get {
                return ResourceManager.GetString("Signature_SignHere", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Lot.
        /// </summary>
        public static string StocksView_Batch {
            get {
                return ResourceManager.GetString("StocksView_Batch", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Valued at.
        /// </summary>
        public static string StocksView_Estimate {
            get {
                return ResourceManager.GetString("StocksView_Estimate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Best before.
        /// </summary>
        public static string StocksView_ExpirationDate {
            get {
                return ResourceManager.GetString("StocksView_ExpirationDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Lot, Exp.
        /// </summary>
        public static string StocksView_OtherDetails {
            get {
                return ResourceManager.GetString("StocksView_OtherDetails", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Request.
        /// </summary>
        public static string StocksView_Request {
            get {
                return ResourceManager.GetString("StocksView_Request", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Survey type.
        /// </summary>
        public static string Surveys_SurveyType {
            get {
                return ResourceManager.GetString("Surveys_SurveyType", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Application update failed.
        /// </summary>
        public static string SynchronizationView_FailedApplicationUpdate {
            get {
                return ResourceManager.GetString("SynchronizationView_FailedApplicationUpdate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a The installation package should be installed automatically. If not, you need the authorization to install an applications from an &quot;Unknown source&quot; in the settings of the device..
        /// </summary>
        public static string SynchronizationView_InstallPermissionInfo {
            get {
                return ResourceManager.GetString("SynchronizationView_InstallPermissionInfo", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Authorization to install an app from &quot;Unknown origin&quot; denied.
        /// </summary>
        public static string SynchronizationView_InstallPermissionNotReceived {
            get {
                return ResourceManager.GetString("SynchronizationView_InstallPermissionNotReceived", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a There is no database.
        /// </summary>
        public static string SynchronizationView_NoDatabase {
            get {
                return ResourceManager.GetString("SynchronizationView_NoDatabase", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Touch here to create the local database..
        /// </summary>
        public static string SynchronizationView_NoDatabaseDetails {
            get {
                return ResourceManager.GetString("SynchronizationView_NoDatabaseDetails", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Missing synchronization profile.
        /// </summary>
        public static string SynchronizationView_NoProfile {
            get {
                return ResourceManager.GetString("SynchronizationView_NoProfile", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Enter synchronization profile..
        /// </summary>
        public static string SynchronizationView_NoProfileDetails {
            get {
                return ResourceManager.GetString("SynchronizationView_NoProfileDetails", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Reinstate available.
        /// </summary>
        public static string SynchronizationView_ReadyForRestore {
            get {
                return ResourceManager.GetString("SynchronizationView_ReadyForRestore", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Click here to reinstate the previous backup..
        /// </summary>
        public static string SynchronizationView_ReadyForRestoreDetails {
            get {
                return ResourceManager.GetString("SynchronizationView_ReadyForRestoreDetails", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Ready for synchronization.
        /// </summary>
        public static string SynchronizationView_ReadyForSync {
            get {
                return ResourceManager.GetString("SynchronizationView_ReadyForSync", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Tap to synchronize archives, stocks, documents..
        /// </summary>
        public static string SynchronizationView_ReadyForSyncDetails {
            get {
                return ResourceManager.GetString("SynchronizationView_ReadyForSyncDetails", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Reinstate.
        /// </summary>
        public static string SynchronizationView_RestoreAction {
            get {
                return ResourceManager.GetString("SynchronizationView_RestoreAction", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Sending data log.
        /// </summary>
        public static string SynchronizationView_SendBackupInProgress {
            get {
                return ResourceManager.GetString("SynchronizationView_SendBackupInProgress", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Sending log of abnormal synchronizations.
        /// </summary>
        public static string SynchronizationView_SendErrorLogInProgress {
            get {
                return ResourceManager.GetString("SynchronizationView_SendErrorLogInProgress", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Sync.
        /// </summary>
        public static string SynchronizationView_SyncAction {
            get {
                return ResourceManager.GetString("SynchronizationView_SyncAction", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Synchronization not completed.
        /// </summary>
        public static string SynchronizationView_SyncError {
            get {
                return ResourceManager.GetString("SynchronizationView_SyncError", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Touch here to try synchronizing again..
        /// </summary>
        public static string SynchronizationView_SyncErrorDetails {
            get {
                return ResourceManager.GetString("SynchronizationView_SyncErrorDetails", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Synchronizing....
        /// </summary>
        public static string SynchronizationView_SyncInProgress {
            get {
                return ResourceManager.GetString("SynchronizationView_SyncInProgress", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Elimination of found errors in course....
        /// </summary>
        public static string SynchronizationView_SyncInProgressDetails {
            get {
                return ResourceManager.GetString("SynchronizationView_SyncInProgressDetails", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Synchronization successfully completed.
        /// </summary>
        public static string SynchronizationView_SyncSuccess {
            get {
                return ResourceManager.GetString("SynchronizationView_SyncSuccess", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Tap for more details..
        /// </summary>
        public static string SynchronizationView_SyncSuccessDetails {
            get {
                return ResourceManager.GetString("SynchronizationView_SyncSuccessDetails", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Add a new profile.
        /// </summary>
        public static string SyncProfilesView_AddProfile {
            get {
                return ResourceManager.GetString("SyncProfilesView_AddProfile", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Arrange your favourite servers .
        /// </summary>
        public static string SyncProfilesView_ArrangeUrlsTitle {
            get {
                return ResourceManager.GetString("SyncProfilesView_ArrangeUrlsTitle", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Available server profiles.
        /// </summary>
        public static string SyncProfilesView_AvailableProfiles {
            get {
                return ResourceManager.GetString("SyncProfilesView_AvailableProfiles", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Available servers.
        /// </summary>
        public static string SyncProfilesView_AvailableServers {
            get {
                return ResourceManager.GetString("SyncProfilesView_AvailableServers", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Synchronization server.
        /// </summary>
        public static string SyncProfilesView_CurrentProfile {
            get {
                return ResourceManager.GetString("SyncProfilesView_CurrentProfile", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Missing synchronization profile.
        /// </summary>
        public static string SyncProfilesView_NoProfile {
            get {
                return ResourceManager.GetString("SyncProfilesView_NoProfile", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Password.
        /// </summary>
        public static string SyncProfilesView_Password {
            get {
                return ResourceManager.GetString("SyncProfilesView_Password", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Enter password.
        /// </summary>
        public static string SyncProfilesView_PasswordPlaceholder {
            get {
                return ResourceManager.GetString("SyncProfilesView_PasswordPlaceholder", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Server name.
        /// </summary>
        public static string SyncProfilesView_ServerName {
            get {
                return ResourceManager.GetString("SyncProfilesView_ServerName", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Enter name for connection, as you would for a favorite.
        /// </summary>
        public static string SyncProfilesView_ServerNamePlaceholder {
            get {
                return ResourceManager.GetString("SyncProfilesView_ServerNamePlaceholder", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Server URL.
        /// </summary>
        public static string SyncProfilesView_ServerUrl {
            get {
                return ResourceManager.GetString("SyncProfilesView_ServerUrl", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Enter syncronization URL.
        /// </summary>
        public static string SyncProfilesView_ServerUrlPlaceholder {
            get {
                return ResourceManager.GetString("SyncProfilesView_ServerUrlPlaceholder", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Username.
        /// </summary>
        public static string SyncProfilesView_User {
            get {
                return ResourceManager.GetString("SyncProfilesView_User", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Enter username.
        /// </summary>
        public static string SyncProfilesView_UserPlaceholder {
            get {
                return ResourceManager.GetString("SyncProfilesView_UserPlaceholder", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Achievement.
        /// </summary>
        public static string Targets_Achieved {
            get {
                return ResourceManager.GetString("Targets_Achieved", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Percentage.
        /// </summary>
        public static string Targets_AchievedPercent {
            get {
                return ResourceManager.GetString("Targets_AchievedPercent", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Total today.
        /// </summary>
        public static string Targets_DailyAchieved {
            get {
                return ResourceManager.GetString("Targets_DailyAchieved", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a /day.
        /// </summary>
        public static string Targets_DailyAchievedPercent {
            get {
                return ResourceManager.GetString("Targets_DailyAchievedPercent", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a day.
        /// </summary>
        public static string Targets_DailyTarget {
            get {
                return ResourceManager.GetString("Targets_DailyTarget", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Target period to.
        /// </summary>
        public static string Targets_EndDate {
            get {
                return ResourceManager.GetString("Targets_EndDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Hide achieved customers and strategic products.
        /// </summary>
        public static string Targets_HideAchievedCustomers {
            get {
                return ResourceManager.GetString("Targets_HideAchievedCustomers", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Sold.
        /// </summary>
        public static string Targets_ProductsSold {
            get {
                return ResourceManager.GetString("Targets_ProductsSold", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Rank.
        /// </summary>
        public static string Targets_RankNo {
            get {
                return ResourceManager.GetString("Targets_RankNo", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Target period from.
        /// </summary>
        public static string Targets_StartDate {
            get {
                return ResourceManager.GetString("Targets_StartDate", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Target.
        /// </summary>
        public static string Targets_Target {
            get {
                return ResourceManager.GetString("Targets_Target", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Best performers.
        /// </summary>
        public static string Targets_Top {
            get {
                return ResourceManager.GetString("Targets_Top", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Packaging.
        /// </summary>
        public static string UnpaidDocumentType_Packaging {
            get {
                return ResourceManager.GetString("UnpaidDocumentType_Packaging", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Sale.
        /// </summary>
        public static string UnpaidDocumentType_Sale {
            get {
                return ResourceManager.GetString("UnpaidDocumentType_Sale", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Unpaid invoice.
        /// </summary>
        public static string UnpaidDocumentType_UnpaidInvoice {
            get {
                return ResourceManager.GetString("UnpaidDocumentType_UnpaidInvoice", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Packaging unpaid.
        /// </summary>
        public static string UnpaidInvoices_PackagingsUnpaidValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_PackagingsUnpaidValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Packaging.
        /// </summary>
        public static string UnpaidInvoices_PackagingValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_PackagingValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Sales unpaid.
        /// </summary>
        public static string UnpaidInvoices_ProduceUnpaidValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_ProduceUnpaidValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Product sales.
        /// </summary>
        public static string UnpaidInvoices_ProduceValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_ProduceValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Collected.
        /// </summary>
        public static string UnpaidInvoices_TotalCashValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_TotalCashValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Collected.
        /// </summary>
        public static string UnpaidInvoices_TotalUnconfirmedValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_TotalUnconfirmedValue", _resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca la stringa tradotta simile a Total.
        /// </summary>
        public static string UnpaidInvoices_TotalUnpaidValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_TotalUnpaidValue", _resourceCulture);
            }
        }

        private static readonly object _syncObject = new object();
        
        public static class Names {
            /// <summary>
            ///   Cerca la stringa tradotta simile a Serial number: {0} PDA ID: {1}.
            /// </summary>
            public const string Resource_AboutView_SerialNumber = "AboutView_SerialNumber";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Available decorations.
            /// </summary>
            public const string Resource_Assets_AvailableDecorations = "Assets_AvailableDecorations";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Brand.
            /// </summary>
            public const string Resource_Assets_Brand = "Assets_Brand";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Capacity.
            /// </summary>
            public const string Resource_Assets_Capacity = "Assets_Capacity";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Category.
            /// </summary>
            public const string Resource_Assets_Category = "Assets_Category";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Energy consumption.
            /// </summary>
            public const string Resource_Assets_EnergyConsumption = "Assets_EnergyConsumption";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Installation.
            /// </summary>
            public const string Resource_Assets_InstallationDate = "Assets_InstallationDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Last inventory.
            /// </summary>
            public const string Resource_Assets_InventoryAt = "Assets_InventoryAt";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Inventory date.
            /// </summary>
            public const string Resource_Assets_InventoryDate = "Assets_InventoryDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Inventory number.
            /// </summary>
            public const string Resource_Assets_InventoryNo = "Assets_InventoryNo";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Last inventory date.
            /// </summary>
            public const string Resource_Assets_LastInventoryDate = "Assets_LastInventoryDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Manufacturer.
            /// </summary>
            public const string Resource_Assets_Manufacturer = "Assets_Manufacturer";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Monthly target.
            /// </summary>
            public const string Resource_Assets_MonthlyTarget = "Assets_MonthlyTarget";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Production country.
            /// </summary>
            public const string Resource_Assets_ProductionCountry = "Assets_ProductionCountry";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Purchase.
            /// </summary>
            public const string Resource_Assets_PurchaseDate = "Assets_PurchaseDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Refrigerant.
            /// </summary>
            public const string Resource_Assets_RefrigerantType = "Assets_RefrigerantType";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Request.
            /// </summary>
            public const string Resource_Assets_RequestDate = "Assets_RequestDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Decorations.
            /// </summary>
            public const string Resource_Assets_SelectedDecorations = "Assets_SelectedDecorations";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Subcategory.
            /// </summary>
            public const string Resource_Assets_Subcategory = "Assets_Subcategory";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Conformity.
            /// </summary>
            public const string Resource_Assets_SurveyDate = "Assets_SurveyDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Warehouse.
            /// </summary>
            public const string Resource_Assets_Warehouse = "Assets_Warehouse";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Address.
            /// </summary>
            public const string Resource_CommonTexts_Address = "CommonTexts_Address";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a ALL.
            /// </summary>
            public const string Resource_CommonTexts_AllF = "CommonTexts_AllF";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a ALL.
            /// </summary>
            public const string Resource_CommonTexts_AllM = "CommonTexts_AllM";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Available.
            /// </summary>
            public const string Resource_CommonTexts_Available = "CommonTexts_Available";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Bank.
            /// </summary>
            public const string Resource_CommonTexts_Bank = "CommonTexts_Bank";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Point of sale.
            /// </summary>
            public const string Resource_CommonTexts_Bonus = "CommonTexts_Bonus";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Cancel.
            /// </summary>
            public const string Resource_CommonTexts_Cancel = "CommonTexts_Cancel";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Choose....
            /// </summary>
            public const string Resource_CommonTexts_Choose = "CommonTexts_Choose";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Code.
            /// </summary>
            public const string Resource_CommonTexts_Code = "CommonTexts_Code";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Comments (###).
            /// </summary>
            public const string Resource_CommonTexts_Comment = "CommonTexts_Comment";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Condition.
            /// </summary>
            public const string Resource_CommonTexts_Condition = "CommonTexts_Condition";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Conditions.
            /// </summary>
            public const string Resource_CommonTexts_ConditionPlural = "CommonTexts_ConditionPlural";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Customer.
            /// </summary>
            public const string Resource_CommonTexts_Customer = "CommonTexts_Customer";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Damaged.
            /// </summary>
            public const string Resource_CommonTexts_Damaged = "CommonTexts_Damaged";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Date.
            /// </summary>
            public const string Resource_CommonTexts_Date = "CommonTexts_Date";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Delete.
            /// </summary>
            public const string Resource_CommonTexts_Delete = "CommonTexts_Delete";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Delivered.
            /// </summary>
            public const string Resource_CommonTexts_Delivered = "CommonTexts_Delivered";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Depot.
            /// </summary>
            public const string Resource_CommonTexts_Depot = "CommonTexts_Depot";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Discount.
            /// </summary>
            public const string Resource_CommonTexts_Discount = "CommonTexts_Discount";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Discount.
            /// </summary>
            public const string Resource_CommonTexts_DiscountValue = "CommonTexts_DiscountValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Distributor.
            /// </summary>
            public const string Resource_CommonTexts_Distributor = "CommonTexts_Distributor";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Status.
            /// </summary>
            public const string Resource_CommonTexts_DocumentStatus = "CommonTexts_DocumentStatus";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Done.
            /// </summary>
            public const string Resource_CommonTexts_Done = "CommonTexts_Done";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Focus.
            /// </summary>
            public const string Resource_CommonTexts_Focus = "CommonTexts_Focus";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Information.
            /// </summary>
            public const string Resource_CommonTexts_Information = "CommonTexts_Information";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Management.
            /// </summary>
            public const string Resource_CommonTexts_ManagementUnit = "CommonTexts_ManagementUnit";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Maximum allowed.
            /// </summary>
            public const string Resource_CommonTexts_MaximumAllowed = "CommonTexts_MaximumAllowed";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Minimum allowed.
            /// </summary>
            public const string Resource_CommonTexts_MinimumAllowed = "CommonTexts_MinimumAllowed";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a More.
            /// </summary>
            public const string Resource_CommonTexts_More = "CommonTexts_More";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a No stock.
            /// </summary>
            public const string Resource_CommonTexts_NoStock = "CommonTexts_NoStock";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a OK.
            /// </summary>
            public const string Resource_CommonTexts_OK = "CommonTexts_OK";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Owner.
            /// </summary>
            public const string Resource_CommonTexts_Owner = "CommonTexts_Owner";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Credit type.
            /// </summary>
            public const string Resource_CommonTexts_PaymentMode = "CommonTexts_PaymentMode";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Collection mode.
            /// </summary>
            public const string Resource_CommonTexts_PaymentType = "CommonTexts_PaymentType";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Period.
            /// </summary>
            public const string Resource_CommonTexts_Period = "CommonTexts_Period";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Price.
            /// </summary>
            public const string Resource_CommonTexts_Price = "CommonTexts_Price";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Prices.
            /// </summary>
            public const string Resource_CommonTexts_PricePlural = "CommonTexts_PricePlural";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Price with VAT.
            /// </summary>
            public const string Resource_CommonTexts_PriceWithVAT = "CommonTexts_PriceWithVAT";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Print.
            /// </summary>
            public const string Resource_CommonTexts_Print = "CommonTexts_Print";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Promotion.
            /// </summary>
            public const string Resource_CommonTexts_Promotion = "CommonTexts_Promotion";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Properties.
            /// </summary>
            public const string Resource_CommonTexts_Properties = "CommonTexts_Properties";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a QRCode.
            /// </summary>
            public const string Resource_CommonTexts_QRCode = "CommonTexts_QRCode";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Quantity.
            /// </summary>
            public const string Resource_CommonTexts_Quantity = "CommonTexts_Quantity";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Rebate.
            /// </summary>
            public const string Resource_CommonTexts_Rebate = "CommonTexts_Rebate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Recommended.
            /// </summary>
            public const string Resource_CommonTexts_Recommended = "CommonTexts_Recommended";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Reprint.
            /// </summary>
            public const string Resource_CommonTexts_Reprint = "CommonTexts_Reprint";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Reset.
            /// </summary>
            public const string Resource_CommonTexts_Reset = "CommonTexts_Reset";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Response.
            /// </summary>
            public const string Resource_CommonTexts_Response = "CommonTexts_Response";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Save.
            /// </summary>
            public const string Resource_CommonTexts_Save = "CommonTexts_Save";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Select all.
            /// </summary>
            public const string Resource_CommonTexts_SelectAll = "CommonTexts_SelectAll";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Send.
            /// </summary>
            public const string Resource_CommonTexts_Send = "CommonTexts_Send";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Series.
            /// </summary>
            public const string Resource_CommonTexts_Series = "CommonTexts_Series";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Stock.
            /// </summary>
            public const string Resource_CommonTexts_Stock = "CommonTexts_Stock";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Today.
            /// </summary>
            public const string Resource_CommonTexts_Today = "CommonTexts_Today";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Total value.
            /// </summary>
            public const string Resource_CommonTexts_TotalValue = "CommonTexts_TotalValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Type.
            /// </summary>
            public const string Resource_CommonTexts_Type = "CommonTexts_Type";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Unselect all.
            /// </summary>
            public const string Resource_CommonTexts_UnselectAll = "CommonTexts_UnselectAll";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Value.
            /// </summary>
            public const string Resource_CommonTexts_Value = "CommonTexts_Value";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a VAT.
            /// </summary>
            public const string Resource_CommonTexts_VAT = "CommonTexts_VAT";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a VAT.
            /// </summary>
            public const string Resource_CommonTexts_VATValue = "CommonTexts_VATValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Weight.
            /// </summary>
            public const string Resource_CommonTexts_Weight = "CommonTexts_Weight";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a State.
            /// </summary>
            public const string Resource_Controls_ControlStatus = "Controls_ControlStatus";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Last survey.
            /// </summary>
            public const string Resource_Controls_LastControl = "Controls_LastControl";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Date of survey.
            /// </summary>
            public const string Resource_Controls_PreparedDate = "Controls_PreparedDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Responsible for survey.
            /// </summary>
            public const string Resource_Controls_Supervisor = "Controls_Supervisor";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Fiscal code.
            /// </summary>
            public const string Resource_Customer_FiscalCode = "Customer_FiscalCode";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Reg. no.
            /// </summary>
            public const string Resource_Customer_RegistrationNo = "Customer_RegistrationNo";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Contacts.
            /// </summary>
            public const string Resource_CustomersView_Contacts = "CustomersView_Contacts";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Customer details.
            /// </summary>
            public const string Resource_CustomersView_CustomerDetails = "CustomersView_CustomerDetails";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Customer&apos;s details and addresses.
            /// </summary>
            public const string Resource_CustomersView_CustomerDetailsDescription = "CustomersView_CustomerDetailsDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Enter visit.
            /// </summary>
            public const string Resource_CustomersView_EnterVisit = "CustomersView_EnterVisit";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Enter customer&apos;s visit.
            /// </summary>
            public const string Resource_CustomersView_EnterVisitDescription = "CustomersView_EnterVisitDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a GPS coordinates.
            /// </summary>
            public const string Resource_CustomersView_GpsCoordinates = "CustomersView_GpsCoordinates";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Find the customer&apos;s location on the map.
            /// </summary>
            public const string Resource_CustomersView_GpsCoordinatesDescription = "CustomersView_GpsCoordinatesDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Last visit.
            /// </summary>
            public const string Resource_CustomersView_LastVisit = "CustomersView_LastVisit";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Next contact.
            /// </summary>
            public const string Resource_CustomersView_NextContact = "CustomersView_NextContact";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Other info.
            /// </summary>
            public const string Resource_CustomersView_OtherInfo = "CustomersView_OtherInfo";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Other informations.
            /// </summary>
            public const string Resource_CustomersView_OtherInfoDescription = "CustomersView_OtherInfoDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Previous contact.
            /// </summary>
            public const string Resource_CustomersView_PreviousContact = "CustomersView_PreviousContact";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Start visit.
            /// </summary>
            public const string Resource_CustomersView_StartVisit = "CustomersView_StartVisit";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Start customer&apos;s visit.
            /// </summary>
            public const string Resource_CustomersView_StartVisitDescription = "CustomersView_StartVisitDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a *** DEFAULT ADDRESS ***.
            /// </summary>
            public const string Resource_DeliveryAddress_DefaultAddress = "DeliveryAddress_DefaultAddress";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Document numbering is mandatory.
            /// </summary>
            public const string Resource_DocumentSeries_MandatoryNumber = "DocumentSeries_MandatoryNumber";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Document prefix is mandatory.
            /// </summary>
            public const string Resource_DocumentSeries_MandatoryPrefix = "DocumentSeries_MandatoryPrefix";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Document suffix is mandatory.
            /// </summary>
            public const string Resource_DocumentSeries_MandatorySuffix = "DocumentSeries_MandatorySuffix";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a ERP Packs.
            /// </summary>
            public const string Resource_FillSurveysView_ERPPacks = "FillSurveysView_ERPPacks";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Packs.
            /// </summary>
            public const string Resource_FillSurveysView_Packs = "FillSurveysView_Packs";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Waiting to receive a response from server. Please wait.
            /// </summary>
            public const string Resource_IRPictures_WaitingResponse = "IRPictures_WaitingResponse";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Achieved.
            /// </summary>
            public const string Resource_KPIs_Achieved = "KPIs_Achieved";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Bonus.
            /// </summary>
            public const string Resource_KPIs_Bonus = "KPIs_Bonus";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Out of stock.
            /// </summary>
            public const string Resource_KPIs_OutOfStockProducts = "KPIs_OutOfStockProducts";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Points.
            /// </summary>
            public const string Resource_KPIs_Points = "KPIs_Points";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Target.
            /// </summary>
            public const string Resource_KPIs_Target = "KPIs_Target";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Login.
            /// </summary>
            public const string Resource_LoginView_Login = "LoginView_Login";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Password.
            /// </summary>
            public const string Resource_LoginView_Password = "LoginView_Password";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a User.
            /// </summary>
            public const string Resource_LoginView_User = "LoginView_User";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Discounted products.
            /// </summary>
            public const string Resource_MarkOutDiscountsView_GroupByDiscountProducts = "MarkOutDiscountsView_GroupByDiscountProducts";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Reveal discounts.
            /// </summary>
            public const string Resource_MarkOutDiscountsView_RevealDiscounts = "MarkOutDiscountsView_RevealDiscounts";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Cannot open the document.
            /// </summary>
            public const string Resource_MultimediaDocumentsView_CannotOpenDocument = "MultimediaDocumentsView_CannotOpenDocument";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Shown.
            /// </summary>
            public const string Resource_MultimediaDocumentsView_Presented = "MultimediaDocumentsView_Presented";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Plan next visit.
            /// </summary>
            public const string Resource_NextVisitView_PlanNextVisit = "NextVisitView_PlanNextVisit";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a  Date on which you plan to resume the relationship with this customer..
            /// </summary>
            public const string Resource_NextVisitView_PlanNextVisitOffDescription = "NextVisitView_PlanNextVisitOffDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a The next visit with this customer is not planned..
            /// </summary>
            public const string Resource_NextVisitView_PlanNextVisitOnDescription = "NextVisitView_PlanNextVisitOnDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Accepted.
            /// </summary>
            public const string Resource_Offers_Accepted = "Offers_Accepted";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Agent.
            /// </summary>
            public const string Resource_Offers_CreatedBy = "Offers_CreatedBy";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Delivery.
            /// </summary>
            public const string Resource_Offers_Delivery = "Offers_Delivery";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Delivery note.
            /// </summary>
            public const string Resource_Offers_DeliveryFeedback = "Offers_DeliveryFeedback";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Feedback.
            /// </summary>
            public const string Resource_Offers_Feedback = "Offers_Feedback";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Note.
            /// </summary>
            public const string Resource_Offers_OtherDeliveryFeedback = "Offers_OtherDeliveryFeedback";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Reason.
            /// </summary>
            public const string Resource_Offers_OtherPriceFeedback = "Offers_OtherPriceFeedback";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Price note.
            /// </summary>
            public const string Resource_Offers_PriceFeedback = "Offers_PriceFeedback";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Request.
            /// </summary>
            public const string Resource_Offers_RequestDate = "Offers_RequestDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Modifiable value.
            /// </summary>
            public const string Resource_OperationsView_DiscountBonusModifiable = "OperationsView_DiscountBonusModifiable";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Modifiable by exception.
            /// </summary>
            public const string Resource_OperationsView_DiscountBonusModifiableDerogation = "OperationsView_DiscountBonusModifiableDerogation";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a .
            /// </summary>
            public const string Resource_OperationsView_DiscountBonusPercent = "OperationsView_DiscountBonusPercent";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Bonus free of charge %.
            /// </summary>
            public const string Resource_OperationsView_DiscountBonusPrefix = "OperationsView_DiscountBonusPrefix";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Bonus free of charge in qty.
            /// </summary>
            public const string Resource_OperationsView_DiscountBonusQuantity = "OperationsView_DiscountBonusQuantity";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Bonus free of charge in value.
            /// </summary>
            public const string Resource_OperationsView_DiscountBonusValue = "OperationsView_DiscountBonusValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Condition price %.
            /// </summary>
            public const string Resource_OperationsView_DiscountConditionPrefix = "OperationsView_DiscountConditionPrefix";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Condition in qty.
            /// </summary>
            public const string Resource_OperationsView_DiscountConditionQuantity = "OperationsView_DiscountConditionQuantity";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Condition in value.
            /// </summary>
            public const string Resource_OperationsView_DiscountConditionValue = "OperationsView_DiscountConditionValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Additional condition %.
            /// </summary>
            public const string Resource_OperationsView_DiscountExtraConditionPrefix = "OperationsView_DiscountExtraConditionPrefix";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Level.
            /// </summary>
            public const string Resource_OperationsView_DiscountLevels = "OperationsView_DiscountLevels";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a .
            /// </summary>
            public const string Resource_OperationsView_MainOrderDate = "OperationsView_MainOrderDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Available from.
            /// </summary>
            public const string Resource_OperationsView_OrderDate = "OperationsView_OrderDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a .
            /// </summary>
            public const string Resource_OperationsView_RetailOrderDate = "OperationsView_RetailOrderDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Bonus.
            /// </summary>
            public const string Resource_OperationView_Bonus = "OperationView_Bonus";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Condition.
            /// </summary>
            public const string Resource_OperationView_Condition = "OperationView_Condition";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Current counter.
            /// </summary>
            public const string Resource_OperationView_CurrentCounter = "OperationView_CurrentCounter";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Credit balance.
            /// </summary>
            public const string Resource_OperationView_CurrentCredit = "OperationView_CurrentCredit";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Customers&apos; stock.
            /// </summary>
            public const string Resource_OperationView_CustomerStock = "OperationView_CustomerStock";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Current stock.
            /// </summary>
            public const string Resource_OperationView_DepotStock = "OperationView_DepotStock";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Global discount.
            /// </summary>
            public const string Resource_OperationView_GlobalDiscounts = "OperationView_GlobalDiscounts";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Credit balance.
            /// </summary>
            public const string Resource_OperationView_InitialCredit = "OperationView_InitialCredit";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Initial value.
            /// </summary>
            public const string Resource_OperationView_InitialValue = "OperationView_InitialValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Promotions and products.
            /// </summary>
            public const string Resource_OperationView_LineDiscounts = "OperationView_LineDiscounts";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Selected product.
            /// </summary>
            public const string Resource_OperationView_LineDiscountsNotAvailable = "OperationView_LineDiscountsNotAvailable";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Main.
            /// </summary>
            public const string Resource_OperationView_Main = "OperationView_Main";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Main qty.
            /// </summary>
            public const string Resource_OperationView_MainQuantity = "OperationView_MainQuantity";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Document.
            /// </summary>
            public const string Resource_OperationView_Overall = "OperationView_Overall";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Previous counter.
            /// </summary>
            public const string Resource_OperationView_PreviousCounter = "OperationView_PreviousCounter";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Main qty.
            /// </summary>
            public const string Resource_OperationView_Quantity = "OperationView_Quantity";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a POS.
            /// </summary>
            public const string Resource_OperationView_Retail = "OperationView_Retail";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a POS qty.
            /// </summary>
            public const string Resource_OperationView_RetailQuantity = "OperationView_RetailQuantity";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Internal stock.
            /// </summary>
            public const string Resource_OperationView_VanStock = "OperationView_VanStock";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Selected documents.
            /// </summary>
            public const string Resource_OrdersView_SelectedOrders = "OrdersView_SelectedOrders";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Change password.
            /// </summary>
            public const string Resource_PasswordView_ChangePassword = "PasswordView_ChangePassword";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Clear.
            /// </summary>
            public const string Resource_PasswordView_ClearPassword = "PasswordView_ClearPassword";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Confirm password.
            /// </summary>
            public const string Resource_PasswordView_ConfirmPassword = "PasswordView_ConfirmPassword";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a New password.
            /// </summary>
            public const string Resource_PasswordView_NewPassword = "PasswordView_NewPassword";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Current password.
            /// </summary>
            public const string Resource_PasswordView_OldPassword = "PasswordView_OldPassword";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a  Password protection.
            /// </summary>
            public const string Resource_PasswordView_UsePassword = "PasswordView_UsePassword";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a The application is not protected by a password..
            /// </summary>
            public const string Resource_PasswordView_UsePasswordOffDesc = "PasswordView_UsePasswordOffDesc";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a The application is protected by a password..
            /// </summary>
            public const string Resource_PasswordView_UsePasswordOnDesc = "PasswordView_UsePasswordOnDesc";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Print layout.
            /// </summary>
            public const string Resource_Printing_PrintLayout = "Printing_PrintLayout";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a S/N.
            /// </summary>
            public const string Resource_Product_Series = "Product_Series";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Customers stock.
            /// </summary>
            public const string Resource_ProductHistoryView_CustomerStock = "ProductHistoryView_CustomerStock";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a ePrice after promos and discounts.
            /// </summary>
            public const string Resource_ProductHistoryView_DiscountedPrice = "ProductHistoryView_DiscountedPrice";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Ordered.
            /// </summary>
            public const string Resource_ProductHistoryView_Ordered = "ProductHistoryView_Ordered";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Last order price.
            /// </summary>
            public const string Resource_ProductHistoryView_OrderPrice = "ProductHistoryView_OrderPrice";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Last sold price.
            /// </summary>
            public const string Resource_ProductHistoryView_SalePrice = "ProductHistoryView_SalePrice";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Sold.
            /// </summary>
            public const string Resource_ProductHistoryView_Sold = "ProductHistoryView_Sold";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Answers by.
            /// </summary>
            public const string Resource_ProductInfo_CompletedBy = "ProductInfo_CompletedBy";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a By.
            /// </summary>
            public const string Resource_ProductInfo_CompletedByShort = "ProductInfo_CompletedByShort";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Info.
            /// </summary>
            public const string Resource_ProductInfo_QProductInfo = "ProductInfo_QProductInfo";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Infos.
            /// </summary>
            public const string Resource_ProductInfo_QProductInfoPlural = "ProductInfo_QProductInfoPlural";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Only products in stock.
            /// </summary>
            public const string Resource_ProductsFilter_OnlyInStock = "ProductsFilter_OnlyInStock";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Only products already present on the document.
            /// </summary>
            public const string Resource_ProductsFilter_OnlyOnDocument = "ProductsFilter_OnlyOnDocument";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Confirm deleting the document and all connected data?.
            /// </summary>
            public const string Resource_PromotionsView_ConfirmSaving = "PromotionsView_ConfirmSaving";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Additional qty.
            /// </summary>
            public const string Resource_PromotionsView_ExtraCondition = "PromotionsView_ExtraCondition";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Additional quantity of each.
            /// </summary>
            public const string Resource_PromotionsView_ExtraConditionEachProduct = "PromotionsView_ExtraConditionEachProduct";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a +.
            /// </summary>
            public const string Resource_PromotionsView_ExtraConditionsPrefix = "PromotionsView_ExtraConditionsPrefix";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Granted.
            /// </summary>
            public const string Resource_PromotionsView_Granted = "PromotionsView_Granted";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Requested.
            /// </summary>
            public const string Resource_PromotionsView_Ordered = "PromotionsView_Ordered";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Under assessment.
            /// </summary>
            public const string Resource_PromotionsView_Pending = "PromotionsView_Pending";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Select the surveys to compile for this infoprovider.
            /// </summary>
            public const string Resource_Questionnaires_ChooseQuestionnairesForIR = "Questionnaires_ChooseQuestionnairesForIR";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Answers by.
            /// </summary>
            public const string Resource_Questionnaires_CompletedBy = "Questionnaires_CompletedBy";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a By.
            /// </summary>
            public const string Resource_Questionnaires_CompletedByShort = "Questionnaires_CompletedByShort";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Survey date.
            /// </summary>
            public const string Resource_Questionnaires_ControlledDateLabel = "Questionnaires_ControlledDateLabel";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Delete survey.
            /// </summary>
            public const string Resource_Questionnaires_DeleteQuestionnaire = "Questionnaires_DeleteQuestionnaire";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Do you confirm you want to delete the survey?.
            /// </summary>
            public const string Resource_Questionnaires_DeleteQuestionnaireDescription = "Questionnaires_DeleteQuestionnaireDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Do you confirm you want to delete these surveys?.
            /// </summary>
            public const string Resource_Questionnaires_DeleteQuestionnairesDescription = "Questionnaires_DeleteQuestionnairesDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Not all mandatory surveys have been completed.
            /// </summary>
            public const string Resource_Questionnaires_DeleteReasonAllNotCompleted = "Questionnaires_DeleteReasonAllNotCompleted";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Cannot delete the survey &apos;&quot; {0} &quot;&apos; because a picture of the POS has been taken. 
            ///You must first delete the picture of the POS..
            /// </summary>
            public const string Resource_Questionnaires_DeleteReasonHasGroupPhotoTaken = "Questionnaires_DeleteReasonHasGroupPhotoTaken";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Cannot delete the survey because a picture of the POS has been taken. 
            ///You must first delete the picture of the POS..
            /// </summary>
            public const string Resource_Questionnaires_DeleteReasonHasOneGroupPhotoTaken = "Questionnaires_DeleteReasonHasOneGroupPhotoTaken";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Cannot delete the survey because an image of the POS has been taken. 
            ///You must first delete the image of the POS..
            /// </summary>
            public const string Resource_Questionnaires_DeleteReasonIRPhotoTaken = "Questionnaires_DeleteReasonIRPhotoTaken";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Cannot delete the survey &apos;&quot; {0} &quot;&apos; because it is mandatory.
            /// </summary>
            public const string Resource_Questionnaires_DeleteReasonIsMandatory = "Questionnaires_DeleteReasonIsMandatory";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Cannot delete the survey because it is mandatory.
            /// </summary>
            public const string Resource_Questionnaires_DeleteReasonIsOneMandatory = "Questionnaires_DeleteReasonIsOneMandatory";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Cannot erase the survey because it has already been synchronized.
            /// </summary>
            public const string Resource_Questionnaires_DeleteReasonIsOneSyncronized = "Questionnaires_DeleteReasonIsOneSyncronized";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Cannot erase the survey &apos;&quot; {0} &quot;&apos; because it has already been synchronized.
            /// </summary>
            public const string Resource_Questionnaires_DeleteReasonIsSyncronized = "Questionnaires_DeleteReasonIsSyncronized";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a The survey &apos;&quot; {0} &quot;&apos; has not been completed.
            /// </summary>
            public const string Resource_Questionnaires_DeleteReasonNotCompleted = "Questionnaires_DeleteReasonNotCompleted";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Edit survey.
            /// </summary>
            public const string Resource_Questionnaires_EditQuestionnaire = "Questionnaires_EditQuestionnaire";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Do you confirm you want to edit the survey?.
            /// </summary>
            public const string Resource_Questionnaires_EditQuestionnaireDescription = "Questionnaires_EditQuestionnaireDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Do you confirm you want to edit these surveys?.
            /// </summary>
            public const string Resource_Questionnaires_EditQuestionnairesDescription = "Questionnaires_EditQuestionnairesDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Archive date.
            /// </summary>
            public const string Resource_Questionnaires_HistoryDateLabel = "Questionnaires_HistoryDateLabel";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a There is no archived survey.
            /// </summary>
            public const string Resource_Questionnaires_NoHistoryControl = "Questionnaires_NoHistoryControl";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a There are no archived surveys.
            /// </summary>
            public const string Resource_Questionnaires_NoHistoryControlPlural = "Questionnaires_NoHistoryControlPlural";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Information was not provided.
            /// </summary>
            public const string Resource_Questionnaires_NoHistoryQuestionnaire = "Questionnaires_NoHistoryQuestionnaire";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Information has not been provided.
            /// </summary>
            public const string Resource_Questionnaires_NoHistoryQuestionnaires = "Questionnaires_NoHistoryQuestionnaires";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Survey.
            /// </summary>
            public const string Resource_Questionnaires_Questionnaire = "Questionnaires_Questionnaire";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a See picture.
            /// </summary>
            public const string Resource_Questionnaires_ShowImageLink = "Questionnaires_ShowImageLink";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Take a picture of the POS.
            /// </summary>
            public const string Resource_Questionnaires_TakeIRPhoto = "Questionnaires_TakeIRPhoto";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Take the picture of the POS.
            /// </summary>
            public const string Resource_Questionnaires_TakePhoto = "Questionnaires_TakePhoto";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Archive of surveys.
            /// </summary>
            public const string Resource_Questionnaires_ViewHistoryControl = "Questionnaires_ViewHistoryControl";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a What surveys were made during the last survey?.
            /// </summary>
            public const string Resource_Questionnaires_ViewHistoryControlDescription = "Questionnaires_ViewHistoryControlDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Do you want to see which surveys were performed during the last survey?.
            /// </summary>
            public const string Resource_Questionnaires_ViewHistoryControlDescriptionPlural = "Questionnaires_ViewHistoryControlDescriptionPlural";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Surveys archive.
            /// </summary>
            public const string Resource_Questionnaires_ViewHistoryQuestionnaire = "Questionnaires_ViewHistoryQuestionnaire";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a What information was provided during the last survey?.
            /// </summary>
            public const string Resource_Questionnaires_ViewHistoryQuestionnaireDescription = "Questionnaires_ViewHistoryQuestionnaireDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a What information was provided during the last survey?.
            /// </summary>
            public const string Resource_Questionnaires_ViewHistoryQuestionnairesDescription = "Questionnaires_ViewHistoryQuestionnairesDescription";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Taken picture button in: &quot;{0}&quot;. Insert reason..
            /// </summary>
            public const string Resource_ReasonPhotoNotTakenView_Info = "ReasonPhotoNotTakenView_Info";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Reason.
            /// </summary>
            public const string Resource_ReasonPhotoNotTakenView_ReasonNotTaken = "ReasonPhotoNotTakenView_ReasonNotTaken";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Picture has been taken?.
            /// </summary>
            public const string Resource_ReasonPhotoNotTakenView_TakenQuestion = "ReasonPhotoNotTakenView_TakenQuestion";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Validity.
            /// </summary>
            public const string Resource_Receipts_DueAfter = "Receipts_DueAfter";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Cash.
            /// </summary>
            public const string Resource_ReceiptsView_Cash = "ReceiptsView_Cash";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Date.
            /// </summary>
            public const string Resource_ReceiptsView_Date = "ReceiptsView_Date";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Short.
            /// </summary>
            public const string Resource_ReceiptsView_Difference = "ReceiptsView_Difference";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Due date.
            /// </summary>
            public const string Resource_ReceiptsView_DueDate = "ReceiptsView_DueDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Issue.
            /// </summary>
            public const string Resource_ReceiptsView_Issue = "ReceiptsView_Issue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Overdue.
            /// </summary>
            public const string Resource_ReceiptsView_Overdue = "ReceiptsView_Overdue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Average.
            /// </summary>
            public const string Resource_ReceiptsView_OverdueAverage = "ReceiptsView_OverdueAverage";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Paid.
            /// </summary>
            public const string Resource_ReceiptsView_Paid = "ReceiptsView_Paid";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Total.
            /// </summary>
            public const string Resource_ReceiptsView_Total = "ReceiptsView_Total";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Collected.
            /// </summary>
            public const string Resource_ReceiptsView_Unconfirmed = "ReceiptsView_Unconfirmed";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Collected.
            /// </summary>
            public const string Resource_ReceiptsView_Unpaid = "ReceiptsView_Unpaid";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Potential.
            /// </summary>
            public const string Resource_SalesPotential_Potential = "SalesPotential_Potential";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Yet realised.
            /// </summary>
            public const string Resource_SalesPotential_Realised = "SalesPotential_Realised";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Sign here.
            /// </summary>
            public const string Resource_Signature_SignHere = "Signature_SignHere";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Lot.
            /// </summary>
            public const string Resource_StocksView_Batch = "StocksView_Batch";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Valued at.
            /// </summary>
            public const string Resource_StocksView_Estimate = "StocksView_Estimate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Best before.
            /// </summary>
            public const string Resource_StocksView_ExpirationDate = "StocksView_ExpirationDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Lot, Exp.
            /// </summary>
            public const string Resource_StocksView_OtherDetails = "StocksView_OtherDetails";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Request.
            /// </summary>
            public const string Resource_StocksView_Request = "StocksView_Request";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Survey type.
            /// </summary>
            public const string Resource_Surveys_SurveyType = "Surveys_SurveyType";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Application update failed.
            /// </summary>
            public const string Resource_SynchronizationView_FailedApplicationUpdate = "SynchronizationView_FailedApplicationUpdate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a The installation package should be installed automatically. If not, you need the authorization to install an applications from an &quot;Unknown source&quot; in the settings of the device..
            /// </summary>
            public const string Resource_SynchronizationView_InstallPermissionInfo = "SynchronizationView_InstallPermissionInfo";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Authorization to install an app from &quot;Unknown origin&quot; denied.
            /// </summary>
            public const string Resource_SynchronizationView_InstallPermissionNotReceived = "SynchronizationView_InstallPermissionNotReceived";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a There is no database.
            /// </summary>
            public const string Resource_SynchronizationView_NoDatabase = "SynchronizationView_NoDatabase";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Touch here to create the local database..
            /// </summary>
            public const string Resource_SynchronizationView_NoDatabaseDetails = "SynchronizationView_NoDatabaseDetails";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Missing synchronization profile.
            /// </summary>
            public const string Resource_SynchronizationView_NoProfile = "SynchronizationView_NoProfile";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Enter synchronization profile..
            /// </summary>
            public const string Resource_SynchronizationView_NoProfileDetails = "SynchronizationView_NoProfileDetails";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Reinstate available.
            /// </summary>
            public const string Resource_SynchronizationView_ReadyForRestore = "SynchronizationView_ReadyForRestore";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Click here to reinstate the previous backup..
            /// </summary>
            public const string Resource_SynchronizationView_ReadyForRestoreDetails = "SynchronizationView_ReadyForRestoreDetails";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Ready for synchronization.
            /// </summary>
            public const string Resource_SynchronizationView_ReadyForSync = "SynchronizationView_ReadyForSync";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Tap to synchronize archives, stocks, documents..
            /// </summary>
            public const string Resource_SynchronizationView_ReadyForSyncDetails = "SynchronizationView_ReadyForSyncDetails";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Reinstate.
            /// </summary>
            public const string Resource_SynchronizationView_RestoreAction = "SynchronizationView_RestoreAction";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Sending data log.
            /// </summary>
            public const string Resource_SynchronizationView_SendBackupInProgress = "SynchronizationView_SendBackupInProgress";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Sending log of abnormal synchronizations.
            /// </summary>
            public const string Resource_SynchronizationView_SendErrorLogInProgress = "SynchronizationView_SendErrorLogInProgress";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Sync.
            /// </summary>
            public const string Resource_SynchronizationView_SyncAction = "SynchronizationView_SyncAction";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Synchronization not completed.
            /// </summary>
            public const string Resource_SynchronizationView_SyncError = "SynchronizationView_SyncError";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Touch here to try synchronizing again..
            /// </summary>
            public const string Resource_SynchronizationView_SyncErrorDetails = "SynchronizationView_SyncErrorDetails";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Synchronizing....
            /// </summary>
            public const string Resource_SynchronizationView_SyncInProgress = "SynchronizationView_SyncInProgress";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Elimination of found errors in course....
            /// </summary>
            public const string Resource_SynchronizationView_SyncInProgressDetails = "SynchronizationView_SyncInProgressDetails";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Synchronization successfully completed.
            /// </summary>
            public const string Resource_SynchronizationView_SyncSuccess = "SynchronizationView_SyncSuccess";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Tap for more details..
            /// </summary>
            public const string Resource_SynchronizationView_SyncSuccessDetails = "SynchronizationView_SyncSuccessDetails";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Add a new profile.
            /// </summary>
            public const string Resource_SyncProfilesView_AddProfile = "SyncProfilesView_AddProfile";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Arrange your favourite servers .
            /// </summary>
            public const string Resource_SyncProfilesView_ArrangeUrlsTitle = "SyncProfilesView_ArrangeUrlsTitle";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Available server profiles.
            /// </summary>
            public const string Resource_SyncProfilesView_AvailableProfiles = "SyncProfilesView_AvailableProfiles";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Available servers.
            /// </summary>
            public const string Resource_SyncProfilesView_AvailableServers = "SyncProfilesView_AvailableServers";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Synchronization server.
            /// </summary>
            public const string Resource_SyncProfilesView_CurrentProfile = "SyncProfilesView_CurrentProfile";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Missing synchronization profile.
            /// </summary>
            public const string Resource_SyncProfilesView_NoProfile = "SyncProfilesView_NoProfile";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Password.
            /// </summary>
            public const string Resource_SyncProfilesView_Password = "SyncProfilesView_Password";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Enter password.
            /// </summary>
            public const string Resource_SyncProfilesView_PasswordPlaceholder = "SyncProfilesView_PasswordPlaceholder";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Server name.
            /// </summary>
            public const string Resource_SyncProfilesView_ServerName = "SyncProfilesView_ServerName";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Enter name for connection, as you would for a favorite.
            /// </summary>
            public const string Resource_SyncProfilesView_ServerNamePlaceholder = "SyncProfilesView_ServerNamePlaceholder";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Server URL.
            /// </summary>
            public const string Resource_SyncProfilesView_ServerUrl = "SyncProfilesView_ServerUrl";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Enter syncronization URL.
            /// </summary>
            public const string Resource_SyncProfilesView_ServerUrlPlaceholder = "SyncProfilesView_ServerUrlPlaceholder";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Username.
            /// </summary>
            public const string Resource_SyncProfilesView_User = "SyncProfilesView_User";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Enter username.
            /// </summary>
            public const string Resource_SyncProfilesView_UserPlaceholder = "SyncProfilesView_UserPlaceholder";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Achievement.
            /// </summary>
            public const string Resource_Targets_Achieved = "Targets_Achieved";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Percentage.
            /// </summary>
            public const string Resource_Targets_AchievedPercent = "Targets_AchievedPercent";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Total today.
            /// </summary>
            public const string Resource_Targets_DailyAchieved = "Targets_DailyAchieved";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a /day.
            /// </summary>
            public const string Resource_Targets_DailyAchievedPercent = "Targets_DailyAchievedPercent";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a day.
            /// </summary>
            public const string Resource_Targets_DailyTarget = "Targets_DailyTarget";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Target period to.
            /// </summary>
            public const string Resource_Targets_EndDate = "Targets_EndDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Hide achieved customers and strategic products.
            /// </summary>
            public const string Resource_Targets_HideAchievedCustomers = "Targets_HideAchievedCustomers";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Sold.
            /// </summary>
            public const string Resource_Targets_ProductsSold = "Targets_ProductsSold";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Rank.
            /// </summary>
            public const string Resource_Targets_RankNo = "Targets_RankNo";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Target period from.
            /// </summary>
            public const string Resource_Targets_StartDate = "Targets_StartDate";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Target.
            /// </summary>
            public const string Resource_Targets_Target = "Targets_Target";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Best performers.
            /// </summary>
            public const string Resource_Targets_Top = "Targets_Top";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Packaging.
            /// </summary>
            public const string Resource_UnpaidDocumentType_Packaging = "UnpaidDocumentType_Packaging";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Sale.
            /// </summary>
            public const string Resource_UnpaidDocumentType_Sale = "UnpaidDocumentType_Sale";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Unpaid invoice.
            /// </summary>
            public const string Resource_UnpaidDocumentType_UnpaidInvoice = "UnpaidDocumentType_UnpaidInvoice";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Packaging unpaid.
            /// </summary>
            public const string Resource_UnpaidInvoices_PackagingsUnpaidValue = "UnpaidInvoices_PackagingsUnpaidValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Packaging.
            /// </summary>
            public const string Resource_UnpaidInvoices_PackagingValue = "UnpaidInvoices_PackagingValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Sales unpaid.
            /// </summary>
            public const string Resource_UnpaidInvoices_ProduceUnpaidValue = "UnpaidInvoices_ProduceUnpaidValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Product sales.
            /// </summary>
            public const string Resource_UnpaidInvoices_ProduceValue = "UnpaidInvoices_ProduceValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Collected.
            /// </summary>
            public const string Resource_UnpaidInvoices_TotalCashValue = "UnpaidInvoices_TotalCashValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Collected.
            /// </summary>
            public const string Resource_UnpaidInvoices_TotalUnconfirmedValue = "UnpaidInvoices_TotalUnconfirmedValue";
            
            /// <summary>
            ///   Cerca la stringa tradotta simile a Total.
            /// </summary>
            public const string Resource_UnpaidInvoices_TotalUnpaidValue = "UnpaidInvoices_TotalUnpaidValue";
        }
    }
}
