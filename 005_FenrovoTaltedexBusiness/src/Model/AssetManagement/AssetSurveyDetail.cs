/*
 * Each instance is one fridge's result within an asset survey, stored as a row of
 * [_FridgeSurveyDetails], with decoration and product child collections that load lazily. Property
 * setters raise change notifications only when the value differs. The explicit IDatabaseObject
 * members give the base save routine its SQL, its parameter names and their values. SaveComplete
 * persists a detail together with its children: it captures both collections, saves the detail,
 * then writes the first changed decoration into the detail row's own DecorationID column and saves
 * the remaining decorations and products through their collections. Save returns a copy read back
 * from the database, so SaveComplete reattaches the collections to that copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    public class AssetSurveyDetail : TaltedexBusinessObject<AssetSurveyDetail>, IDatabaseObject, IChildBusinessObject<AssetSurvey>
    {
        /// <summary>
        /// Foreign key to the parent survey. SetParent and CreateNew write this field directly, so
        /// no change notification is raised for those writes.
        /// </summary>
        private int _assetSurveyID;
        private int _fridgeID;
        private bool _surveyResult;
        private int? _hierarchyItemID;
        private int? _installationAreaID;
        private decimal? _monthlySales;

        /// <summary>
        /// Both child collections stay null until first read through Decorations or Products. The
        /// copy constructor and SaveComplete use the null check to tell loaded collections from
        /// unloaded ones.
        /// </summary>
        private AssetSurveyDetailDecorationCollection _decorations;
        private AssetSurveyDetailProductCollection _products;

        /// <summary>
        /// Cache behind Fridge. It is not cleared when FridgeID changes, so after a change Fridge
        /// keeps returning the fridge looked up first.
        /// </summary>
        private FridgeInfo _fridgeInfo;

        public const string AssetSurveyIDProperty = "AssetSurveyID";
        public const string FridgeIDProperty = "FridgeID";
        public const string SurveyResultProperty = "SurveyResult";
        public const string HierarchyItemIDProperty = "HierarchyItemID";
        public const string DecorationIDProperty = "DecorationID";
        public const string InstallationAreaIDProperty = "InstallationAreaID";
        public const string MonthlySalesProperty = "MonthlySales";

        /// <summary>
        /// Kept protected; the static lookups pass it as a factory lambda to the base query
        /// helpers.
        /// </summary>
        protected AssetSurveyDetail() { }
        /// <summary>
        /// Copy constructor used by CreateClone. Scalar fields are copied, and child collections
        /// are deep-cloned only when already loaded. _fridgeInfo is left null, so the clone looks
        /// its fridge up again on first use.
        /// </summary>
        protected AssetSurveyDetail(AssetSurveyDetail instance)
            : base(instance)
        {
            _assetSurveyID = instance._assetSurveyID;
            _fridgeID = instance._fridgeID;
            _surveyResult = instance._surveyResult;
            _hierarchyItemID = instance._hierarchyItemID;
            _installationAreaID = instance._installationAreaID;
            _monthlySales = instance._monthlySales;

            if (instance._decorations != null)
            {
                _decorations = instance._decorations.DeepClone();
            }

            if (instance._products != null)
            {
                _products = instance._products.DeepClone();
            }
        }

        #region Properties

        public int AssetSurveyID
        {
            get { return _assetSurveyID; }
            set
            {
                // Assigning an equal value raises no PropertyChanged. Every setter in this class
                // uses the same guard; for the nullable ones, null compared with null counts as
                // equal.
                if (_assetSurveyID != value)
                {
                    _assetSurveyID = value;
                    OnPropertyChanged(AssetSurveyIDProperty);
                }
            }
        }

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

        public bool SurveyResult
        {
            get { return _surveyResult; }
            set
            {
                if (_surveyResult != value)
                {
                    _surveyResult = value;
                    OnPropertyChanged(SurveyResultProperty);
                }
            }
        }

        public int? HierarchyItemID
        {
            get { return _hierarchyItemID; }
            set
            {
                if (_hierarchyItemID != value)
                {
                    _hierarchyItemID = value;
                    OnPropertyChanged(HierarchyItemIDProperty);
                }
            }
        }

        public int? InstallationAreaID
        {
            get { return _installationAreaID; }
            set
            {
                if (_installationAreaID != value)
                {
                    _installationAreaID = value;
                    OnPropertyChanged(InstallationAreaIDProperty);
                }
            }
        }

        public decimal? MonthlySales
        {
            get { return _monthlySales; }
            set
            {
                if (_monthlySales != value)
                {
                    _monthlySales = value;
                    OnPropertyChanged(MonthlySalesProperty);
                }
            }
        }

        /// <summary>
        /// The first read runs GetOrCreateDecorations against the current ID and caches the result.
        /// Later reads reuse that collection even if the ID has changed since.
        /// </summary>
        public AssetSurveyDetailDecorationCollection Decorations
        {
            get { return _decorations ?? (_decorations = GetOrCreateDecorations()); }
        }

        public AssetSurveyDetailProductCollection Products
        {
            get { return _products ?? (_products = GetOrCreateProducts()); }
        }

        public FridgeInfo Fridge
        {
            get { return _fridgeInfo ?? (_fridgeInfo = FridgeInfo.GetByID(FridgeID)); }
        }

        #endregion

        #region Helper methods
        /// <summary>
        /// Wraps the loaded rows in a collection parented to this detail. With zero rows, the
        /// single-argument constructor builds an empty collection instead.
        /// </summary>
        private AssetSurveyDetailDecorationCollection GetOrCreateDecorations()
        {
            List<AssetSurveyDetailDecoration> decorations = AssetSurveyDetailDecoration.GetBySurveyDetailID(ID);

            if (decorations.Count > 0)
            {
                return new AssetSurveyDetailDecorationCollection(this, new BindingList<AssetSurveyDetailDecoration>(decorations));
            }

            return new AssetSurveyDetailDecorationCollection(this);
        }

        /// <summary>
        /// Follows the same pattern as GetOrCreateDecorations, applied to the product rows.
        /// </summary>
        private AssetSurveyDetailProductCollection GetOrCreateProducts()
        {
            List<AssetSurveyDetailProduct> products = AssetSurveyDetailProduct.GetBySurveyDetailID(ID);

            if (products.Count > 0)
            {
                return new AssetSurveyDetailProductCollection(this, new BindingList<AssetSurveyDetailProduct>(products));
            }

            return new AssetSurveyDetailProductCollection(this);
        }

        /// <summary>
        /// Copies only the parent's ID into the foreign key field. It raises no change
        /// notification.
        /// </summary>
        public void SetParent(AssetSurvey parent)
        {
            _assetSurveyID = parent.ID;
        }

        /// <summary>
        /// The as cast yields null for a parent that is not an AssetSurvey, and SetParent then
        /// throws NullReferenceException on parent.ID.
        /// </summary>
        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            SetParent(parent as AssetSurvey);
        }

        #endregion

        /// <summary>
        /// Builds an unsaved detail marked New and dirty. The object initializer sets the fields
        /// directly, so no PropertyChanged is raised, and the three optional fields start null.
        /// </summary>
        public static AssetSurveyDetail CreateNew(Int32 assetSurveyID, Int32 fridgeID, bool result)
        {
            return new AssetSurveyDetail { OriginalState = ObjectState.New, Dirty = true, _assetSurveyID = assetSurveyID, _fridgeID = fridgeID, _surveyResult = result };
        }

        public static AssetSurveyDetail GetByID(Int32 id)
        {
            // Reads one row by ID through the base helper, which receives the select SQL and a
            // factory for the empty object it fills.
            return GetByID(id, () => new AssetSurveyDetail(), GetSelectQuery, false);
        }

        public static List<AssetSurveyDetail> GetList(IFilterSpecification<AssetSurveyDetail> filterSpecification)
        {
            return GetList(filterSpecification, () => new AssetSurveyDetail(), GetSelectQuery);
        }
        public static List<AssetSurveyDetail> GetBySurveyID(int surveyID)
        {
            // Filters on the AssetSurveyID column, so the result holds the details of one survey.
            return GetList(PropertyEquals(AssetSurveyIDProperty, surveyID));
        }

        /// <summary>
        /// An object in state None is returned as passed, with no database work.
        /// </summary>
        public static AssetSurveyDetail Save(AssetSurveyDetail instance)
        {
            if (instance.State == ObjectState.None)
            {
                return instance;
            }

            // SaveBusinessObject receives the object and DbCounter.Current.GetNextValue as its ID
            // source. When it returns no ID, Save returns null.
            Int32? id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);

            if (id.HasValue == false)
            {
                return null;
            }

            // The caller gets a new object read back from the database, not the one passed in, so
            // its child collection fields start null.
            return GetByID(id.Value);
        }

        /// <summary>
        /// Writes one decoration into the DecorationID column of the detail row itself, found by
        /// assetSurveyDetailID, rather than into the link table.
        /// </summary>
        public static AssetSurveyDetailDecoration SaveDecoration(Int32 assetSurveyDetailID, AssetSurveyDetailDecoration decoration)
        {
            if (decoration == null)
            {
                throw new ArgumentNullException("instance");
            }

            if (decoration.State == ObjectState.None)
            {
                return decoration;
            }

            // An open edit is ended first, so that the state checks below see the committed
            // values.
            if (decoration.IsEdit)
            {
                decoration.EndEdit();
            }

            String query = null;

            // New and Changed both become an update, because the detail row already exists by
            // then. Deleted sets the column back to NULL.
            if (decoration.State == ObjectState.New || decoration.State == ObjectState.Changed)
            {
                query = GetUpdateDecorationQuery();
            }
            else if(decoration.State == ObjectState.Deleted)
            {
                query = GetDeleteDecorationQuery();
            }
            
            // The same three parameters are built for either query; the NULL-setting query simply
            // leaves @DecorationID unused.
            IList<DbParameter> parameters = new List<DbParameter> { DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true), 
                                                                    DataContext.Database.CreateParameter("ID", DbType.Int32, assetSurveyDetailID), 
                                                                    DataContext.Database.CreateParameter(DecorationIDProperty, DbType.Int32, decoration.DecorationID) };
            DataContext.Database.ExecuteNonQuery(query, parameters.ToArray());
            decoration.AcceptChanges();
            
            return decoration;
        }

        /// <summary>
        /// Persists a detail with its children. The order of steps differs depending on whether the
        /// detail is being deleted.
        /// </summary>
        public static AssetSurveyDetail SaveComplete(AssetSurveyDetail instance)
        {
            if (instance.State != ObjectState.Deleted)
            {
                // Both collections are read before Save, because Save returns a new object whose
                // collection fields are null. Reading them here loads them under the current ID if
                // they were not loaded yet.
                AssetSurveyDetailDecorationCollection decorations = instance.Decorations;
                AssetSurveyDetailProductCollection products = instance.Products;

                instance = Save(instance);
                // Example: with three changed decorations, the first is written into the detail
                // row and removed from the collection. The other two are given the saved detail's
                // ID and saved into the link table through the collection.
                if (decorations.HasChanges() && decorations.Count > 0)
                {
                    decorations[0].FridgeSurveyDetailID = instance.ID;
                    SaveDecoration(instance.ID, decorations[0]);
                    decorations.RemoveAt(0);

                    if (decorations.Count > 0)
                    {
                        // SetParent copies the saved detail's ID into each remaining child before
                        // the collection saves them.
                        decorations.SetParent(instance);
                        decorations.Save();
                    }
                }
                // Reattaches the collections, so the returned copy keeps them instead of loading
                // them again from the database.
                instance._decorations = decorations;

                if (products.HasChanges() && products.Count > 0)
                {
                    products.SetParent(instance);
                    products.Save();
                }
                instance._products = products;
            }
            else
            {
                // On delete, both child collections are cleared and saved before the detail row
                // itself is saved.
                instance.Decorations.Clear();
                instance.Decorations.Save();
                instance.Products.Clear();
                instance.Products.Save();
                
                instance = Save(instance);
            }

            return instance;
        }

        #region TaltedexBusinessObject Members

        /// <summary>
        /// Initializes the specified object with data from the specified <see cref="IDataRecord"/>.
        /// </summary>
        /// <param name="record">The <see cref="IDataRecord"/> containing the object data.</param>
        protected override void Initialize(IDataRecord record)
        {
            // Ordinals 0 to 6 follow the column order of GetSelectQuery; changing either one means
            // changing the other.
            _id = record.GetInt32(0);
            _assetSurveyID = record.GetInt32(1);
            _fridgeID = record.GetInt32(2);
            _surveyResult = record.GetBoolean(3);
            // Columns 4 to 6 are nullable and become null on DBNull.
            _hierarchyItemID = record.IsDBNull(4) ? (int?)null : record.GetInt32(4);
            _installationAreaID = record.IsDBNull(5) ? (int?)null : record.GetInt32(5);
            _monthlySales = record.IsDBNull(6) ? (decimal?)null : record.GetDecimal(6);
        }

        protected static String GetSelectQuery()
        {
            return @"SELECT [ID], [AssetSurveyID], [FridgeID], [SurveyResult], [HierarchyItemID], [InstallationAreaID], [MonthlySales] FROM [_FridgeSurveyDetails]";
        }

        protected static String GetUpdateQuery()
        {
            // AssetSurveyID and FridgeID are never changed by an update, and DecorationID is left
            // to SaveDecoration. Every write also sets [_DIRTY] = 1.
            return @"UPDATE [_FridgeSurveyDetails] SET [_DIRTY] = 1, [SurveyResult] = @SurveyResult, [HierarchyItemID] = @HierarchyItemID,
                    [InstallationAreaID] = @InstallationAreaID, [MonthlySales] = @MonthlySales WHERE [ID] = @ID";
        }

        protected static String GetUpdateDecorationQuery()
        {
            return @"UPDATE [_FridgeSurveyDetails] SET [_DIRTY] = 1, [DecorationID] = @DecorationID WHERE [ID] = @ID";
        }
        
        protected static String GetInsertQuery()
        {
            // New rows never set DecorationID here; SaveDecoration fills it in afterwards.
            return @"INSERT INTO [_FridgeSurveyDetails] ([_DIRTY], [ID], [AssetSurveyID], [FridgeID], [SurveyResult], [HierarchyItemID], [InstallationAreaID], [MonthlySales]) 
                   VALUES (1, @ID, @AssetSurveyID, @FridgeID, @SurveyResult, @HierarchyItemID, @InstallationAreaID, @MonthlySales)";
        }

        protected static String GetDeleteQuery()
        {
            return @"DELETE FROM [_FridgeSurveyDetails] WHERE [ID] = @ID";
        }
        protected static String GetDeleteDecorationQuery()
        {
            // Removing the decoration stored on the detail row only sets its column to NULL; the
            // row itself stays.
            return @"UPDATE [_FridgeSurveyDetails] SET [_DIRTY] = 1, [DecorationID] = NULL WHERE [ID] = @ID";
        }

        #region IDatabaseObject Members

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

        String[] IDatabaseObject.GetUpdateableProperties()
        {
            // These names match the @ parameters of the insert query, and their values come from
            // GetParameterValue.
            return new[] { "ID", AssetSurveyIDProperty, FridgeIDProperty, SurveyResultProperty, HierarchyItemIDProperty, InstallationAreaIDProperty, MonthlySalesProperty};
        }

        Object IDatabaseObject.GetParameterValue(String propertyName)
        {
            // Unknown names fall through to the base property lookup. Unset nullable properties
            // yield null.
            switch (propertyName)
            {
                case "ID": return ID;
                case AssetSurveyIDProperty: return AssetSurveyID;
                case FridgeIDProperty: return FridgeID;
                case SurveyResultProperty: return SurveyResult;
                case HierarchyItemIDProperty: return HierarchyItemID;
                case InstallationAreaIDProperty: return InstallationAreaID;
                case MonthlySalesProperty: return MonthlySales;

                default:
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion

        #endregion

        #region ICloneable<BusinessObjectBase> Members

        protected override AssetSurveyDetail CreateClone()
        {
            return new AssetSurveyDetail(this);
        }

        #endregion
    }
}
