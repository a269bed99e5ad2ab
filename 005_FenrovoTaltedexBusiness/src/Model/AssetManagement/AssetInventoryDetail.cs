/*
 * Represents one row of _FridgeInventoryDetails, which links an inventory header through
 * AssetInventoryID to a fridge and records a boolean result. Rows are keyed by LUID rather than
 * ID: GetByID filters on LUIDProperty, and Save passes LUIDProperty to SaveBusinessObject and
 * reloads by the LUID it returns. New rows come from CreateNew and stored rows from GetList or
 * GetByInventoryID through Initialize. The detail collection saves each item through Save and
 * calls SetParent to point rows at a newly saved header.
 */
namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using Fenrovo.CompactFramework.Collections;
    using Fenrovo.CompactFramework.ComponentModel;
    using Fenrovo.CompactFramework.Serialization;
    using Fenrovo.CompactFramework.BusinessObjects;
    using Fenrovo.Taltedex.Business.Data;

    public class AssetInventoryDetail : TaltedexBusinessObject<AssetInventoryDetail>, IDatabaseObject, IChildBusinessObject<AssetInventory>, IChildBusinessObject
    {
        #region Construction

        protected AssetInventoryDetail()
        {

        }

        /// <summary>
        /// The cached FridgeInfo is not copied, so a clone loads it again on first access.
        /// </summary>
        protected AssetInventoryDetail(AssetInventoryDetail instance) : base(instance)
        {
            _assetInventoryID = instance._assetInventoryID;
            _fridgeID = instance._fridgeID;
            _inventoryResult = instance._inventoryResult;
        }

        #endregion

        public const string AssetInventoryIDProperty = "AssetInventoryID";
        public const string FridgeIDProperty = "FridgeID";
        public const string InventoryResultProperty = "InventoryResult";

        /// <summary> This is the foreign key to the AssetInventory object this object belongs to.</summary>
        private int _assetInventoryID;
        public int AssetInventoryID
        {
            get { return _assetInventoryID; }
            set
            {
                if (_assetInventoryID != value)
                {
                    _assetInventoryID = value;
                    OnPropertyChanged(AssetInventoryIDProperty);
                }
            }
        }

        private int _fridgeID;
        public int FridgeID
        {
            get { return _fridgeID; }
            set
            {
                if (_fridgeID != value)
                {
                    _fridgeID = value;
                    OnPropertyChanged(FridgeIDProperty);
                }
            }
        }

        private bool _inventoryResult;
        public bool InventoryResult
        {
            get { return _inventoryResult; }
            set
            {
                if (_inventoryResult != value)
                {
                    _inventoryResult = value;
                    OnPropertyChanged(InventoryResultProperty);
                }
            }
        }

        private FridgeInfo _fridgeInfo;
        /// <summary>
        /// Loaded by FridgeID on first access and cached; changing FridgeID afterwards does not
        /// refresh the cached object.
        /// </summary>
        public FridgeInfo Fridge { get { return _fridgeInfo ?? (_fridgeInfo = FridgeInfo.GetByID(_fridgeID)); } }


        /// <summary>
        /// Writes the field directly, so no change notification is raised and the parent's ID is
        /// copied as it stands at the time of the call.
        /// </summary>
        public void SetParent(AssetInventory parent)
        {
            _assetInventoryID = parent.ID;
        }


        /// <summary>
        /// The "as" cast turns a parent of any other type into null, and SetParent then throws a
        /// NullReferenceException when it reads ID.
        /// </summary>
        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            SetParent((parent as AssetInventory));
        }

        /// <summary>
        /// Builds the query by hand: TranslateFilterSpecification fills the parameter list through
        /// ref and returns the WHERE text. Only the first row read is used, and the method returns
        /// null when there is no row.
        /// </summary>
        public static AssetInventoryDetail GetByID(int id)
        {
            AssetInventoryDetail instance = null;

            IList<DbParameter> parameters = new List<DbParameter>();
            StringBuilder sb = new StringBuilder(GetSelectQuery());

            string appendix = DataContext.Database.TranslateFilterSpecification(PropertyEquals(LUIDProperty, id), ref parameters);
            if (!string.IsNullOrEmpty(appendix))
                sb.AppendFormat(" WHERE {0}", appendix);

            using (IDataReader record = DataContext.Database.ExecuteReader(sb.ToString(), parameters.ToArray()))
            {
                if (record.Read())
                {
                    instance = new AssetInventoryDetail();
                    instance.Initialize(record);
                }
            }

            return instance;
        }

        public static List<AssetInventoryDetail> GetList(IFilterSpecification<AssetInventoryDetail> filterSpecification)
        {
            return GetList(filterSpecification,
            () =>
            {
                return new AssetInventoryDetail();
            },
            GetSelectQuery);
        }

        public static List<AssetInventoryDetail> GetByInventoryID(int inventoryID)
        {
            return GetList(PropertyEquals(AssetInventoryIDProperty, inventoryID));
        }

        /// <summary>
        /// Same flow as the header's Save: Clean returns unchanged, a missing LUID returns null,
        /// and otherwise a fresh copy is reloaded.
        /// </summary>
        public static AssetInventoryDetail Save(AssetInventoryDetail instance)
        {
            if (instance.State == ObjectState.Clean)
                return instance;


            int? luid = DataContext.Database.SaveBusinessObject(instance, () => DbCounter.Current.GetNextValue(), LUIDProperty);
            if (!luid.HasValue)
                return null;


            return GetByID(luid.Value);
        }

        /// <summary>
        /// Ordinals follow the column order in GetSelectQuery; none of these columns is checked for
        /// NULL.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _assetInventoryID = record.GetInt32(1);
            _fridgeID = record.GetInt32(2);
            _inventoryResult = record.GetBoolean(3);
        }
        protected static string GetSelectQuery()
        {
            return "SELECT [LUID], [AssetInventoryID], [FridgeID], [InventoryResult] FROM [_FridgeInventoryDetails]";
        }

        protected static string GetUpdateQuery()
        {
            // Only InventoryResult is changed on update; the parent and fridge links are fixed
            // once inserted.
            return "UPDATE [_FridgeInventoryDetails] SET [InventoryResult] = @InventoryResult, [_DIRTY] = 1 WHERE [LUID] = @LUID";
        }

        protected static string GetInsertQuery()
        {
            return @"INSERT INTO [_FridgeInventoryDetails] ([LUID], [_DIRTY], [AssetInventoryID], [FridgeID], [InventoryResult]) 
                   VALUES (@LUID, 1, @AssetInventoryID, @FridgeID, @InventoryResult)";
        }

        protected static string GetDeleteQuery()
        {
            return "DELETE FROM [_FridgeInventoryDetails] WHERE [LUID] = @LUID";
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

        /// <summary>
        /// Created plus Dirty makes Save insert the row; the LUID is assigned only during Save.
        /// </summary>
        public static AssetInventoryDetail CreateNew(int assetInventoryID, int fridgeID, bool result)
        {
            return new AssetInventoryDetail
            {
                OriginalState = ObjectState.Created,
                Dirty = true,
                _assetInventoryID = assetInventoryID,
                _fridgeID = fridgeID,
                _inventoryResult = result
            };
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        /// <summary>
        /// Each name here must also be resolved by GetParameterValue.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new string[]
            {
                LUIDProperty,
                AssetInventoryIDProperty,
                FridgeIDProperty,
                InventoryResultProperty
            };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case LUIDProperty:
                    return LUID;
                case AssetInventoryIDProperty:
                    return AssetInventoryID;
                case FridgeIDProperty:
                    return FridgeID;
                case InventoryResultProperty:
                    return InventoryResult;
                default:
                    return GetPropertyValue(propertyName);
            }
        }

        protected override AssetInventoryDetail CreateClone()
        {
            return new AssetInventoryDetail(this);
        }
    }
}
