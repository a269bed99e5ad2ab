/*
 * Holds one packaging-control row from the _PackagingControl table: a customer, a product and two
 * quantities, all read-only after loading. Instances come from CreateFromRecord, which runs
 * Initialize on a record whose columns are laid out as in GetSelectQuery. The product object is
 * loaded lazily on first access to ProductInfo, and GetCount asks the database directly how many
 * rows a customer has.
 */
using System;
using System.Data;
using System.Data.Common;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Products
{
    public class PackagingControlInfo : TaltedexBusinessObject<PackagingControlInfo>
    {
        #region Fields
        private Int32 _customerID;
        private Int32 _productID;
        private Decimal _quantity;
        private Decimal _maxQuantity;
        private ProductInfo _productInfo;
        #region Fields: Property Names
        public const String CustomerIDProperty = "CustomerID";
        public const String ProductIDProperty = "ProductID";
        public const String QuantityProperty = "Quantity";
        public const String MaxQuantityProperty = "MaxQuantity";
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Intializes a new instance of the System.Object class.
        /// </summary>
        protected PackagingControlInfo()
            : base()
        {
        }
        #endregion

        #region Properties
        public Int32 CustomerID
        {
            get { return _customerID; }
        }

        public Int32 ProductID
        {
            get { return _productID; }
        }

        public Decimal Quantity
        {
            get { return _quantity; }
        }

        public Decimal MaxQuantity
        {
            get { return _maxQuantity; }
        }

        /// <summary>
        /// The identity is the product, so rows for different customers and the same product report
        /// the same ID.
        /// </summary>
        public override Int32 ID
        {
            get { return this.ProductID; }
        }

        public ProductInfo ProductInfo
        {
            // The first read fetches the product by ProductID and caches it; later reads reuse the
            // cached object, and a null result is fetched again on the next read.
            get { return _productInfo ?? (_productInfo = ProductInfo.GetByID(this.ProductID)); }
            set
            {
                Nullable<Int32> id = _productInfo?.ID;
                if (_productID == id)
                {
                    _productInfo = value;
                    return;
                }
                if (value == null)
                {
                    _productInfo = null;
                }
            }
        }
        #endregion

        #region Methods
        public static PackagingControlInfo CreateFromRecord(IDataRecord record)
        {
            PackagingControlInfo info = new PackagingControlInfo();
            info.Initialize(record);
            return info;
        }

        /// <summary>
        /// The customer id goes in as a typed parameter rather than being pasted into the SQL text,
        /// and every matching row is counted.
        /// </summary>
        public static Int32 GetCount(Int32 customerID)
        {
            const string sqlSelectCount = @"SELECT COUNT(*) FROM [_PackagingControl] WHERE [_PackagingControl].[CustomerID] = @customerID";
            DbParameter param = DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID);
            return DataContext.Database.ExecuteScalar<Int32>(sqlSelectCount, param);
        }


        #region Methods: Database
        /// <summary>
        /// Columns are read by position, so this order must match GetSelectQuery: dirty flag,
        /// customer, product, quantity, maximum quantity.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _customerID = record.GetInt32(1);
            _productID = record.GetInt32(2);
            _quantity = record.GetDecimal(3);
            _maxQuantity = record.GetDecimal(4);
        }
        #endregion

        #region Methods: SQL Query
        internal static String GetSelectQuery()
        {
            // The trailing space keeps any text appended to this query separate from the table
            // name.
            return @"SELECT [_Dirty], [CustomerID], [ProductID], [Quantity], [MaxQuantity] FROM [_PackagingControl] ";
        }
        #endregion
        #endregion
    }
}
