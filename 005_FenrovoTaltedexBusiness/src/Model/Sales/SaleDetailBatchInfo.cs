using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
    /// <summary>
    /// Descrive un lotto di un prodotto.
    /// </summary>
    public class SaleDetailBatchInfo : TaltedexBusinessObject<SaleDetailBatchInfo>, IStockBatchInfo, IDatabaseObject, IChildBusinessObject<SaleDetail>
    {
        #region Costanti

        /// <summary>
        /// Identifica la proprietà SaleDetailID.
        /// </summary>
        public const string SaleDetailIDProperty = "SaleDetailID";
        /// <summary>
        /// Identifica la proprietà Batch.
        /// </summary>
        public const string BatchProperty = "Batch";
        /// <summary>
        /// Identifica la proprietà ExpirationDate.
        /// </summary>
        public const string ExpirationDateProperty = "ExpirationDate";
        /// <summary>
        /// Identifica la proprietà Quantity.
        /// </summary>
        public const string QuantityProperty = "Quantity";
        /// <summary>
        /// Identifica la proprietà Damaged.
        /// </summary>
        public const string DamagedProperty = "Damaged";
        /// <summary>
        /// Identifica la proprietà IsHHC.
        /// </summary>
        public const string IsHHCProperty = "IsHHC";
        /// <summary>
        /// Contiene la massima lunghezza del lotto.
        /// </summary>
        public const int BatchMaxLength = 75;

        #endregion

        #region Campi privati

        private int _saleDetailID;
        private string _batch;
        private DateTime? _expirationDate;
        private decimal _quantity;
        private decimal _damaged;
        private bool _isHHC;
        private bool _isUnfinished;

        #endregion

        #region Costruzione

        /// <summary>
		/// Inizializza una nuova istanza della classe SaleDetailBatchInfo.
        /// </summary>
        protected SaleDetailBatchInfo()
        {
        }
        /// <summary>
		/// Inizializza una nuova istanza della classe SaleDetailBatchInfo.
        /// </summary>
        /// <param name="instance">Istanza da clonare.</param>
        protected SaleDetailBatchInfo(SaleDetailBatchInfo instance) : base(instance)
        {
            // The copy constructor copies every field, including the unfinished flag, so a clone
            // of a batch read from stock stays unfinished.
            _saleDetailID = instance._saleDetailID;
            _batch = instance._batch;
            _expirationDate = instance._expirationDate;
            _quantity = instance._quantity;
            _damaged = instance._damaged;
            _isHHC = instance._isHHC;
            _isUnfinished = instance._isUnfinished;
        }

        #endregion

        #region Proprietà pubbliche

        /// <summary>
		/// Ottiene o imposta il rilevamento.
        /// </summary>
        public int SaleDetailID
        {
            get { return _saleDetailID; }
            protected set
            {
                if (_saleDetailID != value && OnPropertyChanging(SaleDetailIDProperty, ref value))
                {
                    _saleDetailID = value;
                    OnPropertyChanged(SaleDetailIDProperty);
                }
            }
        }

        /// <summary>
		/// Ottiene o imposta il numero del lotto.
        /// </summary>
        public string Batch
        {
            get { return _batch; }
            set
            {
                // The error is recomputed on every change: empty batch is mandatory, longer than
                // BatchMaxLength (75) is a length error, otherwise the error is cleared.
                if (_batch != value && OnPropertyChanging(BatchProperty, ref value))
                {
                    _batch = value;
                    if (String.IsNullOrEmpty(_batch))
                        SetPropertyError(BatchProperty, string.Format(Resources.BusinessObject_MandatoryProperty, GetFriendlyName(BatchProperty)));
                    else if (_batch.Length > BatchMaxLength)
                        SetPropertyError(BatchProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(BatchProperty), BatchMaxLength));
                    else
                        SetPropertyError(BatchProperty, String.Empty);
                    OnPropertyChanged(BatchProperty);
                }
            }
        }

        /// <summary>
		/// Ottiene o imposta la data di scadenza.
        /// </summary>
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
		/// Ottiene o imposta la quantità.
        /// </summary>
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

        /// <summary>
		/// Ottiene o imposta la quantità di merce danneggiata.
        /// </summary>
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

        /// <summary>
		/// Ottiene o imposta l'indicazione HHC del lotto.
        /// </summary>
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
		/// Ottiene l'indicazione se questa istanza rappresenta un lotto non completamente confermato.
        /// </summary>
        public bool IsUnfinished
        {
            get { return _isUnfinished; }
        }

        #endregion

        #region Metodi protetti

        /// <inheritdoc cref="BusinessObject{T}.CreateClone" />
        protected override SaleDetailBatchInfo CreateClone()
        {
            return new SaleDetailBatchInfo(this);
        }

        #endregion

        #region Metodi pubblici

        /// <summary>
        /// Imposta un oggetto padre per questa istanza.
        /// </summary>
        /// <param name="parent">Oggetto padre.</param>
        public void SetParent(SaleDetail parent)
        {
            SaleDetailID = parent.ID;
        }

        #endregion

        #region IChildBusinessObject Members

        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            // A parent of any other type becomes null, and SetParent then throws on parent.ID.
            SetParent(parent as SaleDetail);
        }

        #endregion

        #region IStockBatchInfo Members

        /// <summary>
        /// These two values are kept only through the interface and are never stored, loaded or
        /// cloned with the batch.
        /// </summary>
        decimal IStockBatchInfo.RQuantity { get; set; }

        decimal IStockBatchInfo.RDamaged { get; set; }

        #endregion

        #region IIdentityObject<string> Members

        /// <summary>
        /// The identity through the interface is the batch code, so it is unique only within one
        /// sale detail.
        /// </summary>
        string IIdentityObject<string>.ID
        {
            get { return this.Batch; }
        }

        #endregion

        #region Metodi statici

        /// <summary>
		/// Genera una nuova istanza di SaleDetailBatchInfo a partire da una precedente istanza di UDetailBatchInfo.
        /// </summary>
        /// <param name="uItem">Origine dati.</param>
        /// <param name="isReturn">Indica se le quantità devono essere invertite per un reso.</param>
        /// <returns>Riferimento all'oggetto SaleDetailBatchInfo creato.</returns>
        public static SaleDetailBatchInfo GenerateFrom(UDetailBatchInfo uItem, bool isReturn)
        {
            // Return negates both quantities: for a return, 5 and 1 damaged become -5 and -1.
            return new SaleDetailBatchInfo
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                Batch = uItem.Batch,
                ExpirationDate = uItem.ExpirationDate,
                Quantity = uItem.Quantity * (isReturn ? -1 : 1),
                Damaged = uItem.Damaged * (isReturn ? -1 : 1),
                IsHHC = uItem.IsHHC
            };
        }

        /// <summary>
        /// Restituisce l'insieme dei lotti corrispondenti ai criteri specificati.
        /// </summary>
        /// <param name="filterSpecification">Criteri da utilizzare per il filtraggio dei rilevamenti.</param>
        /// <returns>Collezione di lotti corrispondenti ai criteri specificati.</returns>
        public static BindingList<SaleDetailBatchInfo> GetByFilter(IFilterSpecification<SaleDetailBatchInfo> filterSpecification)
        {
            return GetByFilter(filterSpecification,
                () => new SaleDetailBatchInfo(),
                GetSelectQuery);
        }

        /// <summary>
		/// Restituisce l'insieme dei lotti appartenenti al rilevamento specificato.
        /// </summary>
        /// <param name="saleDetailID">ID del rilevamento a cui appartengono i lotti.</param>
		/// <returns>Collezione di lotti.</returns>
        public static BindingList<SaleDetailBatchInfo> GetBySaleDetailID(int saleDetailID)
        {
            return GetByFilter(PropertyEquals(SaleDetailIDProperty, saleDetailID));
        }

        /// <summary>
		/// Restituisce l'insieme dei lotti collegati ad un dettaglio di uno stock.
        /// </summary>
        /// <param name="uDetailID">ID del dettaglio stock.</param>
        /// <param name="isReturn">Indica se le quantità devono essere invertite per un reso.</param>
        /// <returns>Collezione di lotti.</returns>
        public static BindingList<SaleDetailBatchInfo> GetUnfinishedByUDetailID(int uDetailID, bool isReturn)
        {
            BindingList<SaleDetailBatchInfo> items = new BindingList<SaleDetailBatchInfo>();
            string query = String.Format("{0} WHERE [UDetailID] = @uDetailID", GetUnfinishedSelectQuery());
            using (IDataReader reader =
                DataContext.Database.ExecuteReader(query,
                    new DbParameter[] { DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID) }))
            {
                while (reader.Read())
                {
                    // The unfinished flag can be set only here, since IsUnfinished has no setter.
                    SaleDetailBatchInfo item = new SaleDetailBatchInfo { _isUnfinished = true };
                    // Initialize fills SaleDetailID from UDetailID through the alias in the
                    // unfinished query, so the item points at the stock detail until SetParent
                    // reassigns it.
                    item.Initialize(reader);
                    if (isReturn)
                    {
                        // Fields are negated directly so that no change notification fires and the
                        // loaded item is not marked as modified.
                        item._quantity *= -1;
                        item._damaged *= -1;
                    }
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
		/// Salva l'istanza specificata della classe SaleDetailBatchInfo.
        /// </summary>
		/// <param name="instance">Istanza da salvare.</param>
        /// <returns>Istanza salvata.</returns>
        public static SaleDetailBatchInfo Save(SaleDetailBatchInfo instance)
        {
            // The state is read before saving because the save can change it, and a deleted batch
            // must still return null afterwards.
            ObjectState state = instance.State;
            if (state == ObjectState.Unchanged)
                return instance;
            // SaleDetailID and Batch together form the key, matching the WHERE clauses of the
            // update and delete queries.
            DataContext.Database.SaveBusinessObject<SaleDetailBatchInfo, int>(instance, null, new[] { SaleDetailIDProperty, BatchProperty });
            if (state == ObjectState.Deleted)
                return null;
            return instance;
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_DIRTY], [SaleDetailID], [Batch], [ExpirationDate], [Quantity], [Damaged], [hhc] FROM [_SaleDetailBatchInfo]";
        }

        private static string GetUpdateQuery()
        {
            return "UPDATE [_SaleDetailBatchInfo] SET [_DIRTY] = @Dirty, [ExpirationDate] = @ExpirationDate, [Quantity] = @Quantity, [Damaged] = @Damaged, [hhc] = @IsHHC WHERE [SaleDetailID] = @SaleDetailID AND [Batch] = @Batch";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_SaleDetailBatchInfo] ([_DIRTY], [SaleDetailID], [Batch], [ExpirationDate], [Quantity], [Damaged], [hhc]) VALUES (@Dirty, @SaleDetailID, @Batch, @ExpirationDate, @Quantity, @Damaged, @IsHHC)";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_SaleDetailBatchInfo] WHERE [SaleDetailID] = @SaleDetailID AND [Batch] = @Batch";
        }

        private static string GetUnfinishedSelectQuery()
        {
            // UDetailID is aliased to SaleDetailID so that the columns line up with GetSelectQuery
            // and Initialize can read both.
            return "SELECT [_DIRTY], [UDetailID] AS [SaleDetailID], [Batch], [ExpirationDate], [Quantity], [Damaged], [hhc] FROM [_UDetailBatchInfo]";
        }

	    #endregion

        #region Sovrascritture protected

        /// <inheritdoc/>
        protected override void Initialize(IDataRecord record)
        {
            // Column order must match both select queries: dirty, detail ID, batch, expiration,
            // quantity, damaged, hhc.
            _dirty = record.GetBoolean(0);
            _saleDetailID = record.GetInt32(1);
            _batch = record.GetString(2);
            // A null expiration date in the database stays null instead of throwing.
            _expirationDate = !record.IsDBNull(3) ? (DateTime?)record.GetDateTime(3) : null;
            _quantity = record.GetDecimal(4);
            _damaged = record.GetDecimal(5);
            _isHHC = record.GetBoolean(6);
        }

        #endregion

        #region IDatabaseObject Members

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

        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[]
			{
				DirtyProperty,
				SaleDetailIDProperty,
				BatchProperty,
				ExpirationDateProperty,
				QuantityProperty,
				DamagedProperty,
				IsHHCProperty
			};
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case SaleDetailIDProperty:
                    return SaleDetailID;
                case BatchProperty:
                    return Batch;
                case ExpirationDateProperty:
                    return ExpirationDate;
                case QuantityProperty:
                    return Quantity;
                case DamagedProperty:
                    return Damaged;
                case IsHHCProperty:
                    return IsHHC;
                default:
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion

        #region Classi interne

        /// <summary>
        /// Consente di ordinare i lotti in base alla scadenza.
        /// </summary>
        public class ExpirationDateComparer : IComparer<SaleDetailBatchInfo>
        {
            private readonly SortDirection _direction;

            /// <summary>
			/// Inizializza una nuova istanza di ExpirationDateComparer.
            /// </summary>
            public ExpirationDateComparer()
				: this(SortDirection.Ascending)
            {
            }

            /// <summary>
			/// Inizializza una nuova istanza di ExpirationDateComparer.
            /// </summary>
            /// <param name="direction">Direzione dell'ordinamento.</param>
            public ExpirationDateComparer(SortDirection direction)
            {
                _direction = direction;
            }

            /// <inheritdoc/>
            public int Compare(SaleDetailBatchInfo x, SaleDetailBatchInfo y)
            {
                // Two batches without an expiration date compare as equal.
                if (!x.ExpirationDate.HasValue)
                {
                    if (!y.ExpirationDate.HasValue)
                        return 0;
                }
                // A batch without an expiration date sorts after dated batches when ascending and
                // before them when descending.
                if (!x.ExpirationDate.HasValue)
                    return _direction == SortDirection.Ascending
                        ? 1 : -1;
                if (!y.ExpirationDate.HasValue)
                    return _direction == SortDirection.Ascending
                        ? -1 : 1;
                // The date comparison is multiplied by -1 to reverse the order when descending.
                return (DateTime.Compare(x.ExpirationDate.Value, y.ExpirationDate.Value)) * (_direction == SortDirection.Ascending ? 1 : -1);
            }
        }

        #endregion
	}
}
