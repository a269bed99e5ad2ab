/*
 * Represents one fridge asset, loaded from [_Fridges] or read from web-service JSON, and written
 * back through the IDatabaseObject members. Database rows are mapped by column position in
 * Initialize; JSON uses camel-case names in OnReadJson and OnWriteJson. After loading, only the
 * reservation and the warehouse change, through SetReserved and SetWarehouse, which raise
 * property-change notifications. Save then inserts or updates and reloads the row, so callers
 * should use the instance it returns. Type, status, category and warehouse objects are looked up
 * by ID every time their property is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// A fridge (asset) from [_Fridges]: where it stands (customer or warehouse), what it is and
    /// whether an asset request holds it. The same object comes as JSON from the web service.
    /// </summary>
    public class FridgeInfo : NamedBusinessObject<FridgeInfo>, IDatabaseObject
    {
        private string _serialNo;
        private string _inventoryNo;
        private int _typeID;
        private int _statusID;
        /// <summary>
        /// A null ID means there is nothing to look up, and the related property returns null.
        /// </summary>
        private int? _categoryID;
        private int? _subcategoryID;
        private int? _manufacturerID;
        private int? _customerID;
        private int _warehouseID;
        /// <summary>
        /// Filled only from JSON; Initialize never reads it, so fridges loaded from the database
        /// have no warehouse name.
        /// </summary>
        private string _warehouseName;
        private int? _hierarchyItemID;
        private decimal _capacity;
        private decimal _energyConsumption;
        private string _refrigerantType;
        private string _productionCountry;
        /// <summary>
        /// Not nullable; a missing purchase date is held as DateTime.MinValue.
        /// </summary>
        private DateTime _purchaseDate;
        private DateTime? _installationDate;
        private DateTime? _lastInventoryDate;
        private decimal _monthlyTarget;
        private string _otherInfo;
        /// <summary>
        /// Exposed as RequestNo but saved and notified under ReservedRequestIDProperty.
        /// </summary>
        private int? _reservedRequestID;
        private bool _underProcessing;

        #region Property metadata

        /// <summary>
        /// These names serve both as property-change names and as the keys that
        /// GetUpdateableProperties and GetParameterValue use. They must match the @-parameters in
        /// the insert and update queries.
        /// </summary>
        public const string SerialNoProperty = "SerialNo";
        public const string InventoryNoProperty = "InventoryNo";
        public const string TypeIDProperty = "TypeID";
        public const string StatusIDProperty = "StatusID";
        public const string CustomerIDProperty = "CustomerID";
        public const string WarehouseIDProperty = "WarehouseID";
        public const string ReservedRequestIDProperty = "ReservedRequestID";
        public const string UnderProcessingProperty = "UnderProcessing";

        #endregion

        protected FridgeInfo()
        {
        }

        /// <summary>
        /// Used by CreateClone. A new field must also be copied here, or clones will lose it.
        /// </summary>
        protected FridgeInfo(FridgeInfo instance)
            : base(instance)
        {
            _id = instance._id;
            _serialNo = instance._serialNo;
            _inventoryNo = instance._inventoryNo;
            _typeID = instance._typeID;
            _statusID = instance._statusID;
            _categoryID = instance._categoryID;
            _subcategoryID = instance._subcategoryID;
            _manufacturerID = instance._manufacturerID;
            _customerID = instance._customerID;
            _warehouseID = instance._warehouseID;
            _warehouseName = instance._warehouseName;
            _hierarchyItemID = instance._hierarchyItemID;
            _capacity = instance._capacity;
            _energyConsumption = instance._energyConsumption;
            _refrigerantType = instance._refrigerantType;
            _productionCountry = instance._productionCountry;
            _purchaseDate = instance._purchaseDate;
            _installationDate = instance._installationDate;
            _lastInventoryDate = instance._lastInventoryDate;
            _monthlyTarget = instance._monthlyTarget;
            _otherInfo = instance._otherInfo;
            _reservedRequestID = instance._reservedRequestID;
            _underProcessing = instance._underProcessing;
        }

        #region Public properties

        public string SerialNo
        {
            get { return _serialNo; }
        }

        public string InventoryNo
        {
            get { return _inventoryNo; }
        }

        public int TypeID
        {
            get { return _typeID; }
        }

        /// <summary>
        /// Each read performs a fresh lookup by ID.
        /// </summary>
        public FridgeTypeInfo FridgeType
        {
            get { return FridgeTypeInfo.GetByID(_typeID); }
        }

        /// <summary>
        /// The name of the fridge type, for sorting and searching by type.
        /// </summary>
        public string Type
        {
            get { return FridgeType?.GetFriendlyName(); }
        }

        public int StatusID
        {
            get { return _statusID; }
        }

        public FridgeStatusInfo FridgeStatus
        {
            get { return FridgeStatusInfo.GetByID(_statusID); }
        }

        public string Status
        {
            get { return FridgeStatus?.GetFriendlyName(); }
        }

        public FridgeCategoryInfo FridgeCategory
        {
            // The lookup runs only when a category ID is present.
            get { return _categoryID.HasValue ? FridgeCategoryInfo.GetByID(_categoryID.Value) : null; }
        }

        public FridgeSubcategoryInfo FridgeSubcategory
        {
            get { return _subcategoryID.HasValue ? FridgeSubcategoryInfo.GetByID(_subcategoryID.Value) : null; }
        }

        public ManufacturerInfo Manufacturer
        {
            get { return _manufacturerID.HasValue ? ManufacturerInfo.GetByID(_manufacturerID.Value) : null; }
        }

        /// <summary>
        /// The customer where the fridge is installed; null for a fridge in a warehouse.
        /// </summary>
        public int? CustomerID
        {
            get { return _customerID; }
        }

        public int WarehouseID
        {
            get { return _warehouseID; }
        }

        /// <summary>
        /// The warehouse name as the web service sends it, for warehouses not yet stored locally.
        /// </summary>
        public string WarehouseName
        {
            get { return _warehouseName; }
        }

        public WarehouseInfo Warehouse
        {
            get { return WarehouseInfo.GetByID(_warehouseID); }
        }

        public int? HierarchyItemID
        {
            get { return _hierarchyItemID; }
        }

        public decimal Capacity
        {
            get { return _capacity; }
        }

        public decimal EnergyConsumption
        {
            get { return _energyConsumption; }
        }

        public string RefrigerantType
        {
            get { return _refrigerantType; }
        }

        public string ProductionCountry
        {
            get { return _productionCountry; }
        }

        public DateTime PurchaseDate
        {
            get { return _purchaseDate; }
        }

        public DateTime? InstallationDate
        {
            get { return _installationDate; }
        }

        public DateTime? LastInventoryDate
        {
            get { return _lastInventoryDate; }
        }

        public decimal MonthlyTarget
        {
            get { return _monthlyTarget; }
        }

        public string OtherInfo
        {
            get { return _otherInfo; }
        }

        /// <summary>
        /// The asset request that holds the fridge; null when no request holds it.
        /// </summary>
        public int? RequestNo
        {
            get { return _reservedRequestID; }
        }

        /// <summary>
        /// True while an asset request for this fridge is being processed.
        /// </summary>
        public bool UnderProcessing
        {
            get { return _underProcessing; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Marks the fridge as held by the given request, or frees it with null. A held fridge is
        /// under processing.
        /// </summary>
        public void SetReserved(int? requestID)
        {
            // Reserving an already free fridge with null, or again with the same ID, changes
            // nothing and raises no notification. SetReserved(5) on a free fridge sets request 5
            // and UnderProcessing to true and raises both changes. A later SetReserved(null)
            // clears both.
            if (_reservedRequestID != requestID)
            {
                _reservedRequestID = requestID;
                _underProcessing = requestID.HasValue;
                OnPropertyChanged(ReservedRequestIDProperty);
                OnPropertyChanged(UnderProcessingProperty);
            }
        }

        /// <summary>
        /// Moves the fridge to another warehouse.
        /// </summary>
        public void SetWarehouse(int warehouseID)
        {
            if (_warehouseID != warehouseID)
            {
                // The old name described the previous warehouse, so it is cleared and the
                // warehouse is resolved through the ID from now on. Only the WarehouseID change is
                // notified.
                _warehouseID = warehouseID;
                _warehouseName = null;
                OnPropertyChanged(WarehouseIDProperty);
            }
        }

        public static FridgeInfo GetByID(int id)
        {
            return GetByID(id, () => new FridgeInfo(), GetSelectQuery, false);
        }

        public static List<FridgeInfo> GetList(IFilterSpecification<FridgeInfo> filterSpecification)
        {
            return TaltedexBusinessObject<FridgeInfo>.GetList(filterSpecification, () => new FridgeInfo(), GetSelectQuery);
        }

        public static List<FridgeInfo> GetByCustomerID(int customerID)
        {
            return GetList(PropertyEquals(CustomerIDProperty, customerID));
        }

        /// <summary>
        /// The fridges installed at any customer.
        /// </summary>
        public static List<FridgeInfo> GetAllInstalled()
        {
            return GetList(PropertyIsNotNull(CustomerIDProperty));
        }

        /// <summary>
        /// Inserts a fridge not yet stored (one that came from the web service) or updates the
        /// reservation and warehouse of a stored one. Returns the fridge as stored.
        /// </summary>
        public static FridgeInfo Save(FridgeInfo instance)
        {
            // An object in state None is returned unchanged, without touching the database.
            if (instance.State == ObjectState.None)
            {
                return instance;
            }
            // A null ID makes Save return null. Otherwise the row is reloaded, so the result shows
            // what the table holds, including columns this save does not write.
            var id = DataContext.Database.SaveBusinessObject(instance, () => instance.ID);
            return (id == null) ? null : FridgeInfo.GetByID(id.Value);
        }

        #endregion

        #region Instance data access methods

        protected override void Initialize(IDataRecord record)
        {
            // The positions follow GetSelectQuery exactly, so adding a column means changing both.
            _id = record.GetInt32(0);
            _name = record.IsDBNull(1) ? null : record.GetString(1);
            _serialNo = record.IsDBNull(2) ? null : record.GetString(2);
            _inventoryNo = record.IsDBNull(3) ? null : record.GetString(3);
            _typeID = record.GetInt32(4);
            _statusID = record.GetInt32(5);
            _categoryID = record.IsDBNull(6) ? (int?)null : record.GetInt32(6);
            _subcategoryID = record.IsDBNull(7) ? (int?)null : record.GetInt32(7);
            _manufacturerID = record.IsDBNull(8) ? (int?)null : record.GetInt32(8);
            _customerID = record.IsDBNull(9) ? (int?)null : record.GetInt32(9);
            _warehouseID = record.GetInt32(10);
            _hierarchyItemID = record.IsDBNull(11) ? (int?)null : record.GetInt32(11);
            _capacity = record.IsDBNull(12) ? 0m : record.GetDecimal(12);
            _energyConsumption = record.IsDBNull(13) ? 0m : record.GetDecimal(13);
            _refrigerantType = record.IsDBNull(14) ? null : record.GetString(14);
            _productionCountry = record.IsDBNull(15) ? null : record.GetString(15);
            // Nullable columns without a value become null, 0 or DateTime.MinValue here, never an
            // exception.
            _purchaseDate = record.IsDBNull(16) ? DateTime.MinValue : record.GetDateTime(16);
            _installationDate = record.IsDBNull(17) ? (DateTime?)null : record.GetDateTime(17);
            _lastInventoryDate = record.IsDBNull(18) ? (DateTime?)null : record.GetDateTime(18);
            _monthlyTarget = record.IsDBNull(19) ? 0m : record.GetDecimal(19);
            _otherInfo = record.IsDBNull(20) ? null : record.GetString(20);
            _reservedRequestID = record.IsDBNull(21) ? (int?)null : record.GetInt32(21);
            // A NULL UnderProcessing reads as false.
            _underProcessing = !record.IsDBNull(22) && record.GetBoolean(22);
            _statusMask = (StatusMaskFlags)record.GetByte(23);
        }

        private static string GetSelectQuery()
        {
            return @"SELECT [ID], [Name], [SerialNo], [InventoryNo], [TypeID], [StatusID], [CategoryID], [SubcategoryID], [ManufacturerID], [CustomerID], [WarehouseID], [HierarchyItemID], [Capacity], [EnergyConsumption], [RefrigerantType], [ProductionCountry], [PurchaseDate], [InstallationDate], [LastInventoryDate], [MonthlyTarget], [OtherInfo], [ReservedRequestID], [UnderProcessing], [StatusMask] FROM [_Fridges]";
        }

        private static string GetInsertQuery()
        {
            // Only the columns the JSON carries are inserted, so capacity, dates and the other
            // details stay NULL and load as empty. Like the update, it sets [_DIRTY] to 1.
            return @"INSERT INTO [_Fridges] ([ID], [_DIRTY], [Name], [SerialNo], [InventoryNo], [TypeID], [StatusID], [CustomerID], [WarehouseID], [ReservedRequestID], [UnderProcessing], [StatusMask]) VALUES (@ID, 1, @Name, @SerialNo, @InventoryNo, @TypeID, @StatusID, @CustomerID, @WarehouseID, @ReservedRequestID, @UnderProcessing, @StatusMask)";
        }

        private static string GetUpdateQuery()
        {
            // Only the warehouse and the reservation are written, matching the two setters.
            return @"UPDATE [_Fridges] SET [_DIRTY] = 1, [WarehouseID] = @WarehouseID, [ReservedRequestID] = @ReservedRequestID, [UnderProcessing] = @UnderProcessing WHERE [ID] = @ID";
        }

        /// <summary>
        /// Fridges are never deleted from the device.
        /// </summary>
        private static string GetDeleteQuery()
        {
            return string.Empty;
        }

        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        /// <summary>
        /// Every name listed here must have a case in GetParameterValue and match a parameter of
        /// the insert or update query.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[] { "ID", NameProperty, SerialNoProperty, InventoryNoProperty, TypeIDProperty, StatusIDProperty, CustomerIDProperty, WarehouseIDProperty, ReservedRequestIDProperty, UnderProcessingProperty, StatusMaskProperty };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case "ID": return this.ID;
                case NameProperty: return this.Name;
                case SerialNoProperty: return this.SerialNo;
                case InventoryNoProperty: return this.InventoryNo;
                case TypeIDProperty: return this.TypeID;
                case StatusIDProperty: return this.StatusID;
                case CustomerIDProperty: return this.CustomerID;
                case WarehouseIDProperty: return this.WarehouseID;
                // The reservation parameter is taken from RequestNo, the public name of
                // _reservedRequestID.
                case ReservedRequestIDProperty: return this.RequestNo;
                case UnderProcessingProperty: return this.UnderProcessing;
                case StatusMaskProperty: return this.StatusMask;
            }
            // Names not handled here go to the base class's GetPropertyValue.
            return base.GetPropertyValue(propertyName);
        }

        #endregion

        #region JSON

        /// <summary>
        /// The web service names the members in camel case.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // The base members are written first. Only the fields exchanged with the web service
            // follow, so capacity, dates and the other details are not in the JSON.
            base.OnWriteJson(writer);
            writer.WritePropertyValue("serialNo", _serialNo);
            writer.WritePropertyValue("inventoryNo", _inventoryNo);
            writer.WritePropertyValue("typeId", _typeID);
            writer.WritePropertyValue("statusId", _statusID);
            writer.WritePropertyValue("customerId", _customerID);
            writer.WritePropertyValue("warehouseId", _warehouseID);
            writer.WritePropertyValue("warehouseName", _warehouseName);
            writer.WritePropertyValue("reservedRequestId", _reservedRequestID);
            writer.WritePropertyValue("underProcessing", _underProcessing);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                // The ID is read straight into _id.
                case "id":
                    reader.ReadPropertyValue(ref _id);
                    break;
                case "serialNo":
                    reader.ReadPropertyValue(ref _serialNo);
                    break;
                case "inventoryNo":
                    reader.ReadPropertyValue(ref _inventoryNo);
                    break;
                case "typeId":
                    reader.ReadPropertyValue(ref _typeID);
                    break;
                case "statusId":
                    reader.ReadPropertyValue(ref _statusID);
                    break;
                case "customerId":
                    reader.ReadPropertyValue(ref _customerID);
                    break;
                case "warehouseId":
                    reader.ReadPropertyValue(ref _warehouseID);
                    break;
                case "warehouseName":
                    reader.ReadPropertyValue(ref _warehouseName);
                    break;
                case "reservedRequestId":
                    reader.ReadPropertyValue(ref _reservedRequestID);
                    break;
                case "underProcessing":
                    reader.ReadPropertyValue(ref _underProcessing);
                    break;
                default:
                    // Unknown names go to the base reader, which handles the inherited members.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        #endregion

        protected override FridgeInfo CreateClone()
        {
            // The clone is built by the copy constructor, so it carries every field, including the
            // warehouse name.
            return new FridgeInfo(this);
        }
    }
}
