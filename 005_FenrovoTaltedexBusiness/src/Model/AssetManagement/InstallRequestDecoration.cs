using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// A decoration row comes either from the details table's inline columns or from the link
    /// table, keyed by request and decoration.
    /// </summary>
    public class InstallRequestDecoration
         : TaltedexBusinessObject<InstallRequestDecoration>, IDatabaseObject, IChildBusinessObject<InstallRequestDetail>, IChildBusinessObject
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected InstallRequestDecoration()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="instance">The instance.</param>
        protected InstallRequestDecoration ( InstallRequestDecoration instance )
            :
            base( instance )
        {
            _installRequestID = instance._installRequestID;
            _decorationID = instance._decorationID;
            _quantity = instance._quantity;
        }

        #endregion Constructors

        #region Fields

        Int32 _installRequestID;
        Int32 _decorationID;
        Int32 _quantity;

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

        public const String DecorationIDProperty = "DecorationID";
        public Int32 DecorationID
        {
            get { return _decorationID; }
            set
            {
                if ( _decorationID != value )
                {
                    _decorationID = value;
                    OnPropertyChanged( DecorationIDProperty );
                }
            }
        }

        public const String QuantityProperty = "Quantity";
        public Int32 Quantity
        {
            get { return _quantity; }
            set
            {
                if ( _quantity != value )
                {
                    _quantity = value;
                    OnPropertyChanged( QuantityProperty );
                }
            }
        }

        DecorationInfo _decorationInfo;
        public DecorationInfo Decoration
        {
            // Looked up once by decoration ID and cached; a later change to DecorationID does not
            // refresh it.
            get { return ( _decorationInfo ?? ( _decorationInfo = DecorationInfo.GetByID( _decorationID ) ) ); }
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
        /// Creates a new,unsaved instance of the <see cref="InstallRequestDecoration" /> class.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Creation does not initialize instance fields. Initialization must occur when the object is
        /// retrieved.
        /// </remarks>
        public static InstallRequestDecoration CreateNew ( Int32 installrequestID, Int32 decorationID, Int32 quantity )
        {
            // Marked new and dirty, so the next save inserts a link row.
            return new InstallRequestDecoration()
            {
                OriginalState = ObjectState.NewTransient,
                Dirty = true,
                _installRequestID = installrequestID,
                _decorationID = decorationID,
                _quantity = quantity,
            };
        }

        public static InstallRequestDecoration GetByID ( Int32 installRequestID, Int32 decorationID )
        {
            // Both key parts are filtered on, so at most one match is expected; null when none
            // exists.
            return GetList( PropertyEquals( AssetRequestIDProperty, installRequestID ).And( PropertyEquals( DecorationIDProperty, decorationID ) ) ).FirstOrDefault();
        }

        public static List<InstallRequestDecoration> GetList ( IFilterSpecification<InstallRequestDecoration> filterSpecification )
        {
            return GetList( filterSpecification, delegate()
            {
                return new InstallRequestDecoration();
            }, GetSelectQuery );
        }

        public static List<InstallRequestDecoration> GetByInstallRequestID ( Int32 installRequestID )
        {
            return GetList( PropertyEquals( AssetRequestIDProperty, installRequestID ) );
        }

        /// <summary>
        /// Saves a <see cref="InstallRequestDecoration" />.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        /// <remarks>
        /// This method exposes static access to the save mechanism of the business object, allowing it to be used
        /// without instantiating the object first.
        /// </remarks>
        public static InstallRequestDecoration Save ( InstallRequestDecoration instance )
        {
            if ( instance.State == ObjectState.Clean ) return instance;

            // The key is the pair of request ID and decoration ID, matching the update and delete
            // queries.
            DataContext.Database.SaveBusinessObject( instance, null, new[] { AssetRequestIDProperty, DecorationIDProperty } );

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
            _decorationID = record.GetInt32( 1 );
            // Column order must match the SELECT: request, decoration, quantity.
            _quantity = record.GetInt32( 2 );
        }

        /// <summary>
        /// Returns the SQL for getting a <see cref="InstallRequestDecoration" />.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// A <see cref="WhereFilterSpecification" /> will be appended to this statement within the base
        /// classes when querying the database.
        /// </remarks>
        protected static String GetSelectQuery ()
        {
            // include decorations from the details table too
            return "SELECT [AssetRequestID], [DecorationID], [Quantity] FROM (SELECT [AssetRequestID], [DecorationID], [Quantity] FROM [_InstallRequestDetails] WHERE [DecorationID] IS NOT NULL AND [AssetRequestID] = @AssetRequestID\r\n                    UNION\r\n                    SELECT [AssetRequestID], [DecorationID], [Quantity] FROM [_InstallRequestDecorationLinks]) AS [AllDecorations]";
        }

        /// <summary>
        /// Returns the SQL for updating a <see cref="InstallRequestDecoration" />
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Used by derived classes when updating the database. Properties of this class are applied
        /// to UPDATE statements in the order they appear within this method.
        /// </remarks>
        protected static String GetUpdateQuery ()
        {
            // Only Quantity can change; the key columns identify the row, and _DIRTY is set for
            // synchronization. A decoration loaded from the details row is changed there.
            return "UPDATE [_InstallRequestDecorationLinks] SET [_DIRTY] = 1, [Quantity] = @Quantity WHERE [AssetRequestID] = @AssetRequestID AND [DecorationID] = @DecorationID;\r\n                    UPDATE [_InstallRequestDetails] SET [_DIRTY] = 1, [Quantity] = @Quantity WHERE [AssetRequestID] = @AssetRequestID AND [DecorationID] = @DecorationID";
        }

        /// <summary>
        /// Returns the SQL for inserting a <see cref="InstallRequestDecoration" />
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Used by derived classes when updating the database. Properties of this class are applied
        /// to INSERT statements in the order they appear within this method.
        /// </remarks>
        protected static String GetInsertQuery ()
        {
            // Inserts go only to the link table, never to the inline details columns.
            return "INSERT INTO [_InstallRequestDecorationLinks] ([_DIRTY], [AssetRequestID], [DecorationID], [Quantity]) \r\n                   VALUES (1, @AssetRequestID, @DecorationID, @Quantity)";
        }

        protected static String GetDeleteQuery ()
        {
            return "DELETE FROM [_InstallRequestDecorationLinks] WHERE [AssetRequestID] = @AssetRequestID AND [DecorationID] = @DecorationID";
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
                DecorationIDProperty,
                QuantityProperty
            };
        }

        object IDatabaseObject.GetParameterValue ( String propertyName )
        {
            switch ( propertyName )
            {
                case AssetRequestIDProperty: return AssetRequestID;
                case DecorationIDProperty: return DecorationID;
                case QuantityProperty: return Quantity;

                default: return GetPropertyValue( propertyName );
            }
        }

        #endregion IDatabaseObject Members

        #region TaltedexBusinessObject<InstallRequestDecoration> Overrides

        protected override InstallRequestDecoration CreateClone ()
        {
            return new InstallRequestDecoration( this );
        }

        #endregion TaltedexBusinessObject<InstallRequestDecoration> Overrides
    }
}
