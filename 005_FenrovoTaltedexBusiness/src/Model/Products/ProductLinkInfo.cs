/*
 * Read-only model of one link row belonging to a product. Rows come from the [_Links] query in
 * GetSelectQuery, and Initialize copies each record's columns into the fields by position, so the
 * SELECT column order and the GetXxx indexes must stay in step. GetByID loads a single link and
 * GetByProductID loads all links of one product ordered by Position. Both hand the base class a
 * factory for empty instances plus the query builder.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Products
{
    public class ProductLinkInfo: NamedBusinessObject<ProductLinkInfo>
    {
        #region Constants and Fields

        public const string PositionProperty = "Position";

        public const string ProductIDProperty = "ProductID";

        public const string UrlProperty = "Url";

        private int _productID;

        private byte _position;

        private string _url;

        #endregion

        #region Constructors and Destructors

        protected ProductLinkInfo()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// ID cannot be assigned from outside; its value arrives from the second query column
        /// through Initialize.
        /// </summary>
        public override int ID
        {
            get
            {
                return base.ID;
            }

            set
            {
                Guard.ThrowReadOnlyProperty("ID");
            }
        }

        /// <summary>
        /// The Name setter is blocked the same way; Name is filled from the [Name] column in
        /// Initialize.
        /// </summary>
        public override string Name
        {
            get
            {
                return base.Name;
            }

            set
            {
                Guard.ThrowReadOnlyProperty(NameProperty);
            }
        }

        /// <summary>
        /// The ProductID, Position and Url setters raise change notification only when the value
        /// actually differs, so reassigning the same value is silent.
        /// </summary>
        public int ProductID
        {
            get
            {
                return _productID;
            }

            protected set
            {
                if (_productID != value)
                {
                    _productID = value;
                    OnPropertyChanged(ProductIDProperty);
                }
            }
        }

        public byte Position
        {
            get
            {
                return _position;
            }

            protected set
            {
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged(PositionProperty);
                }
            }
        }

        public string Url
        {
            get
            {
                return _url;
            }

            set
            {
                if (_url != value)
                {
                    _url = value;
                    OnPropertyChanged(UrlProperty);
                }
            }
        }

        #endregion

        #region Public Methods

        public static ProductLinkInfo GetByID(int id)
        {
            return GetByID(
                id, 
                () => new ProductLinkInfo(), 
                GetSelectQuery, 
                false);
        }

        public static List<ProductLinkInfo> GetByProductID(int productID)
        {
            // Links come back in ascending Position order, so stored positions 2, 0, 1 are
            // returned as 0, 1, 2.
            var descriptors = new[]
                              {
                                  new PropertySortDescriptor(PositionProperty, SortDirection.Ascending)
                              };
            return GetList(
                PropertyEquals(ProductIDProperty, productID), 
                () => new ProductLinkInfo(), 
                GetSelectQuery, 
                descriptors);
        }

        /// <summary>
        /// Indexes follow GetSelectQuery: 0 [_Dirty], 1 [ID], 2 [ProductID], 3 [Position], 4
        /// [Name], 5 [Link], with [Link] feeding Url. Writing the backing fields directly skips the
        /// change notifications that the property setters would raise.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _productID = record.GetInt32(2);
            _position = record.GetByte(3);
            _name = record.GetString(4);
            _url = record.GetString(5);
        }
        #endregion

        #region Methods

        private static string GetSelectQuery()
        {
            return
                "SELECT [_Dirty], [ID], [ProductID], [Position], [Name], [Link] "
                + "FROM [_Links]";
        }

        #endregion
    }
}
