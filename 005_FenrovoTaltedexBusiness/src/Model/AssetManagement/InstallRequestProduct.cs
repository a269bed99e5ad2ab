using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// A product placed in the fridge of an install request, one row of the link table keyed by
    /// request and product.
    /// </summary>
    public class InstallRequestProduct
         : TaltedexBusinessObject<InstallRequestProduct>, IDatabaseObject, IChildBusinessObject<InstallRequestDetail>, IChildBusinessObject
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected InstallRequestProduct()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="instance">The instance.</param>
        protected InstallRequestProduct ( InstallRequestProduct instance )
            :
            base( instance )
        {
            _installRequestID = instance._installRequestID;
            _productID = instance._productID;
        }

        #endregion Constructors

        #region Fields

        Int32 _installRequestID;
        Int32 _productID;

        #endregion

        #region Properties

        public const String AssetRequestIDProperty = "AssetRequestID";
        public Int32 AssetRequestID
        {
            get { return _installRequestID; }
            set
            {
                if ( _installRequestID != value )
                {
                    _installRequestID = value;
                    OnPropertyChanged( AssetRequestIDProperty );
                }
            }
        }

        public const String ProductIDProperty = "ProductID";
        public Int32 ProductID
        {
            get { return _productID; }
            set
            {
                if ( _productID != value )
                {
                    _productID = value;
                    OnPropertyChanged( ProductIDProperty );
                }
            }
        }

        ShallowProductInfo _productInfo;
        public ShallowProductInfo Product
        {
            // Looked up once by product ID and cached; a later change to ProductID does not
            // refresh it.
            get { return ( _productInfo ?? ( _productInfo = ShallowProductInfo.GetByID( _productID ) ) ); }
        }

        #endregion Properties

        #region Methods

        #region IChildBusinessObject<InstallRequestDetail> Members

        public void SetParent ( InstallRequestDetail parent )
        {
            // Only the parent's ID is copied; a null parent throws.
            _installRequestID = parent.ID;
        }

        void IChildBusinessObject.SetParent ( ITaltedexBusinessObject parent )
        {
            // A parent of any other type becomes null and then fails in SetParent.
            SetParent( parent as InstallRequestDetail );
        }

        #endregion IChildBusinessObject<InstallRequestDetail> Members

        #region Static members

        /// <summary>
        /// Creates a new,unsaved instance of the <see cref="InstallRequestProduct" /> class.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Creation does not initialize instance fields. Initialization must occur when the object is
        /// retrieved.
        /// </remarks>
        public static InstallRequestProduct CreateNew ( Int32 installrequestID, Int32 productID )
        {
            // Marked new and dirty, so the next save inserts a link row.
            return new InstallRequestProduct()
            {
                OriginalState = ObjectState.NewTransient,
                Dirty = true,
                _installRequestID = installrequestID,
                _productID = productID,
            };
        }

        public static InstallRequestProduct GetByID ( Int32 installRequestID, Int32 productID )
        {
            // Both key parts are filtered on, so at most one match is expected; null when none
            // exists.
            return GetList( PropertyEquals( AssetRequestIDProperty, installRequestID ).And( PropertyEquals( ProductIDProperty, productID ) ) ).FirstOrDefault();
        }

        public static List<InstallRequestProduct> GetList ( IFilterSpecification<InstallRequestProduct> filterSpecification )
        {
            return GetList( filterSpecification, delegate()
            {
                return new InstallRequestProduct();
            }, GetSelectQuery );
        }

        public static List<InstallRequestProduct> GetByInstallRequestID ( Int32 installRequestID )
        {
            return GetList( PropertyEquals( AssetRequestIDProperty, installRequestID ) );
        }

        /// <summary>
        /// Saves a <see cref="InstallRequestProduct" />.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        /// <remarks>
        /// This method exposes static access to the save mechanism of the business object, allowing it to be used
        /// without instantiating the object first.
        /// </remarks>
        public static InstallRequestProduct Save ( InstallRequestProduct instance )
        {
            if ( instance.State == ObjectState.Clean ) return instance;

            // The key is the pair of request ID and decoration ID, matching the update and delete
            // queries.
            DataContext.Database.SaveBusinessObject( instance, null, new[] { AssetRequestIDProperty, ProductIDProperty } );

            return ( instance.State != ObjectState.Deleted ? instance : null );
        }

        #endregion Static members

        #region Abstract overrides

        /// <summary>
        /// Must be overridden by child classes. Responsible for reinitializing
        /// instance fields from a database reader.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <returns></returns>
        /// <remarks>
        /// Other framework methods (such as EndEdit() and CancelEdit()) may also make
        /// use of this method to restore the state of an object.
        /// </remarks>
        protected override void Initialize ( IDataRecord record )
        {
            _installRequestID = record.GetInt32( 0 );
            // Column order must match the SELECT: request, product.
            _productID = record.GetInt32( 1 );
        }

        /// <summary>
        /// Returns the SQL for getting a <see cref="InstallRequestProduct" />.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// A <see cref="WhereFilterSpecification" /> will be appended to this statement within the base
        /// classes when querying the database.
        /// </remarks>
        protected static String GetSelectQuery ()
        {
            return "SELECT [AssetRequestID], [ProductID] FROM [_InstallRequestProductLinks]";
        }

        /// <summary>
        /// Returns the SQL for updating a <see cref="InstallRequestProduct" />
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Used by derived classes when updating the database. Properties of this class are applied
        /// to UPDATE statements in the order they appear within this method.
        /// </remarks>
        protected static String GetUpdateQuery ()
        {
            // Both columns are the key, so a link row is only inserted or deleted.
            return String.Empty;
        }

        /// <summary>
        /// Returns the SQL for inserting a <see cref="InstallRequestProduct" />
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Used by derived classes when updating the database. Properties of this class are applied
        /// to INSERT statements in the order they appear within this method.
        /// </remarks>
        protected static String GetInsertQuery ()
        {
            return "INSERT INTO [_InstallRequestProductLinks] ([_DIRTY], [AssetRequestID], [ProductID]) VALUES (1, @AssetRequestID, @ProductID)";
        }

        protected static String GetDeleteQuery ()
        {
            return "DELETE FROM [_InstallRequestProductLinks] WHERE [AssetRequestID] = @AssetRequestID AND [ProductID] = @ProductID";
        }

        #endregion Abstract overrides

        #endregion Methods

        #region IDatabaseObject Members

        string IDatabaseObject.GetDeleteQuery ()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery ()
        {
            return GetInsertQuery();
        }

        string IDatabaseObject.GetSelectQuery ()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery ()
        {
            return GetUpdateQuery();
        }

        String[] IDatabaseObject.GetUpdateableProperties ()
        {
            return new[]
            {
                AssetRequestIDProperty,
                ProductIDProperty
            };
        }

        object IDatabaseObject.GetParameterValue ( String propertyName )
        {
            switch ( propertyName )
            {
                case AssetRequestIDProperty: return AssetRequestID;
                case ProductIDProperty: return ProductID;

                default: return GetPropertyValue( propertyName );
            }
        }

        #endregion IDatabaseObject Members

        #region TaltedexBusinessObject<InstallRequestProduct> Overrides

        protected override InstallRequestProduct CreateClone ()
        {
            return new InstallRequestProduct( this );
        }

        #endregion TaltedexBusinessObject<InstallRequestProduct> Overrides
    }
}
