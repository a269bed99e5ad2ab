/*
 * Maps one row of _InstallRequestDetails to an editable object keyed by AssetRequestID, with
 * decoration and product child collections that load on first access. Reading goes through
 * GetSelectQuery and Initialize, which must agree on column order; writing goes through the
 * IDatabaseObject query and parameter members, handed to the framework's SaveBusinessObject.
 * SaveComplete is the entry point for a full save: it saves the detail row first, then writes the
 * first decoration into that row's own DecorationID and Quantity columns, then saves the remaining
 * decorations and the products through their collections after stamping the parent ID on them. On
 * deletion it clears and saves both child collections before the row itself is deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    public class InstallRequestDetail
        : TaltedexBusinessObject<InstallRequestDetail>, IDatabaseObject, IChildBusinessObject<AssetRequestBase>, IChildBusinessObject
    {
        #region Fields

        /// <summary>
        /// Nullable fields hold database NULLs; Initialize and the query parameters pass them
        /// through as null.
        /// </summary>
        private Int32? _fridgeTypeID;
        private Int32? _hierarchyItemID;
        private Int32? _installationAreaID;
        private DateTime? _installationFrom;
        private DateTime? _installationTo;
        private Int32? _fridgeID;
        /// <summary>
        /// Has no setter and is not in GetUpdateableProperties, so it is only ever read from the
        /// database; GetInsertQuery writes a literal 0 for it.
        /// </summary>
        private Boolean _externalExecution;
        private Int32? _relocationNo;
        /// <summary>
        /// Both collections stay null until the Decorations or Products getter first runs, which
        /// loads them from the database by ID.
        /// </summary>
        private InstallRequestDecorationCollection _decorations;
        private InstallRequestProductCollection _products;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected InstallRequestDetail()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="instance">The instance.</param>
        protected InstallRequestDetail ( InstallRequestDetail instance )
            : base( instance )
        {
            // The key is copied directly so the clone refers to the same detail row.
            _id = instance._id;
            _fridgeTypeID = instance._fridgeTypeID;
            _hierarchyItemID = instance._hierarchyItemID;
            _installationAreaID = instance._installationAreaID;
            _installationFrom = instance._installationFrom;
            _installationTo = instance._installationTo;
            _fridgeID = instance._fridgeID;
            _externalExecution = instance._externalExecution;
            _relocationNo = instance._relocationNo;
            // Deep copies keep edits on a clone away from the original's children; collections
            // never loaded stay null on the clone and load on their own first access.
            if ( instance._decorations != null ) _decorations = instance._decorations.DeepClone();
            if ( instance._products != null ) _products = instance._products.DeepClone();
        }

        #endregion Constructors

        #region Public PropertyNames

        /// <summary>
        /// The AssetRequestID property name
        /// </summary>
        public const String IDProperty = "AssetRequestID";

        /// <summary>
        /// Same string as IDProperty; the key property and the column name are one and the same.
        /// </summary>
        public const String AssetRequestIDProperty = "AssetRequestID";
        public Int32 AssetRequestID
        {
            get { return _id; }
            set
            {
                if ( _id != value )
                {
                    _id = value;
                    OnPropertyChanged( "AssetRequestID" );
                }
            }
        }

        public const String FridgeTypeIDProperty = "FridgeTypeID";
        public Int32? FridgeTypeID
        {
            get { return _fridgeTypeID; }
            set
            {
                if ( _fridgeTypeID != value )
                {
                    _fridgeTypeID = value;
                    OnPropertyChanged( FridgeTypeIDProperty );
                }
            }
        }

        public const String HierarchyItemIDProperty = "HierarchyItemID";
        public Int32? HierarchyItemID
        {
            get { return _hierarchyItemID; }
            set
            {
                if ( _hierarchyItemID != value )
                {
                    _hierarchyItemID = value;
                    OnPropertyChanged( HierarchyItemIDProperty );
                }
            }
        }

        public const String InstallationAreaIDProperty = "InstallationAreaID";
        public Int32? InstallationAreaID
        {
            get { return _installationAreaID; }
            set
            {
                if ( _installationAreaID != value )
                {
                    _installationAreaID = value;
                    OnPropertyChanged( InstallationAreaIDProperty );
                }
            }
        }

        protected const String InstallationFromProperty = "InstallationFrom";
        public DateTime? InstallationFrom
        {
            get { return _installationFrom; }
            set
            {
                if ( _installationFrom != value )
                {
                    _installationFrom = value;
                    OnPropertyChanged( InstallationFromProperty );
                }
            }
        }

        protected const String InstallationToProperty = "InstallationTo";
        public DateTime? InstallationTo
        {
            get { return _installationTo; }
            set
            {
                if ( _installationTo != value )
                {
                    _installationTo = value;
                    OnPropertyChanged( InstallationToProperty );
                }
            }
        }

        public const String InstallationPeriodProperty = "InstallationPeriod";
        /// <summary>
        /// Derived from InstallationFrom and InstallationTo, it is not stored on its own.
        /// </summary>
        public TimePeriod? InstallationPeriod
        {
            get
            {
                // A period exists only when both ends are set; with From set and To null the
                // getter returns null.
                if ( InstallationFrom != null )
                    if ( InstallationTo != null )
                        return new TimePeriod( InstallationFrom.Value, InstallationTo.Value );

                return null;
            }
            set
            {
                if ( value != null )
                {
                    // Goes through the two property setters, so each end raises its own change
                    // notification only if it differs.
                    InstallationFrom = value.Value.Start;
                    InstallationTo = value.Value.End;
                }
                else
                {
                    // Assigning null clears both ends, e.g. From 1 March and To 5 March both
                    // become null.
                    InstallationFrom = InstallationTo = null;
                }
            }
        }

        public const String FridgeIDProperty = "FridgeID";
        public Int32? FridgeID
        {
            get { return _fridgeID; }
            set
            {
                if ( _fridgeID != value )
                {
                    _fridgeID = value;
                    OnPropertyChanged( FridgeIDProperty );
                }
            }
        }

        public const String ExternalExecutionProperty = "ExternalExecution";
        public Boolean ExternalExecution
        {
            get { return _externalExecution; }
        }

        public const String RelocationNoProperty = "RelocationNo";
        public Int32? RelocationNo
        {
            get { return _relocationNo; }
            // Unlike the other setters this one assigns the field without comparing or raising
            // OnPropertyChanged.
            set { _relocationNo = value; }
        }

        /// <summary>
        /// Not read by Initialize and not listed in GetUpdateableProperties, so it is neither
        /// loaded nor saved by this class.
        /// </summary>
        public String Warehouse { get; set; }

        public InstallRequestDecorationCollection Decorations
        {
            // Loads once per instance; after that the cached collection is returned even if the
            // database changes.
            get { return _decorations ?? (_decorations = GetOrCreateDecorations()); }
        }

        public InstallRequestProductCollection Products
        {
            get { return _products ?? (_products = GetOrCreateProducts()); }
        }

        #endregion Public PropertyNames

        #region Private members

        private InstallRequestDecorationCollection GetOrCreateDecorations ()
        {
            // Uses InstallRequestDecoration's union query, so a decoration stored in this detail
            // row's own columns appears alongside rows from the link table.
            var decorations = InstallRequestDecoration.GetByInstallRequestID( ID );
            // A non-empty result is wrapped in a BindingList for the collection; otherwise an
            // empty collection bound to this detail is created.
            if ( decorations.Count > 0 )
            {
                return new InstallRequestDecorationCollection( this,
                    new System.ComponentModel.BindingList<InstallRequestDecoration>( decorations ) );
            }
            return new InstallRequestDecorationCollection( this );
        }

        private InstallRequestProductCollection GetOrCreateProducts ()
        {
            // Products are loaded the same way as decorations, by this detail's ID.
            var products = InstallRequestProduct.GetByInstallRequestID( ID );
            if ( products.Count > 0 )
            {
                return new InstallRequestProductCollection( this,
                    new System.ComponentModel.BindingList<InstallRequestProduct>( products ) );
            }
            return new InstallRequestProductCollection( this );
        }

        #endregion Private members

        #region IChildBusinessObject<AssetRequestBase> Members

        public void SetParent ( AssetRequestBase parent )
        {
            // Sets the field directly, so no change notification is raised when the parent ID is
            // stamped on.
            _id = parent.ID;
        }

        void IChildBusinessObject.SetParent ( ITaltedexBusinessObject parent )
        {
            SetParent( parent as InstallRequest );
        }

        #endregion IChildBusinessObject<AssetRequestBase> Members

        #region Static members

        /// <summary>
        /// Marked NewTransient and Dirty so Save does not short-circuit on a Clean state and the
        /// framework inserts the row.
        /// </summary>
        public static InstallRequestDetail CreateNew ( Int32 installrequestID )
        {
            return new InstallRequestDetail()
            {
                OriginalState = ObjectState.NewTransient,
                Dirty = true,
                _id = installrequestID
            };
        }

        /// <summary>
        /// Builds its own query rather than using GetList; only the first matching row is read and
        /// null is returned when none matches.
        /// </summary>
        public static InstallRequestDetail GetByID ( Int32 id )
        {
            InstallRequestDetail result = null;

            IList<System.Data.Common.DbParameter> p = new List<System.Data.Common.DbParameter>();

            var sb = new StringBuilder( GetSelectQuery() );
            // The filter becomes a WHERE clause text plus parameters added to p; an empty clause
            // leaves the plain select.
            var where = DataContext.Database.TranslateFilterSpecification( PropertyEquals( "AssetRequestID", id ), ref p );
            if ( !string.IsNullOrEmpty( where ) )
                sb.AppendFormat( " WHERE {0}", where );

            using ( var reader = DataContext.Database.ExecuteReader( sb.ToString(), p.ToArray() ) )
            {
                if ( reader.Read() )
                {
                    result = new InstallRequestDetail();
                    result.Initialize( reader );
                }
            }

            return result;
        }

        public static List<InstallRequestDetail> GetList ( Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<InstallRequestDetail> filterSpecification )
        {
            return TaltedexBusinessObject<InstallRequestDetail>.GetList( filterSpecification, delegate()
            {
                return new InstallRequestDetail();
            }, GetSelectQuery );
        }

        /// <summary>
        /// Private, so outside code saves a detail through SaveComplete, which also handles the
        /// children.
        /// </summary>
        private static InstallRequestDetail Save ( InstallRequestDetail instance )
        {
            // A clean instance is returned unchanged without touching the database.
            if ( instance.State == ObjectState.Clean ) return instance;

            // AssetRequestID is passed as the key property that identifies the row.
            DataContext.Database.SaveBusinessObject( instance, null, "AssetRequestID" );

            // Returns null when the instance is in the Deleted state after saving.
            return ( instance.State != ObjectState.Deleted ? instance : null );
        }

        #region Decorations

        /// <summary>
        /// Saves a <see cref="InstallRequestDecoration" /> in the details table.
        /// </summary>
        /// <param name="decoration">The decoration.</param>
        /// <returns></returns>
        /// <remarks>
        /// This method exposes static access to the save mechanism of the business object, allowing it to be used
        /// without instantiating the object first.
        /// </remarks>
        public static InstallRequestDecoration SaveDecoration ( InstallRequestDecoration decoration )
        {
            if ( decoration == null )
                throw new ArgumentNullException( "instance" );

            if ( decoration.State == ObjectState.Clean ) return decoration;

            // Ending a pending edit first makes the state checked below reflect those edits.
            if ( decoration.IsEdit ) decoration.EndEdit();

            string query = null;

            // A new or changed decoration is written into the details row's own DecorationID and
            // Quantity columns rather than the link table; a deletion clears those columns.
            if ( decoration.State == ObjectState.NewTransient
                || decoration.State == ObjectState.NewSavedAndFlushed
                || decoration.State == ObjectState.Modified )
                query = GetUpdateDecorationQuery();
            else if ( decoration.State == ObjectState.Deleted ) query = GetDeleteDecorationQuery();

            // All three values are always sent; the delete query uses only AssetRequestID.
            var p = new List<System.Data.Common.DbParameter>
            {
                DataContext.Database.CreateParameter( "AssetRequestID", DbType.Int32, decoration.AssetRequestID ),
                DataContext.Database.CreateParameter( "DecorationID", DbType.Int32, decoration.DecorationID ),
                DataContext.Database.CreateParameter( "Quantity", DbType.Int32, decoration.Quantity )
            };

            // The queries update the detail row by AssetRequestID only, so the detail row must
            // already exist for this to change anything.
            DataContext.Database.ExecuteNonQuery( query, p.ToArray() );

            // The decoration is marked clean once its query has run.
            decoration.AcceptChanges();

            return decoration;
        }

        #endregion Decorations

        /// <summary>
        /// Saves the detail and its children in an order that keeps each write valid; the caller
        /// should use the returned instance.
        /// </summary>
        public static InstallRequestDetail SaveComplete ( InstallRequestDetail instance )
        {
            // Non-deleted path: save the row first so later child writes refer to an existing
            // detail row.
            if ( instance.State != ObjectState.Deleted )
            {
                // do this first to pick up changes made by external classes
                var decorationCollection = instance.Decorations;
                var productCollection = instance.Products;

                // From here on the reassigned instance supplies the AssetRequestID given to the
                // children.
                instance = InstallRequestDetail.Save( instance );

                if ( decorationCollection.HasChanges() &&
                     decorationCollection.Count > 0 )
                {
                    // kind of a hack: save the first (or only) decoration of an objectlist itself (create in database)
                    decorationCollection[ 0 ].AssetRequestID = instance.AssetRequestID;
                    // The first decoration becomes the detail row's DecorationID and Quantity,
                    // e.g. with three decorations the first goes into the row and the other two
                    // into the link table.
                    InstallRequestDetail.SaveDecoration( decorationCollection[ 0 ] );

                    // remove since it will be saved below
                    decorationCollection.RemoveAt( 0 );

                    // The collection's SetParent stamps the detail's ID onto the remaining items
                    // before their own save.
                    if ( decorationCollection.Count > 0 )
                    {
                        decorationCollection.SetParent( instance );
                        decorationCollection.Save();
                    }
                }

                // Reattaches the collection read before saving; it no longer holds the decoration
                // removed above, which a fresh load brings back through the union query.
                instance._decorations = decorationCollection;

                // Products have no special first item; they are saved through their collection
                // only when something changed.
                if ( productCollection.HasChanges() &&
                     productCollection.Count > 0 )
                {
                    productCollection.SetParent( instance );
                    productCollection.Save();
                }

                instance._products = productCollection;
            }
            else
            {
                // clear decorations
                instance.Decorations.Clear();
                // Children are cleared and saved before the row is deleted, so their deletions run
                // while the parent still exists.
                instance.Decorations.Save();

                instance.Products.Clear();
                instance.Products.Save();

                // For a deleted instance Save returns null if the state remains Deleted, so
                // SaveComplete then returns null.
                instance = InstallRequestDetail.Save( instance );
            }

            return instance;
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
        /// Other framework methods (such as <see cref="BusinessObject{TBusinessObject,TIdentifier}.EndEdit" />
        /// and <see cref="BusinessObject{TBusinessObject,TIdentifier}.CancelEdit" />) may also make
        /// use of this method to restore the state of an object.
        /// </remarks>
        protected override void Initialize ( IDataRecord record )
        {
            // Ordinals 0 to 8 follow the column order of GetSelectQuery; changing one requires
            // changing the other.
            _id = record.GetInt32( 0 );
            _fridgeTypeID = ( record.IsDBNull( 1 ) ? (Int32?)null : record.GetInt32( 1 ) );
            _hierarchyItemID = ( record.IsDBNull( 2 ) ? (Int32?)null : record.GetInt32( 2 ) );
            _installationAreaID = ( record.IsDBNull( 3 ) ? (Int32?)null : record.GetInt32( 3 ) );
            _installationFrom = ( record.IsDBNull( 4 ) ? (DateTime?)null : record.GetDateTime( 4 ) );
            _installationTo = ( record.IsDBNull( 5 ) ? (DateTime?)null : record.GetDateTime( 5 ) );
            _fridgeID = ( record.IsDBNull( 6 ) ? (Int32?)null : record.GetInt32( 6 ) );
            // ExternalExecution is read without a null check, unlike the nullable columns around
            // it.
            _externalExecution = record.GetBoolean( 7 );
            _relocationNo = record.IsDBNull( 8 ) ? (Int32?)null : record.GetInt32( 8 );
        }

        protected static String GetSelectQuery ()
        {
            return
                "SELECT [AssetRequestID], [FridgeTypeID], [HierarchyItemID], [InstallationAreaID], [InstallationFrom], [InstallationTo], [FridgeID], [ExternalExecution], [RelocationNo] FROM [_InstallRequestDetails]";
        }

        /// <summary>
        /// ExternalExecution is absent, so updates never change it.
        /// </summary>
        protected static String GetUpdateQuery ()
        {
            return
                "UPDATE [_InstallRequestDetails] SET [FridgeTypeID] = @FridgeTypeID, [HierarchyItemID] = @HierarchyItemID, [InstallationAreaID] = @InstallationAreaID, \r\n                    [InstallationFrom] = @InstallationFrom, [InstallationTo] = @InstallationTo, [FridgeID] = @FridgeID, [RelocationNo] = @RelocationNo, [_DIRTY] = 1 WHERE [AssetRequestID] = @AssetRequestID";
        }

        /// <summary>
        /// Used by SaveDecoration for new and modified decorations; it sets the two decoration
        /// columns on the existing detail row.
        /// </summary>
        protected static String GetUpdateDecorationQuery ()
        {
            return "UPDATE [_InstallRequestDetails] SET [_DIRTY] = 1, [DecorationID] = @DecorationID, [Quantity] = @Quantity WHERE [AssetRequestID] = @AssetRequestID";
        }

        protected static String GetInsertQuery ()
        {
            return
                "INSERT INTO [_InstallRequestDetails] ([AssetRequestID], [_DIRTY], [FridgeTypeID], [HierarchyItemID], [InstallationAreaID], [InstallationFrom], [InstallationTo], [FridgeID], [ExternalExecution], [RelocationNo]) \r\n                   VALUES (@AssetRequestID, 1, @FridgeTypeID, @HierarchyItemID, @InstallationAreaID, @InstallationFrom, @InstallationTo, @FridgeID, 0, @RelocationNo)";
        }

        protected static String GetDeleteQuery ()
        {
            return "DELETE FROM [_InstallRequestDetails] WHERE [AssetRequestID] = @AssetRequestID";
        }

        /// <summary>
        /// Clearing DecorationID to NULL also drops the row from InstallRequestDecoration's select,
        /// which only takes detail rows with a non-null DecorationID.
        /// </summary>
        protected static String GetDeleteDecorationQuery ()
        {
            return
                "UPDATE [_InstallRequestDetails] SET [_DIRTY] = 1, [DecorationID] = NULL, [Quantity] = NULL WHERE [AssetRequestID] = @AssetRequestID";
        }

        #endregion Abstract overrides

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

        /// <summary>
        /// The framework builds parameters from these names through GetParameterValue;
        /// ExternalExecution and Warehouse are not listed.
        /// </summary>
        String[] IDatabaseObject.GetUpdateableProperties ()
        {
            return new[]
            {
                "AssetRequestID",
                FridgeTypeIDProperty,
                HierarchyItemIDProperty,
                InstallationAreaIDProperty,
                InstallationFromProperty,
                InstallationToProperty,
                FridgeIDProperty,
                RelocationNoProperty
            };
        }

        object IDatabaseObject.GetParameterValue ( String propertyName )
        {
            switch ( propertyName )
            {
                // The key parameter is taken from ID rather than the AssetRequestID property;
                // names not matched here fall back to GetPropertyValue.
                case "AssetRequestID": return ID;
                case FridgeTypeIDProperty: return FridgeTypeID;
                case HierarchyItemIDProperty: return HierarchyItemID;
                case InstallationAreaIDProperty: return InstallationAreaID;
                case InstallationFromProperty: return InstallationFrom;
                case InstallationToProperty: return InstallationTo;
                case FridgeIDProperty: return FridgeID;
                case RelocationNoProperty: return RelocationNo;
                default: return GetPropertyValue( propertyName );
            }
        }

        #endregion IDatabaseObject Members

        #region TaltedexBusinessObject<InstallRequestDetail> Overrides

        protected override InstallRequestDetail CreateClone ()
        {
            return new InstallRequestDetail( this );
        }

        #endregion TaltedexBusinessObject<InstallRequestDetail> Overrides
    }
}
