/*
 * Models one batch row of a document detail line, stored in table _UDetailBatchInfo: a batch code,
 * an optional expiry date, quantity and damaged amounts, and an IsHHC flag, tied to its UDetail
 * through UDetailID. Property setters pass changes through OnPropertyChanging and
 * OnPropertyChanged, and the Batch setter also records validation errors. GetByID and GetByFilter
 * load rows by running GetSelectQuery and filling each instance through Initialize. Save hands the
 * instance to the database layer, which reads it through the query methods,
 * GetUpdateableProperties and GetParameterValue. InitializeOriginalQuantity snapshots Quantity and
 * Damaged so later edits can be compared with them.
 */
using System;
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class UDetailBatchInfo : TaltedexBusinessObject<UDetailBatchInfo>, IStockBatchInfo, IIdentityObject<string>, IDeepCloneable, IDatabaseObject, IChildBusinessObject<UDetail>
    {
        #region Fields

        /// <summary>
        /// Id of the owning UDetail; SetParent fills it from the parent's ID.
        /// </summary>
        private int _uDetailID;
        private string _batch;
        private DateTime? _expirationDate;
        /// <summary>
        /// The snapshot fields are written only by InitializeOriginalQuantity and are never read
        /// from the database, so they stay zero until that method runs.
        /// </summary>
        private decimal _originalQuantity;
        private decimal _quantity;
        private decimal _originalDamaged;
        private decimal _damaged;
        private bool _isHHC;

        public const string UDetailIDProperty = "UDetailID";
        public const string BatchProperty = "Batch";
        public const string ExpirationDateProperty = "ExpirationDate";
        public const string QuantityProperty = "Quantity";
        public const string DamagedProperty = "Damaged";
        public const string IsHHCProperty = "IsHHC";

        /// <summary>
        /// The Batch setter checks against this bound: a 75-character batch passes and a
        /// 76-character one gets a length error.
        /// </summary>
        public const int BatchMaxLength = 75;

        #endregion // Fields

        #region Constructors

        protected UDetailBatchInfo()
            : base()
        {

        }

        /// <summary>
        /// Builds the copy that CreateClone returns, copying this class's fields from instance
        /// after the base constructor runs.
        /// </summary>
        protected UDetailBatchInfo(UDetailBatchInfo instance)
            : base(instance)
        {
            _uDetailID = instance._uDetailID;
            _batch = instance._batch;
            _expirationDate = instance._expirationDate;
            _quantity = instance._quantity;
            _damaged = instance._damaged;
            _isHHC = instance._isHHC;
        }

        #endregion // Constructors

        #region Public Members

        public int UDetailID
        {
            get { return _uDetailID; }
            // Only this class and its subclasses can assign it; SetParent does so from the
            // parent's ID.
            protected set
            {
                // OnPropertyChanging can veto by returning false, and because value is passed by
                // ref, whatever it leaves in value is what gets stored. Assigning the current
                // value does nothing and raises no event.
                if (_uDetailID != value && OnPropertyChanging(UDetailIDProperty, ref value))
                {
                    _uDetailID = value;
                    OnPropertyChanged(UDetailIDProperty);
                }
            }
        }

        public string Batch
        {
            get { return _batch; }
            set
            {
                if (_batch != value && OnPropertyChanging(BatchProperty, ref value))
                {
                    _batch = value;

                    // Validation runs only on an accepted change, after the assignment. Null or
                    // empty records the mandatory-field message, more than BatchMaxLength
                    // characters records the length message, and anything else clears the error
                    // with an empty string. Example: "" gives the mandatory error, while a
                    // 10-character code clears it.
                    if (String.IsNullOrEmpty(_batch))
                        SetPropertyError(BatchProperty, String.Format(Resources.BusinessObject_MandatoryProperty, GetFriendlyName(BatchProperty)));
                    else if (_batch.Length > BatchMaxLength)
                        SetPropertyError(BatchProperty, String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(BatchProperty), BatchMaxLength));
                    else
                        SetPropertyError(BatchProperty, String.Empty);

                    OnPropertyChanged(BatchProperty);
                }
            }
        }

        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set
            {
                if (_expirationDate != value && OnPropertyChanging(ExpirationDateProperty, ref value))
                {
                    _expirationDate = value;
                    OnPropertyChanged(ExpirationDateProperty);
                }
            }
        }

        /// <summary>
        /// Stays at the snapshot value while Quantity is edited, so Quantity minus OriginalQuantity
        /// is the change since InitializeOriginalQuantity ran.
        /// </summary>
        public decimal OriginalQuantity { get { return _originalQuantity; } }

        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                if (_quantity != value && OnPropertyChanging(QuantityProperty, ref value))
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        public decimal OriginalDamaged { get { return _originalDamaged; } }

        public decimal Damaged
        {
            get { return _damaged; }
            set
            {
                if (_damaged != value && OnPropertyChanging(DamagedProperty, ref value))
                {
                    _damaged = value;
                    OnPropertyChanged(DamagedProperty);
                }
            }
        }

        public bool IsHHC
        {
            get { return _isHHC; }
            set
            {
                if (_isHHC != value && OnPropertyChanging(IsHHCProperty, ref value))
                {
                    _isHHC = value;
                    OnPropertyChanged(IsHHCProperty);
                }
            }
        }

        /// <summary>
        /// Copies the current Quantity and Damaged into the snapshot fields without raising change
        /// notifications. Example: with Quantity 10 at the call, a later change of Quantity to 7
        /// leaves OriginalQuantity at 10.
        /// </summary>
        internal void InitializeOriginalQuantity()
        {
            _originalQuantity = Quantity;
            _originalDamaged = Damaged;
        }

        protected override UDetailBatchInfo CreateClone()
        {
            return new UDetailBatchInfo(this);
        }

        /// <summary>
        /// ID here is the inherited integer ID, not the Batch-based identity exposed through
        /// IIdentityObject&lt;string&gt;.
        /// </summary>
        public override string ToString()
        {
            return String.Format("ID={0}; UDetailID={1}; Batch={2}; Quantity={3}; Damaged={4}", ID, UDetailID, Batch, Quantity, Damaged);
        }

        #endregion // Public Members

        /// <summary>
        /// Goes through the protected UDetailID setter, so the change passes OnPropertyChanging and
        /// raises a change notification.
        /// </summary>
        public void SetParent(UDetail parent)
        {
            UDetailID = parent.ID;
        }

        /// <summary>
        /// Non-generic entry point: it converts parent with an as-cast and forwards it to the typed
        /// overload.
        /// </summary>
        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            SetParent(parent as UDetail);
        }

        #region IStockBatchInfo Members

        /// <summary>
        /// These explicit auto-properties have their own storage, separate from Quantity and
        /// Damaged. They are reachable only through IStockBatchInfo and appear in no query, so they
        /// are neither saved nor loaded.
        /// </summary>
        decimal IStockBatchInfo.RQuantity { get; set; }

        decimal IStockBatchInfo.RDamaged { get; set; }

        #endregion

        #region IIdentityObject<string> Members

        /// <summary>
        /// Under IIdentityObject&lt;string&gt; the identity is the batch code, so two rows with the
        /// same Batch share it even though their integer IDs differ.
        /// </summary>
        string IIdentityObject<string>.ID
        {
            get { return Batch; }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Starts in the New state with Dirty set; Batch stays null, with no validation error,
        /// until it is assigned.
        /// </summary>
        public static UDetailBatchInfo CreateNew()
        {
            return new UDetailBatchInfo() { OriginalState = ObjectState.New, Dirty = true };
        }

        /// <summary>
        /// Takes the source's RQuantity and RDamaged as the new Quantity and Damaged. Every value
        /// goes through the setters, so the copied Batch is validated.
        /// </summary>
        public static UDetailBatchInfo CreateNew(IStockBatchInfo stockBatchInfo)
        {
            UDetailBatchInfo batchInfo = CreateNew();
            batchInfo.Batch = stockBatchInfo.Batch;
            batchInfo.ExpirationDate = stockBatchInfo.ExpirationDate;
            batchInfo.Quantity = stockBatchInfo.RQuantity;
            batchInfo.Damaged = stockBatchInfo.RDamaged;
            batchInfo.IsHHC = stockBatchInfo.IsHHC;
            return batchInfo;
        }

        public static UDetailBatchInfo GetByID(Int32 id)
        {
            return GetByID(id, () => new UDetailBatchInfo(), GetSelectQuery, false);
        }

        /// <summary>
        /// Loads every batch row whose UDetailID equals uDetailID, using the equality filter built
        /// by PropertyEquals.
        /// </summary>
        public static BindingList<UDetailBatchInfo> GetByUDetailID(Int32 uDetailID)
        {
            return GetByFilter(PropertyEquals(UDetailIDProperty, uDetailID));
        }

        public static BindingList<UDetailBatchInfo> GetByFilter(IFilterSpecification<UDetailBatchInfo> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new UDetailBatchInfo(), GetSelectQuery);
        }

        public static UDetailBatchInfo Save(UDetailBatchInfo instance)
        {
            // A Clean instance comes back unchanged and the database is not touched.
            if (instance.State == ObjectState.Clean)
                return instance;

            // Passes DbCounter.Current.GetNextValue along with the instance; the call yields the
            // row's ID as an int?, or no value.
            Int32? newID = DataContext.Database.SaveBusinessObject<UDetailBatchInfo>(instance, DbCounter.Current.GetNextValue);

            // When no ID comes back, the caller gets null, and the collection's SaveItem passes
            // that null on.
            if (!newID.HasValue)
                return null;

            // Re-reads the row, so the caller gets a new instance loaded through Initialize, not
            // the one passed in. Its Original values are zero until InitializeOriginalQuantity
            // runs again.
            return GetByID(newID.Value);
        }

        #endregion // Public Static Methods

        #region Data Access

        /// <summary>
        /// Initialize reads these columns by ordinal 0 to 7, so moving or adding a column here
        /// needs the matching change there.
        /// </summary>
        private static String GetSelectQuery()
        {
            return "SELECT [_DIRTY], [ID], [UDetailID], [Batch], [ExpirationDate], [Quantity], [Damaged], [hhc] FROM [_UDetailBatchInfo]";
        }

        private static String GetUpdateQuery()
        {
            return "UPDATE [_UDetailBatchInfo] SET [_DIRTY] = @Dirty, [UDetailID] = @UDetailID, [Batch] = @Batch, [ExpirationDate] = @ExpirationDate, [Quantity] = @Quantity, [Damaged] = @Damaged, [hhc] = @IsHHC WHERE [ID] = @ID";
        }

        /// <summary>
        /// ID is inserted explicitly, so the row's key comes from the instance and not from the
        /// database.
        /// </summary>
        private static String GetInsertQuery()
        {
            return "INSERT INTO [_UDetailBatchInfo] ([_DIRTY], [ID], [UDetailID], [Batch], [ExpirationDate], [Quantity], [Damaged], [hhc]) VALUES (@Dirty, @ID, @UDetailID, @Batch, @ExpirationDate, @Quantity, @Damaged, @IsHHC)";
        }

        private static String GetDeleteQuery()
        {
            return "DELETE FROM [_UDetailBatchInfo] WHERE [ID] = @ID";
        }

        /// <summary>
        /// Writes fields directly and bypasses the setters, so loading raises no change events and
        /// runs no Batch validation. A NULL ExpirationDate becomes null, and the snapshot fields
        /// are left at zero.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _uDetailID = record.GetInt32(2);
            _batch = record.GetString(3);
            _expirationDate = record.IsDBNull(4) ? default(DateTime?) : record.GetDateTime(4);
            _quantity = record.GetDecimal(5);
            _damaged = record.GetDecimal(6);
            _isHHC = record.GetBoolean(7);
        }

        String IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        String IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        String IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        String IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }


        /// <summary>
        /// Lists the names whose values feed the queries; each one has a case in GetParameterValue.
        /// </summary>
        String[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[] { DirtyProperty, "ID", UDetailIDProperty, BatchProperty, ExpirationDateProperty, QuantityProperty, DamagedProperty, IsHHCProperty };
        }

        /// <summary>
        /// Maps each name to its current value, with "ID" as a literal. An empty ExpirationDate is
        /// boxed to null, and unknown names fall back to GetPropertyValue.
        /// </summary>
        Object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty: return Dirty;
                case "ID": return ID;
                case UDetailIDProperty: return UDetailID;
                case BatchProperty: return Batch;
                case ExpirationDateProperty: return ExpirationDate;
                case QuantityProperty: return Quantity;
                case DamagedProperty: return Damaged;
                case IsHHCProperty: return IsHHC;

                default: return GetPropertyValue(propertyName);
            }
        }

        #endregion
    }
}
