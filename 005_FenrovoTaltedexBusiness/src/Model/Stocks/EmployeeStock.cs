using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Products;
using System.Linq;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    /// <summary>
    /// Clase de negocio base que representa un Stock de un empleado. Se encarga de agrupar los stocks por producto y su lote.
    /// </summary>
    public class EmployeeStock : TaltedexBusinessObject<EmployeeStock>, IStockItem, IDatabaseObject
    {
        #region [ Private fields ]

        private Int32 _productID;
        private Decimal _quantity;
        private Decimal _damaged;
        private Decimal _rquantity;
        private Decimal _rdamaged;
        private ProductInfo _productInfo;
        private EmployeeStockBatchInfoCollection _batches;

        #endregion

        #region [ Public constants ]

        /// <summary>
        /// Nombre de la propiedad ProductID
        /// </summary>
        public const string ProductIDProperty = "ProductID";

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

        #endregion

        #region [ Construction ]

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        protected EmployeeStock() : base() { }

        /// <summary>
        /// Constructor protegido para crear un clon superficial del objeto
        /// </summary>
        /// <param name="instance">Instancia a clonar</param>
        protected EmployeeStock(EmployeeStock instance) : base(instance)
        {
            _productID = instance._productID;
            _quantity = instance._quantity;
            _damaged = instance._damaged;
            _rquantity = instance._rquantity;
            _rdamaged = instance._rdamaged;
            _productInfo = instance._productInfo;

            // The batches are deep-cloned so the clone and the original never share batch objects.
            // SetParent then copies this clone's ProductID into every cloned batch. When the
            // source has not loaded its batches yet, the clone keeps null and loads them lazily on
            // first access.
            if (instance._batches != null)
            {
                _batches = instance._batches.DeepClone();
                _batches.SetParent(this);
            }
        }

        #endregion

        #region [ Public properties ]

        /// <summary>
        /// Aplica el campo <see cref="ProductID"/> como identificador de la instancia actual.
        /// </summary>
        public override Int32 ID
        {
            // The identity is always ProductID, and assignments through ID are ignored. Saves,
            // updates and deletes are keyed on ProductID.
            get { return ProductID; }
            set { }
        }

        /// <summary>
        /// Obtiene o establece el campo que representa el identificador único del objeto de negocio.
        /// </summary>
        public Int32 ProductID
        {
            get { return _productID; }
            set
            {
                if (_productID != value && OnPropertyChanging(ProductIDProperty, ref value))
                {
                    _productID = value;
                    OnPropertyChanged(ProductIDProperty);
                    // The cached product info belongs to the old ID. Clearing it makes Product
                    // reload for the new ProductID.
                    _productInfo = null;
                }
            }
        }

        /// <summary>
        /// Obtiene la información del producto
        /// </summary>
        public IProductBO Product
        {
            // The product info is loaded once on first access and cached until ProductID changes.
            get { return _productInfo ?? (_productInfo = ProductInfo.GetByID(this.ProductID)); }
        }

        /// <summary>
        /// Obtiene o establece el campo que representa la cantidad del stock de un producto.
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
        /// Obtiene o establece el campo que representa la cantidad de un stock de un producto que se encuentra
        /// en mal estado.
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
        /// Obtiene la colección con los lotes agrupados de este stock.
        /// </summary>
        public EmployeeStockBatchInfoCollection Batches
        {
            get
            {
                if (_batches == null)
                {
                    // A new stock starts with an empty collection, and any other non-deleted stock
                    // loads every batch row for its product. For a Deleted stock whose batches
                    // were never loaded, this getter returns null.
                    if (State == ObjectState.New)
                    {
                        // El stock aún es nuevo, la colección de lotes estará vacía
                        _batches = new EmployeeStockBatchInfoCollection(this);
                    }
                    else if (State != ObjectState.Deleted)
                    {
                        // Se obtienen todos los lotes de este Stock
                        // No se aplica filtro, el stock no es serializado para web
                        _batches = new EmployeeStockBatchInfoCollection(this,
                            EmployeeStockBatchInfo.GetByProductID(this.ID, StockUnloadOptions.All));
                    }
                }

                return _batches;
            }
        }

        /// <summary>
        /// Obtiene o establece la cantidad del producto que se va a reponer en el almacén
        /// </summary>
        public decimal RQuantity
        {
            get { return _rquantity; }
            set
            {
                // The value -1 is let through even when it equals the current value, so assigning
                // -1 always goes through OnPropertyChanging and raises the change notification
                // again. Like RDamaged, RQuantity is not read, written or persisted by the queries
                // below.
                if (_rquantity != value || value == -1)
                {
                    if (OnPropertyChanging(RQuantityProperty, ref value))
                    {
                        _rquantity = value;
                        OnPropertyChanged(RQuantityProperty);
                    }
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
                // As with RQuantity, the value -1 always passes the equality check, so repeated -1
                // assignments still notify.
                if (_rdamaged != value || value == -1)
                {
                    if (OnPropertyChanging(RDamagedProperty, ref value))
                    {
                        _rdamaged = value;
                        OnPropertyChanged(RDamagedProperty);
                    }
                }
            }
        }

        #endregion

        #region [ IStockItem ]

        public IEnumerable<IStockBatchInfo> GetBatches()
        {
            return GetBatches(StockUnloadOptions.All);
        }

        public IEnumerable<IStockBatchInfo> GetBatches(StockUnloadOptions options)
        {
            return Batches.Cast<IStockBatchInfo>();
        }

        public void AddBatch(IStockBatchInfo batchInfo)
        {
            var employeeStockBatch = batchInfo as EmployeeStockBatchInfo;
            if (employeeStockBatch != null)
            {
                Batches.Add(employeeStockBatch);
            }
        }

        public void RemoveBatch(IStockBatchInfo batchInfo)
        {
            var employeeStockBatch = batchInfo as EmployeeStockBatchInfo;
            if (employeeStockBatch != null)
            {
                // Como al lote le hemos cambiado las cantidades, entonces no coinciden los datos y no lo borra
                // El resto de campos no son editables
                var first = Batches.FirstOrDefault(b => b.ProductID == employeeStockBatch.ProductID &&
                        string.Compare(b.Batch, employeeStockBatch.Batch, StringComparison.CurrentCultureIgnoreCase) == 0);

                if (first != null)
                {
                    Batches.Remove(first);
                }
            }
        }

        #endregion

        #region [ Overrided methods ]

        /// <summary>
        /// Crea y devuelve un clon superficial de la instancia actual
        /// </summary>
        protected override EmployeeStock CreateClone()
        {
            return new EmployeeStock(this);
        }

        /// <summary>
        /// Para asegurarse de que se marcan los detalles como modificados
        /// </summary>
        protected override void OnSetModified()
        {
            base.OnSetModified();
            // Accessing Batches here may load them from the database first. Every batch is then
            // marked modified along with the stock, so a full save rewrites them.
            Batches.SetModified();
        }

        #endregion

        #region [ Factory Methods ]

        /// <summary>
        /// Crea un informacion de stock de empleado
        /// </summary>
        public static EmployeeStock CreateNew()
        {
            // A new stock starts dirty so that it is picked up for synchronisation.
            return new EmployeeStock()
            {
                OriginalState = ObjectState.New,
                Dirty = true
            };
        }

        /// <summary>
        /// Recupera el stock correspondiente al producto especificado por su identificador.
        /// </summary>
        /// <param name="productID">Identificador del producto</param>
        public static EmployeeStock GetByProductID(Int32 productID)
        {
            return GetByFilter(PropertyEquals(ProductIDProperty, productID)).FirstOrDefault();
        }

        /// <summary>
        /// Recupera el stock correspondiente a los productos especificados por sus identificadores.
        /// </summary>
        public static List<EmployeeStock> GetByProductIDs(Int32[] productIDs)
        {
            return GetList(PropertyIn(ProductIDProperty, productIDs),
                () => { return new EmployeeStock(); },
                GetSelectQuery);
        }

        public static BindingList<EmployeeStock> GetByFilter(IFilterSpecification<EmployeeStock> filterSpecification)
        {
            return GetByFilter(filterSpecification,
                () => { return new EmployeeStock(); },
                GetSelectQuery);
        }

        /// <summary>
        /// Guarda los cambios en la instancia especificada de la clase de negocio.
        /// </summary>
        /// <param name="instance">Instancia sobre la que guardar los cambios.</param>
        public static EmployeeStock Save(EmployeeStock instance)
        {
            // The state is captured before saving because the save can change it. A deleted object
            // comes back as null, and a Clean object is returned without any database access.
            ObjectState state = instance.State;
            if (state != ObjectState.Clean)
            {
                // Guardar su información
                DataContext.Database.SaveBusinessObject<EmployeeStock>(instance, null, ProductIDProperty);
                return (state != ObjectState.Deleted ? instance : null);
            }

            return instance;
        }

        /// <summary>
        /// Guarda los cambios en la instancia especificada de la clase de negocio.
        /// </summary>
        /// <param name="instance">Instancia sobre la que guardar los cambios.</param>
        public static EmployeeStock SaveComplete(EmployeeStock instance)
        {
            // The collection is taken before the stock is saved, so the batches loaded under the
            // pre-save state are the ones written and then reattached. Save returns the same
            // instance unless the stock is deleted, and that case is handled separately below.
            EmployeeStockBatchInfoCollection batches = instance.Batches;
            
            if (instance.State != ObjectState.Deleted)
            {
                // Guardar su información sus detalles
                instance = Save(instance);
                if (batches.HasChanges())
                {
                    // SetParent pushes the stock's ProductID into each batch, so the ProductID and
                    // Batch key used for the batch writes matches the parent.
                    batches.SetParent(instance);
                    batches.Save();
                }
                instance._batches = batches;
            }
            else
            {
                // Eliminación en cascada
                if (instance._batches == null)
                {
                    instance._batches = new EmployeeStockBatchInfoCollection(instance,
                        EmployeeStockBatchInfo.GetByProductID(instance.ID, StockUnloadOptions.All));
                }
                instance.Batches.Clear();
                instance.Batches.Save();
                instance = Save(instance);
            }

            return instance;
        }

        #endregion

        #region [ Persistence ]

        protected static string GetSelectQuery()
        {
            return "SELECT [LUID], [_DIRTY], [ProductID], [Quantity], [Damaged] FROM [_EmployeeStocks]";
        }

        protected static string GetUpdateQuery()
        {
            return "UPDATE [_EmployeeStocks] SET [_DIRTY] = @Dirty, [Quantity] = @Quantity, [Damaged] = @Damaged WHERE [ProductID] = @ProductID";
        }

        public static string GetInsertQuery()
        {
            return "INSERT INTO [_EmployeeStocks] ([_DIRTY], [ProductID], [Quantity], [Damaged]) VALUES (@Dirty, @ProductID, @Quantity, @Damaged)";

        }

        public static string GetDeleteQuery()
        {
            return "DELETE FROM [_EmployeeStocks] WHERE [ProductID] = @ProductID";
        }

        #endregion

        #region [ Data initialization ]

        /// <summary>
        /// Inicializa los datos de la instancia actual mediante el objeto <see cref="System.Data.IDataRecord"/> especificado
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            // The column ordinals follow the column order of GetSelectQuery. Changing either one
            // requires changing the other.
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _productID = record.GetInt32(2);
            _quantity = record.GetDecimal(3);
            _damaged = record.GetDecimal(4);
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
            // RQuantity and RDamaged are deliberately absent, so the replenishment amounts live
            // only in memory.
            return new[] { DirtyProperty, ProductIDProperty, QuantityProperty, DamagedProperty };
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
                // "ID" resolves to ProductID, because this object's identity is the product.
                case "ID":
                    return this.ID;
                case ProductIDProperty:
                    return this.ProductID;
                case QuantityProperty:
                    return this.Quantity;
                case DamagedProperty:
                    return this.Damaged;
                default:
                    return GetPropertyValue(propertyName);
            }
        }

        #endregion
    }
}
