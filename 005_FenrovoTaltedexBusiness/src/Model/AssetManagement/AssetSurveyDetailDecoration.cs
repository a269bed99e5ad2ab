/*
 * Each instance links one survey detail to one decoration. Links are read from two places: the
 * DecorationID column of [_FridgeSurveyDetails], and the rows of [_FridgeSurveyDecorationLinks]
 * whose [Delete] flag is 0. The pair FridgeSurveyDetailID and DecorationID acts as the key, both
 * for lookups and for the save call. This type's queries write only to the link table; the
 * decoration kept on the detail row is written by AssetSurveyDetail.SaveDecoration.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    public class AssetSurveyDetailDecoration : TaltedexBusinessObject<AssetSurveyDetailDecoration>, IDatabaseObject, IChildBusinessObject<AssetSurveyDetail>
    {
        /// <summary>
        /// Holds the detail ID that is exposed as FridgeSurveyDetailID.
        /// </summary>
        private int _assetSurveyDetailID;
        private int _decorationID;

        private DecorationInfo _decorationInfo;

        public const string FridgeSurveyDetailIDProperty = "FridgeSurveyDetailID";
        public const string DecorationIDProperty = "DecorationID";

        protected AssetSurveyDetailDecoration() { }
        protected AssetSurveyDetailDecoration(AssetSurveyDetailDecoration instance) 
            : base(instance)
        {
            _assetSurveyDetailID = instance._assetSurveyDetailID;
            _decorationID = instance._decorationID;
        }

        #region Properties

        public int FridgeSurveyDetailID
        {
            get { return _assetSurveyDetailID; }
            set
            {
                if (_assetSurveyDetailID != value)
                {
                    _assetSurveyDetailID = value;
                    OnPropertyChanged(FridgeSurveyDetailIDProperty);
                }
            }
        }

        public int DecorationID
        {
            get { return _decorationID; }
            set
            {
                if (_decorationID != value)
                {
                    _decorationID = value;
                    OnPropertyChanged(DecorationIDProperty);
                }
            }
        }

        /// <summary>
        /// After the base deletion step, a link whose parent ID is zero or more is also marked
        /// modified. For example, a parent ID of 15 gets SetModified, while -1 stays marked deleted
        /// only.
        /// </summary>
        protected override void OnSetDeleted()
        {
            base.OnSetDeleted();

            if (FridgeSurveyDetailID > -1)
            {
                SetModified();
            }
        }

        /// <summary>
        /// The lookup runs on first read and is then cached; it is not refreshed when DecorationID
        /// changes.
        /// </summary>
        public DecorationInfo Decoration
        {
            get { return _decorationInfo ?? (_decorationInfo = DecorationInfo.GetByID(DecorationID)); }
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Copies only the parent detail's ID, without raising a change notification.
        /// </summary>
        public void SetParent(AssetSurveyDetail parent)
        {
            _assetSurveyDetailID = parent.ID;
        }

        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            // The as cast yields null for a parent that is not an AssetSurveyDetail, and SetParent
            // then throws NullReferenceException.
            SetParent(parent as AssetSurveyDetail);
        }

        #endregion

        #region Database methods

        public static AssetSurveyDetailDecoration CreateNew(Int32 assetSurveyDetailID, Int32 decorationID)
        {
            // Builds an unsaved link marked New and dirty, setting the fields directly so that no
            // PropertyChanged is raised.
            return new AssetSurveyDetailDecoration { OriginalState = ObjectState.New, Dirty = true, _assetSurveyDetailID = assetSurveyDetailID, _decorationID = decorationID };
        }

        public static AssetSurveyDetailDecoration GetByID(Int32 assetSurveyDetailID, Int32 decorationID)
        {
            // Matches on both key columns and returns null when no row matches.
            return GetList(PropertyEquals(FridgeSurveyDetailIDProperty, assetSurveyDetailID).And(PropertyEquals(DecorationIDProperty, decorationID))).FirstOrDefault();
        }

        public static List<AssetSurveyDetailDecoration> GetList(IFilterSpecification<AssetSurveyDetailDecoration> filterSpecification)
        {
            return GetList(filterSpecification, () => new AssetSurveyDetailDecoration(), GetSelectQuery);
        }

        public static List<AssetSurveyDetailDecoration> GetBySurveyDetailID(int surveyDetailID)
        {
            return GetList(PropertyEquals(FridgeSurveyDetailIDProperty, surveyDetailID));
        }

        public static AssetSurveyDetailDecoration Save(AssetSurveyDetailDecoration instance)
        {
            // An unchanged instance is returned as passed.
            if (instance.State == ObjectState.None)
            {
                return instance;
            }

            // No ID generator is passed; the two property names given identify the row instead.
            DataContext.Database.SaveBusinessObject<AssetSurveyDetailDecoration, Int32>(instance, null,
                FridgeSurveyDetailIDProperty, DecorationIDProperty);

            // A deleted link returns null, while other states return the same instance without
            // reading it back.
            if (instance.State == ObjectState.Deleted)
            {
                return null;
            }

            return instance;
        }

        #endregion Database methods

        #region TaltedexBusinessObject Members

        /// <summary>
        /// Initializes the specified object with data from the specified <see cref="IDataRecord"/>.
        /// </summary>
        /// <param name="record">The <see cref="IDataRecord"/> containing the object data.</param>
        protected override void Initialize(IDataRecord record)
        {
            // Ordinals 0 and 1 follow the outer column list of GetSelectQuery.
            _assetSurveyDetailID = record.GetInt32(0);
            _decorationID = record.GetInt32(1);
        }

        protected static String GetSelectQuery()
        {
            // The UNION merges the decoration stored on the detail row with the live link rows and
            // drops duplicate pairs. Link rows flagged [Delete] = 1 are left out.
            return @"SELECT [FridgeSurveyDetailID], [DecorationID] FROM (SELECT [ID] as [FridgeSurveyDetailID], [DecorationID] FROM [_FridgeSurveyDetails] WHERE [DecorationID] IS NOT NULL AND [FridgeSurveyDetailID] = @FridgeSurveyDetailID
                    UNION
                    SELECT [FridgeSurveyDetailID], [DecorationID] FROM [_FridgeSurveyDecorationLinks] WHERE [Delete] = 0) AS [AllDecorations]";
        }

        protected static String GetUpdateQuery()
        {
            // This update only sets [Delete] = 1 on the link row, which hides it from the select
            // instead of changing its values.
            return @"UPDATE [_FridgeSurveyDecorationLinks] SET [_DIRTY] = 1, [Delete] = 1 WHERE [FridgeSurveyDetailID] = @FridgeSurveyDetailID AND [DecorationID] = @DecorationID";
        }

        protected static String GetInsertQuery()
        {
            // New links start with [Delete] = 0, so the select returns them.
            return @"INSERT INTO [_FridgeSurveyDecorationLinks] ([_DIRTY], [FridgeSurveyDetailID], [DecorationID], [Delete]) VALUES (1, @FridgeSurveyDetailID, @DecorationID, 0)";
        }

        protected static String GetDeleteQuery()
        {
            // Removes the link row itself, unlike the update query, which only flags it.
            return @"DELETE FROM [_FridgeSurveyDecorationLinks] WHERE [FridgeSurveyDetailID] = @FridgeSurveyDetailID AND [DecorationID] = @DecorationID";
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
            // The two key properties double as the parameters of every query for this type.
            return new[] { FridgeSurveyDetailIDProperty, DecorationIDProperty };
        }

        Object IDatabaseObject.GetParameterValue(String propertyName)
        {
            switch (propertyName)
            {
                case FridgeSurveyDetailIDProperty: return FridgeSurveyDetailID;
                case DecorationIDProperty: return DecorationID;

                default:
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion

        #endregion

        #region ICloneable<BusinessObjectBase> Members

        /// <summary>
        /// The clone copies both IDs but not the cached DecorationInfo, which it looks up again on
        /// first use.
        /// </summary>
        protected override AssetSurveyDetailDecoration CreateClone()
        {
            return new AssetSurveyDetailDecoration(this);
        }

        #endregion
    }
}
