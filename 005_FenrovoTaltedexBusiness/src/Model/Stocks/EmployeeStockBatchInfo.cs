using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.CompactFramework.Utils;
using System.Linq;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    /// <summary>
    /// Información del lote de un stock, agrupado por producto, lote y fecha de caducidad
    /// </summary>
    public class EmployeeStockBatchInfo : TaltedexBusinessObject<EmployeeStockBatchInfo>, IStockBatchInfo, IChildBusinessObject<EmployeeStock>, IDatabaseObject
    {
        #region [ Private fields ]

        private Int32 _productID;
        private String _batch;
        private DateTime? _expirationDate;
        private Decimal _quantity;
        private Decimal _damaged;
        private Decimal _rquantity;
        private Decimal _rdamaged;
        private Boolean _isHHC;

        #endregion

        #region [ Public constants ]

        /// <summary>
        /// Nombre de la propiedad ProductID
        /// </summary>
        public const string ProductIDProperty = "ProductID";

        /// <summary>
        /// Nombre de la propiedad Batch
        /// </summary>
        public const string BatchProperty = "Batch";

        /// <summary>
        /// Nombre de la propiedad IsHHC
        /// </summary>
        public const string IsHHCProperty = "IsHHC";

        /// <summary>
        /// Nombre de la propiedad ExpirationDate
        /// </summary>
        public const string ExpirationDateProperty = "ExpirationDate";

        /// <summary>
        /// Nombre de la propiedad Quantity
        /// </summary>
        public const string QuantityProperty = "Quantity";

        /// <summary>
        /// Nombre de la propiedad Damaged
        /// </summary>
        public const string DamagedProperty = "Damaged";

        /// <summary>
        /// Nombre de la propiedad Quantity de Reposicion
        /// </summary>
        public const string RQuantityProperty = "RQuantity";

        /// <summary>
        /// Nombre de la propiedad Damaged de Reposicion
        /// </summary>
        public const string RDamagedProperty = "RDamaged";

        /// <summary>
        /// Longitud máxima de la identificación del lote
        /// </summary>
        public const Int32 BatchMaxLength = 75;

        #endregion

        #region [ Construction ]

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        protected EmployeeStockBatchInfo() : base() { }

        /// <summary>
        /// Constructor protegido para crear un clon superficial del objeto
        /// </summary>
        /// <param name="instance">Instancia a clonar</param>
        protected EmployeeStockBatchInfo(EmployeeStockBatchInfo instance) : base(instance)
        {
            _productID = instance._productID;
            _batch = instance._batch;
            _expirationDate = instance._expirationDate;
            _quantity = instance._quantity;
            _damaged = instance._damaged;
            _isHHC = instance._isHHC;
            // RQuantity and RDamaged are copied through their setters, so copying them raises the
            // change notifications.
            this.RQuantity = instance.RQuantity;
            this.RDamaged = instance.RDamaged;
        }

        #endregion

        #region [ Public properties ]
        
        public Int32 ProductID
        {
            get { return _productID; }
            set
            {
                if (_productID != value && OnPropertyChanging(ProductIDProperty, ref value))
                {
                    _productID = value;
                    OnPropertyChanged(ProductIDProperty);
                }
            }
        }

        public String Batch
        {
            get { return _batch; }
            set
            {
                // Any real change re-validates Batch. A null or empty value records a
                // mandatory-field error, a value longer than BatchMaxLength (75) records a length
                // error, and anything else clears the error by setting an empty message. The
                // change notification is raised in all three cases.
                if (_batch != value && OnPropertyChanging(BatchProperty, ref value))
                {
                    _batch = value;
                    if (String.IsNullOrEmpty(_batch))
                    {
                        SetPropertyError(BatchProperty, string.Format(Business.Properties.Resources.BusinessObject_MandatoryProperty, GetFriendlyName(BatchProperty)));
                    }
                    else if (_batch.Length > BatchMaxLength)
                    {
                        SetPropertyError(BatchProperty, string.Format(Business.Properties.Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(BatchProperty), BatchMaxLength));
                    }
                    else
                    {
                        SetPropertyError(BatchProperty, string.Empty);
                    }
                    OnPropertyChanged(BatchProperty);
                }
            }
        }

        public Boolean IsHHC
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
        /// Obtiene o establece el campo que representa la fecha de caducidad del producto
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
        /// Obtiene o establece el campo que representa la cantidad del stock de un producto para su lote y caducidad
        /// </summary>
        public Decimal Quantity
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
        /// Obtiene o establece el campo que representa la cantidad de un stock de un producto
        /// en mal estado para su lote y caducidad
        /// </summary>
        public Decimal Damaged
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
        /// Obtiene la disponibilidad del producto, calculada como CantidadTotal - CantidadAveriada.
        /// </summary>
        public Decimal Available
        {
            get { return (this.Quantity - this.Damaged); }
        }

        /// <summary>
        /// Obtiene o establece la cantidad del producto que se va a reponer en el almacén
        /// </summary>
        public decimal RQuantity
        {
            get { return _rquantity; }
            set
            {
                if (_rquantity != value && OnPropertyChanging(RQuantityProperty, ref value))
                {
                    _rquantity = value;
                    OnPropertyChanged(RQuantityProperty);
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la cantidad del producto averiado que se va a reponer en el almacén
        /// </summary>
        public decimal RDamaged
        {
            get { return _rdamaged; }
            set
            {
                if (_rdamaged != value && OnPropertyChanging(RDamagedProperty, ref value))
                {
                    _rdamaged = value;
                    OnPropertyChanged(RDamagedProperty);
                }
            }
        }

        /// <summary>
        /// A batch identifies itself by its Batch text alone. The product is implied by the parent
        /// stock.
        /// </summary>
        string IIdentityObject<string>.ID
        {
            get { return this.Batch; }
        }

        #endregion

        #region [ Overrided methods ]

        /// <summary>
        /// Crea y devuelve un clon superficial de la instancia actual
        /// </summary>
        protected override EmployeeStockBatchInfo CreateClone()
        {
            return new EmployeeStockBatchInfo(this);
        }

        #endregion

        #region [ Parent set ups ]

        public void SetParent(EmployeeStock parent)
        {
            // Only the product key is copied, and no reference to the parent is stored. Changing
            // the parent's ProductID later does not update batches that were already reparented.
            this.ProductID = parent.ProductID;
        }

        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            // A parent that is not an EmployeeStock becomes null, and reading its ProductID then
            // throws.
            SetParent(parent as EmployeeStock);
        }

        #endregion

        #region [ Public Methods ]

        /// <summary>
        /// Crea un lote de información de stock de empleado
        /// </summary>
        public static EmployeeStockBatchInfo CreateNew(Int32 productID, String batch)
        {
            // The fields are set directly, so no change notifications fire and Batch is not
            // validated. Any null, empty or too-long batch passes here unflagged.
            return new EmployeeStockBatchInfo()
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                _productID = productID,
                _batch = batch
            };
        }

        /// <summary>
        /// Obtiene la información de los lotes del producto especificado, agrupando las cantidades por lote, sin caducidad
        /// </summary>
        public static BindingList<EmployeeStockBatchInfo> GetByProductID(Int32 productID, StockUnloadOptions options)
        {
            // All and None both return the raw stored batch rows without considering returns.
            if (options == StockUnloadOptions.All || options == StockUnloadOptions.None)
            {
                return GetByFilter(PropertyEquals(ProductIDProperty, productID));
            }
            else
            {
                // Any option other than All or None goes through the returns-aware query. The
                // placeholders are filled like this: {0} and {1} become "stock minus " or nothing,
                // and {2} becomes INNER or LEFT. With OnlyReturns, only batches that have matching
                // returns come back, and each amount is MIN(summed returns, stored amount).
                // Otherwise every batch comes back and each amount is the stored amount minus that
                // MIN, with missing returns counted as 0. Example: stored Quantity 10 and summed
                // returns 4 give 4 with OnlyReturns and 6 without it. Stored 10 with no returns
                // gives 10 - MIN(0, 10) = 10.
                Boolean onlyReturns = ((options & StockUnloadOptions.OnlyReturns) == StockUnloadOptions.OnlyReturns);
                var batches = new BindingList<EmployeeStockBatchInfo>();
                var sb = new StringBuilder();

                // Controlar las salidas que ya hay hecho descargo a almacén, anteriores a la soltura del descargo
                sb.AppendFormat(GetSelectConsideringReturnsQuery(),
                    (onlyReturns ? "" : "[_EmployeeStockBatchInfo].[Quantity] - "),
                    (onlyReturns ? "" : "[_EmployeeStockBatchInfo].[Damaged] - "),
                    (onlyReturns ? "INNER" : "LEFT"),
                    TypeHelper.GetValuesList(
                        DocumentStatus.Invalidated,
                        DocumentStatus.InvalidatedSeries));

                // The query refers to @productID in several places, and all of them bind this
                // single parameter.
                var parameters = new List<DbParameter>();
                parameters.Add(DataContext.Database.CreateParameter("productID", DbType.Int32, productID));
                // The reader is disposed when the block exits, even if Initialize throws partway
                // through.
                using (IDataReader reader = DataContext.Database.ExecuteReader(sb.ToString(), parameters.ToArray()))
                {
                    while (reader.Read())
                    {
                        EmployeeStockBatchInfo batch = new EmployeeStockBatchInfo();
                        // Initialize reads by ordinal, so the returns-aware query must list its
                        // columns in the same order as GetSelectQuery.
                        batch.Initialize(reader);
                        batches.Add(batch);
                    }
                }
                return batches;
            }
        }

        public static BindingList<EmployeeStockBatchInfo> GetByFilter(IFilterSpecification<EmployeeStockBatchInfo> filterSpecification)
        {
            return GetByFilter(filterSpecification,
                () => { return new EmployeeStockBatchInfo(); },
                GetSelectQuery);
        }

        /// <summary>
        /// Guarda los cambios en la instancia especificada de la clase de negocio.
        /// </summary>
        /// <param name="instance">Instancia sobre la que guardar los cambios.</param>
        public static EmployeeStockBatchInfo Save(EmployeeStockBatchInfo instance)
        {
            ObjectState state = instance.State;
            if (state != ObjectState.Clean)
            {
                // Guardar su información
                DataContext.Database.SaveBusinessObject<EmployeeStockBatchInfo, int>(instance, null, ProductIDProperty, BatchProperty);
                // A deleted batch comes back as null, and callers such as the collection receive
                // null for it.
                return (state != ObjectState.Deleted ? instance : null);
            }

            return instance;
        }

        #endregion

        #region [ Persistence ]

        private static string GetSelectConsideringReturnsQuery()
        {
            // Only return documents dated after the latest type-1 unloading note count here. The
            // statuses in {3} are excluded when finding that note, and 1900-01-01 is used when no
            // note exists. Sale-detail returns enter negated, and U-detail returns enter positive
            // only when their header is not listed in _UHeaderSales. UNION ALL keeps identical rows
            // before they are summed per product and batch. The final WHERE keeps a batch only
            // while its computed Quantity or Damaged is above zero.
            return @"SELECT [_EmployeeStockBatchInfo].[LUID], [_EmployeeStockBatchInfo].[_DIRTY], 
                            [_EmployeeStockBatchInfo].[ProductID], [_EmployeeStockBatchInfo].[Batch], 
                            [_EmployeeStockBatchInfo].[hhc], [_EmployeeStockBatchInfo].[ExpirationDate], 
                            {0}MIN(COALESCE(batches.[Quantity], 0), [_EmployeeStockBatchInfo].[Quantity]) AS [Quantity], 
                            {1}MIN(COALESCE(batches.[Damaged], 0), [_EmployeeStockBatchInfo].[Damaged]) AS [Damaged]
                     FROM [_EmployeeStockBatchInfo]
                     {2} JOIN 
                     (SELECT results.[ProductID], results.[Batch], SUM(results.[Quantity]) AS [Quantity], SUM(results.[Damaged]) AS Damaged
                        FROM
                        (
                            SELECT  [_SaleDetails].[ProductID], [_SaleDetailBatchInfo].[Batch], 
                                    -[_SaleDetailBatchInfo].[Quantity] AS [Quantity], -[_SaleDetailBatchInfo].[Damaged] AS [Damaged]
                            FROM [_Sales] 
                                INNER JOIN [_SaleTypes] ON [_Sales].[SaleTypeID] = [_SaleTypes].[ID] 
                                INNER JOIN [_SaleDetails] ON [_Sales].[ID] = [_SaleDetails].[SaleID]
                                INNER JOIN [_SaleDetailBatchInfo] ON [_SaleDetailBatchInfo].[SaleDetailID] = [_SaleDetails].[ID]
                            WHERE [_SaleDetails].[ProductID] = @productID AND [_SaleTypes].[Return] = 1 AND [_Sales].[SaleDate] > (SELECT COALESCE(MAX([Date]), '1900-01-01') FROM [_UnloadingNotes] WHERE [Type] = 1 AND [_UnloadingNotes].[DocumentStatusID] NOT IN ({3}))
                            UNION ALL
                            SELECT [_UDetails].[ProductID], [_UDetailBatchInfo].[Batch], [_UDetailBatchInfo].[Quantity], [_UDetailBatchInfo].[Damaged]
                            FROM [_UHeaders] 
                                INNER JOIN [_SaleTypes] ON [_UHeaders].[SaleTypeID] = [_SaleTypes].[ID] 
                                INNER JOIN [_UDetails] ON [_UHeaders].[ID] = [_UDetails].[UHeaderID]
                                INNER JOIN [_UDetailBatchInfo] ON [_UDetailBatchInfo].[UDetailID] = [_UDetails].[ID]
                            WHERE [_UDetails].[ProductID] = @productID AND [_SaleTypes].[Return] = 1 
                                  AND [_UHeaders].[ID] NOT IN (SELECT [_UHeaderSales].[UHeaderID] FROM [_UHeaderSales])
                                  AND [_UHeaders].[SavedDate] > (SELECT COALESCE(MAX([Date]), '1900-01-01') FROM [_UnloadingNotes] WHERE [Type] = 1 AND [_UnloadingNotes].[DocumentStatusID] NOT IN ({3}))
                        ) results
                       GROUP BY results.[ProductID], results.[Batch]
                     ) batches ON batches.[ProductID] = [_EmployeeStockBatchInfo].[ProductID] AND batches.[Batch] = [_EmployeeStockBatchInfo].[Batch]
                     WHERE [_EmployeeStockBatchInfo].[ProductID] = @productID AND 
                            ({0}MIN(COALESCE(batches.[Quantity], 0), [_EmployeeStockBatchInfo].[Quantity]) > 0 OR
                             {1}MIN(COALESCE(batches.[Damaged], 0), [_EmployeeStockBatchInfo].[Damaged]) > 0)";
        }

        protected static string GetSelectQuery()
        {
            return "SELECT [LUID], [_DIRTY], [ProductID], [Batch], [hhc], [ExpirationDate], [Quantity], [Damaged] FROM [_EmployeeStockBatchInfo]";
        }

        protected static string GetUpdateQuery()
        {
            return "UPDATE [_EmployeeStockBatchInfo] SET [_DIRTY] = @Dirty, [hhc] = @IsHHC, [ExpirationDate] = @ExpirationDate, [Quantity] = @Quantity, [Damaged] = @Damaged WHERE [ProductID] = @ProductID AND [Batch] = @Batch";
        }

        protected static string GetInsertQuery()
        {
            return "INSERT INTO [_EmployeeStockBatchInfo] ([_DIRTY], [ProductID], [Batch], [hhc], [ExpirationDate], [Quantity], [Damaged]) VALUES (@Dirty, @ProductID, @Batch, @IsHHC, @ExpirationDate, @Quantity, @Damaged)";
        }

        protected static string GetDeleteQuery()
        {
            return "DELETE FROM [_EmployeeStockBatchInfo] WHERE [ProductID] = @ProductID AND [Batch] = @Batch";
        }

        #endregion

        #region [ Data initialization ]

        /// <summary>
        /// Inicializa los datos de la instancia actual mediante el objeto <see cref="System.Data.IDataRecord"/> especificado
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _productID = record.GetInt32(2);
            _batch = record.GetString(3);
            _isHHC = record.GetBoolean(4);
            // ExpirationDate is nullable, so a DB NULL becomes null rather than a default date.
            _expirationDate = (record.IsDBNull(5) ? (DateTime?)null : record.GetDateTime(5));
            _quantity = record.GetDecimal(6);
            _damaged = record.GetDecimal(7);
        }

        #endregion

        #region [ IDatabaseObject implementation ]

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
        /// Obtiene un array con los nombres de propiedades que pueden ser actualizadas
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            // RQuantity and RDamaged are not persisted, so replenishment amounts stay in memory
            // only.
            return new[] { DirtyProperty, ProductIDProperty, BatchProperty, ExpirationDateProperty, QuantityProperty, DamagedProperty, IsHHCProperty };
        }

        /// <summary>
        /// Obtiene el valor del parámetro correspondiente a la propiedad especificada
        /// </summary>
        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case ProductIDProperty:
                    return ProductID;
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
                    return GetPropertyValue(propertyName);
            }
        }

        #endregion
    }

    /// <summary>
    /// Colección de información del detalle de los lotes de un producto de un stock de un empleado
    /// </summary>
    public class EmployeeStockBatchInfoCollection : TaltedexBusinessObjectCollection<EmployeeStock, EmployeeStockBatchInfo>, IDeepCloneable<EmployeeStockBatchInfoCollection>
    {
        public EmployeeStockBatchInfoCollection(EmployeeStock parent) : base(parent) { }
        public EmployeeStockBatchInfoCollection(EmployeeStock parent, BindingList<EmployeeStockBatchInfo> batches) : base(parent, batches) { }

        protected override EmployeeStockBatchInfo SaveItem(EmployeeStockBatchInfo item)
        {
            // Each item is saved individually. A deleted item returns null from Save.
            return EmployeeStockBatchInfo.Save(item);
        }

        public EmployeeStockBatchInfo GetByKey(Int32 productID, String batch)
        {
            // This lookup compares Batch exactly and case-sensitively, unlike
            // EmployeeStock.RemoveBatch, which ignores case.
            return this.FirstOrDefault(d => (d.ProductID == productID && d.Batch == batch));
        }

        public new EmployeeStockBatchInfoCollection DeepClone()
        {
            // The clone keeps the original parent. EmployeeStock's copy constructor calls
            // SetParent afterwards to bind the clone to the new stock.
            return new EmployeeStockBatchInfoCollection(_parent, InnerList.DeepClone() as BindingList<EmployeeStockBatchInfo>);
        }
    }
}
